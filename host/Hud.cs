// Scene "Asura", the in-game UI as the scene file lays it out: the HUD (hidden in the menus; EnemyManager turns it on
// when a floor starts) with the hero's health and stamina, the spell slots and the spell dial, the buff rows, the hot
// keys and the event log; the floating labels and bars over the hero, the enemies and the traps; the inventory and
// shop screens with their slots and the item tabs; the chest pop-up, the screen flashes and the minimap cameras; the
// frost ground's pooled prefab with its hums (PlaySound).
// Positions are screen pixels from the centre; pools of labels and slots are as large as the code fills them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		const int InventorySlots = 7, ShopSlots = 15, BlackSmithSlots = 5;

		static UISlider Bar(string name, Transform parent, float x, float y, int width = 300)
		{
			UISlider bar = Make(name, parent).AddComponent<UISlider>();
			bar.transform.localPosition = new Vector3(x, y, 0f);
			bar.foregroundWidget = Widget<UISprite>(name + "Fill", bar.transform, 0f, 0f, width, 20);
			return bar;
		}

		// a pop-up, tab or panel that is not up: its fade stands at its start, alpha 0
		static TweenAlpha Closed(GameObject go, float duration = 0.25f)
		{
			TweenAlpha fade = Fade(go, 0f, 1f);
			fade.duration = duration;
			go.GetComponent<UIRect>().alpha = 0f;
			return fade;
		}

		static void Hud(Transform ui, Dictionary<Type, Component> made, Player player)
		{
			var enemies = (EnemyManager)made[typeof(EnemyManager)];
			GameObject hud = Make("HUD", ui, false);
			Set(enemies, "hud", hud);
			Set(enemies, "miniMap", MiniMapCameras());
			ClickArea(hud.transform, player);

			var atlases = new[] { Make("RuneAtlas", ui).AddComponent<UIAtlas>(), Make("ItemAtlas", ui).AddComponent<UIAtlas>() };
			Transform labels = Make("Labels", ui).transform;
			HeroBars(hud.transform, labels, player, atlases);
			HeroLabels(labels, player, atlases);
			FloatingLabels(labels, (GUIManager)made[typeof(GUIManager)], atlases);
			// the numbers and the status words over the creatures are on
			Set(made[typeof(DesignCommander)], "showEnemyDamage", true);
			Set(made[typeof(DesignCommander)], "showEnemyStatus", true);

			// the dial's slots show their rune's card: the rune screen's one pop-up
			var runePop = (RuneScreenPopUp)typeof(StatsScreen).GetField("popUp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(made[typeof(StatsScreen)]);
			GameObject spells = SpellSlots(hud.transform, player.GetComponent<PlayerSkills>(), runePop);
			GameObject hotKeys = Make("HotKeys", hud.transform);
			hotKeys.transform.localPosition = new Vector3(500f, -440f, 0f);
			UILabel popName = Label("HotKeyPopUp", hotKeys.transform, "", 0f, 65f);
			HotKeyPopUp pop = popName.gameObject.AddComponent<HotKeyPopUp>();
			Set(pop, "popUp", Closed(pop.gameObject));
			Set(pop, "nameLabel", popName);
			var stock = new List<HUDHotKey>
			{
				HotKey("QuickHeal", hotKeys.transform, HotKeys.HotKey.QuickHeal, InputSources.Key.QuickHeal, "Eat Meat", 0f, pop),
				HotKey("QuickQuiver", hotKeys.transform, HotKeys.HotKey.QuickQuiver, InputSources.Key.QuickQuiver, "Refill Quivers", 90f, pop),
				HotKey("Inventory", hotKeys.transform, HotKeys.HotKey.Inventory, InputSources.Key.Inventory, "Inventory", 180f, pop),
				HotKey("RuneScreen", hotKeys.transform, HotKeys.HotKey.RuneScreen, InputSources.Key.RuneSelection, "Rune Screen", 270f, pop),
			};

			// the arrows left, over the quiver's hot key (PlayerAmmo), and the flash of arrows picked up
			var ammo = new PlayerAmmo();
			Set(ammo, "arrowLabels", new List<UILabel> { Label("ArrowCount", hotKeys.transform, "", 90f, 40f) });
			Set(ammo, "arrowPicked", Make("ArrowsPicked", player.transform).AddComponent<ParticleSystem>());
			Set(player, "pAmmo", ammo);

			Transform events = EventLog(hud.transform, (EventList)made[typeof(EventList)]);
			HudUpdate(hud, events);

			Inventory(ui, (PlayerInventory)made[typeof(PlayerInventory)], (ArmoryUI)made[typeof(ArmoryUI)], stock, new List<GameObject> { spells, hotKeys });
			ScreenOverlays(ui, (UIManager)made[typeof(UIManager)]);
			Prefabs.builders[ParticlePooler.PrefabName.frostground.ToString()] = FrostGround;
		}

		// the frost that a Naga cold support's frost grenade leaves on the floor hums while it lies, one of its two hums
		// picked at random each time (PlaySound switches that source on, and it plays)
		static GameObject FrostGround()
		{
			GameObject go = Particle(ParticlePooler.PrefabName.frostground.ToString(), 1f);
			var hums = new List<AudioSource>();
			foreach (SoundLibrary.SFX.Name hum in new[] { SoundLibrary.SFX.Name.NagaColdSupportColdGroundAmbience01, SoundLibrary.SFX.Name.NagaColdSupportColdGroundAmbience02 })
			{
				AudioSource source = go.AddComponent<AudioSource>();
				source.clip = AudioClip.Create(hum.ToString(), 44100, 1, 44100, false);
				source.loop = true;
				source.enabled = false;
				hums.Add(source);
			}
			Set(go.AddComponent<PlaySound>(), "randPlay", hums);
			return go;
		}

		// the hero's health bar and hp count (top left), the stamina bar in pieces, and the bars over the hero's head
		// for the effects that run on it (PlayerBars)
		static void HeroBars(Transform hud, Transform labels, Player player, UIAtlas[] atlases)
		{
			GameObject health = Make("Health", hud);
			health.transform.localPosition = new Vector3(-700f, 450f, 0f);
			UISlider healthBar = Bar("HealthBar", health.transform, 0f, 0f);
			Set(player, "hpLabel", Label("HP", health.transform, "", 0f, -30f));

			GameObject bar = Make("Stamina", hud);
			bar.transform.localPosition = new Vector3(-700f, 410f, 0f);
			bar.AddComponent<Animation>();
			Stamina stamina = bar.AddComponent<Stamina>();
			UISlider staminaBar = Bar("StaminaBar", bar.transform, 0f, 0f);
			Set(stamina, "slider", staminaBar);
			Set(stamina, "stamina", bar.GetComponent<Animation>());
			UISprite flash = Widget<UISprite>("StaminaFlash", bar.transform, 0f, 0f, 300, 20);
			flash.alpha = 0f;
			Set(stamina, "staminaFlashUI", Fade(flash.gameObject, 1f, 0f));
			var lengths = new List<int>();
			var pieces = new List<StaminaSlider>();
			for (int i = 0; i < 10; i++)
			{
				lengths.Add(30 * (i + 1));
				GameObject go = Make("StaminaPiece" + (i + 1), bar.transform);
				go.transform.localPosition = new Vector3(30f * i, 0f, 0f);
				StaminaSlider piece = go.AddComponent<StaminaSlider>();
				// each piece lights while the one stamina bar stands past it
				Set(piece, "staminaSlider", staminaBar);
				Set(piece, "highlight", Widget<UISprite>("Highlight", go.transform, 0f, 0f, 28, 20).gameObject);
				Set(piece, "flash", Fade(Make("PieceFlash", go.transform), 1f, 0f));
				TweenScale pulse = go.AddComponent<TweenScale>();
				pulse.enabled = false;
				Set(piece, "tween", pulse);
				pieces.Add(piece);
			}
			Set(stamina, "sliderLengths", lengths);
			Set(stamina, "staminaPieces", pieces);
			Set(player, "staminaUI", stamina);

			var bars = new PlayerBars();
			Set(bars, "staminaSlider", staminaBar);
			Set(bars, "healthBar", healthBar);
			foreach (string effect in new[] { "beam", "burn", "poison", "stun", "freeze", "slow" })
			{
				PlayerGUIBar effectBar = Floating<PlayerGUIBar>(effect + "Bar", labels, atlases, 0.5f);
				Set(effectBar, "sprite", Widget<UISprite>("Icon", effectBar.transform, -80f, 0f, 30, 30));
				Set(effectBar, "slider", Bar("Timer", effectBar.transform, 0f, -20f, 100));
				Set(bars, effect + "Bar", effectBar);
			}
			Set(player, "playerBar", bars);
		}

		// the words over the hero's head (PlayerGUI), one line each
		static void HeroLabels(Transform labels, Player player, UIAtlas[] atlases)
		{
			var heroLabels = new List<PlayerGUILabel>();
			for (int i = 0; i < 6; i++)
			{
				PlayerGUILabel label = Floating<PlayerGUILabel>("PlayerLabel" + i, labels, atlases, 0.5f);
				Set(label, "sprite", Widget<UISprite>("Icon", label.transform, -80f, 0f, 30, 30));
				heroLabels.Add(label);
			}
			Set(player.GetComponent<PlayerGUI>(), "playerLabels", heroLabels);
		}

		// a label that floats over someone in the world: it follows its target through the cameras; its fade times
		// its going (it is put away when the fade ends)
		static T Floating<T>(string name, Transform parent, UIAtlas[] atlases, float fade) where T : GUILabel
		{
			UILabel label = Label(name, parent, "");
			GameObject go = label.gameObject;
			go.SetActive(false);
			T floating = go.AddComponent<T>();
			Set(floating, "runeAtlas", atlases[0]);
			Set(floating, "itemAtlas", atlases[1]);
			Set(floating, "labelTrans", go.transform);
			Set(floating, "label", label);
			TweenAlpha tween = Fade(go, 1f, 0f);
			tween.duration = fade;
			Set(floating, "tAlpha", tween);
			return floating;
		}

		// GUIManager's pools: status words and damage numbers over enemies, the hero's damage numbers, the names left
		// over the dead and over loot, the enemies' and the traps' health bars
		static void FloatingLabels(Transform labels, GUIManager gui, UIAtlas[] atlases)
		{
			var status = new List<EnemyStatusLabel>();
			for (int i = 0; i < 12; i++)
			{
				EnemyStatusLabel label = Floating<EnemyStatusLabel>("EnemyStatus" + i, labels, atlases, 0.5f);
				Set(label, "sprite", Widget<UISprite>("Icon", label.transform, -80f, 0f, 30, 30));
				Placeholders.Empty(label, "enemy");
				status.Add(label);
			}
			var damage = new List<EnemyDamageLabel>();
			for (int i = 0; i < 20; i++)
			{
				EnemyDamageLabel label = Floating<EnemyDamageLabel>("EnemyDamage" + i, labels, atlases, 1f);
				Placeholders.Empty(label, "enemy");
				damage.Add(label);
			}
			var heroDamage = new List<PlayerDamageLabel>();
			for (int i = 0; i < 6; i++)
				heroDamage.Add(Floating<PlayerDamageLabel>("PlayerDamage" + i, labels, atlases, 1f));
			var names = new List<StaticLabel>();
			for (int i = 0; i < 8; i++)
				names.Add(Floating<StaticLabel>("StaticLabel" + i, labels, atlases, 0.5f));
			var hpBars = new List<UISlider>();
			for (int i = 0; i < 10; i++)
			{
				UISlider bar = Bar("EnemyHP" + i, labels, 0f, 0f, 100);
				bar.gameObject.SetActive(false);
				hpBars.Add(bar);
			}
			var trapBars = new List<GUIBar>();
			for (int i = 0; i < 6; i++)
			{
				GameObject go = Make("TrapBar" + i, labels, false);
				GUIBar trapBar = go.AddComponent<GUIBar>();
				Set(trapBar, "barTrans", go.transform);
				Set(trapBar, "slider", Bar("Bar", go.transform, 0f, 0f, 100));
				trapBars.Add(trapBar);
			}
			Set(gui, "enemyLabels", status);
			Set(gui, "enemyDmgLabels", damage);
			Set(gui, "playerDmgLabels", heroDamage);
			Set(gui, "staticLabels", names);
			Set(gui, "sliderList", hpBars);
			Set(gui, "sliders", trapBars);
		}

		// the four spell slots at the bottom (cast with their pad hot keys, or a click) and the spell dial in the middle
		// (opened with the spell key, picked with the right stick or a click); the buff rows at the top left
		static GameObject SpellSlots(Transform hud, PlayerSkills skills, RuneScreenPopUp runePop)
		{
			GameObject row = Make("Spells", hud);
			row.transform.localPosition = new Vector3(0f, -440f, 0f);
			var positions = new List<Vector3>();
			var hudSlots = new List<ActiveSpellButton>();
			for (int i = 0; i < 4; i++)
			{
				positions.Add(new Vector3(-135f + 90f * i, 0f, 0f));
				hudSlots.Add(SpellSlot("Spell" + i, row.transform, true, positions[i]));
			}

			UIWidget dialWidget = Widget<UIWidget>("SpellDial", hud, 0f, 0f, 600, 600);
			TweenAlpha dial = Closed(dialWidget.gameObject);
			Vector3[] around = { new Vector3(-200f, 0f, 0f), new Vector3(0f, 200f, 0f), new Vector3(200f, 0f, 0f), new Vector3(0f, -200f, 0f) };
			var dialSlots = new List<ActiveSpellButton>();
			for (int i = 0; i < 4; i++)
			{
				ActiveSpellButton slot = SpellSlot("DialSpell" + i, dialWidget.transform, false, around[i]);
				Set(slot, "runePop", runePop);
				dialSlots.Add(slot);
			}

			Set(skills, "spellUI", dial);
			Set(skills, "spellButtons", dialSlots);
			Set(skills, "spellHUDButtons", hudSlots);
			Placeholders.Empty(skills, "currentSelectedSpell");
			// on a pad each slot sits over its shoulder button (LB, LT, RB, RT; the fifth place for a slot without one)
			Set(skills, "skillPositions", positions);
			Set(skills, "skillControllerPositions", new List<Vector3>
			{
				new Vector3(-135f, 0f, 0f), new Vector3(-45f, 0f, 0f), new Vector3(45f, 0f, 0f), new Vector3(135f, 0f, 0f), new Vector3(225f, 0f, 0f),
			});
			Set(skills, "windows", new ControllerKeys
			{
				hotKeyCodes = new List<InputSources.X360Enum> { InputSources.X360Enum.LB, InputSources.X360Enum.LT, InputSources.X360Enum.RB, InputSources.X360Enum.RT },
				hotKeyPS3Codes = new List<InputSources.PS3Enum> { InputSources.PS3Enum.L1, InputSources.PS3Enum.L2, InputSources.PS3Enum.R1, InputSources.PS3Enum.R2 },
				hotKeyPS4Codes = new List<InputSources.PS4Enum> { InputSources.PS4Enum.L1, InputSources.PS4Enum.L2, InputSources.PS4Enum.R1, InputSources.PS4Enum.R2 },
			});
			Set(skills, "linux", new ControllerKeysLinux
			{
				hotKeyCodes = new List<InputSources.X360EnumLinux> { InputSources.X360EnumLinux.LB, InputSources.X360EnumLinux.LT, InputSources.X360EnumLinux.RB, InputSources.X360EnumLinux.RT },
				hotKeyPSCodes = new List<InputSources.PSEnumLinux> { InputSources.PSEnumLinux.L1, InputSources.PSEnumLinux.L2, InputSources.PSEnumLinux.R1, InputSources.PSEnumLinux.R2 },
			});
			Set(skills, "mac", new ControllerKeysMAC
			{
				hotKeyCodes = new List<InputSources.XboxEnumMac> { InputSources.XboxEnumMac.LB, InputSources.XboxEnumMac.LT, InputSources.XboxEnumMac.RB, InputSources.XboxEnumMac.RT },
				hotKeyPS3Codes = new List<InputSources.PS3EnumMac> { InputSources.PS3EnumMac.L1, InputSources.PS3EnumMac.L2, InputSources.PS3EnumMac.R1, InputSources.PS3EnumMac.R2 },
				hotKeyPS4Codes = new List<InputSources.PS4EnumMac> { InputSources.PS4EnumMac.L1, InputSources.PS4EnumMac.L2, InputSources.PS4EnumMac.R1, InputSources.PS4EnumMac.R2 },
			});

			// the runes' buffs in a row (one place more than icons: the next free place is asked for when all are lit),
			// the picked skills, and the timed buffs of consumables
			GameObject buffs = Make("Buffs", hud);
			buffs.transform.localPosition = new Vector3(-700f, 350f, 0f);
			var buffList = new List<ActiveBuffUI>();
			var buffPositions = new List<Vector3>();
			for (int i = 0; i < 10; i++)
				buffPositions.Add(new Vector3(60f * i, 0f, 0f));
			for (int i = 0; i < 9; i++)
				buffList.Add(BuffIcon("Buff" + i, buffs.transform, buffPositions[i], false));
			GameObject picked = Make("Skills", hud);
			picked.transform.localPosition = new Vector3(-700f, 290f, 0f);
			var pickedSkills = new List<ActiveBuffUI>();
			for (int i = 0; i < 12; i++)
				pickedSkills.Add(BuffIcon("Skill" + i, picked.transform, new Vector3(45f * i, 0f, 0f), true));
			GameObject consumables = Make("Consumables", hud);
			consumables.transform.localPosition = new Vector3(-700f, 230f, 0f);
			var consumableBuffs = new List<ActiveBuffUI>();
			for (int i = 0; i < 8; i++)
				consumableBuffs.Add(BuffIcon("Consumable" + i, consumables.transform, new Vector3(60f * i, 0f, 0f), false));
			Set(skills, "buffList", buffList);
			Set(skills, "buffPositions", buffPositions);
			Set(skills, "pickedSkills", pickedSkills);
			Set(skills, "consumableBuff", consumableBuffs);
			return row;
		}

		static ActiveSpellButton SpellSlot(string name, Transform parent, bool hud, Vector3 at)
		{
			UISprite icon = Widget<UISprite>(name, parent, at.x, at.y, 80, 80);
			GameObject go = icon.gameObject;
			go.AddComponent<BoxCollider>();
			ActiveSpellButton slot = go.AddComponent<ActiveSpellButton>();
			Set(slot, "hudButton", hud);
			Set(slot, "sprite", icon);
			Set(slot, "chakra", Widget<UISprite>("Chakra", go.transform, 0f, 0f, 80, 80));
			UISprite duration = Widget<UISprite>("Duration", go.transform, 0f, 0f, 80, 80);
			duration.enabled = false;
			Set(slot, "duration", duration);
			UISprite hover = Widget<UISprite>("Hover", go.transform, 0f, 0f, 90, 90);
			hover.enabled = false;
			Set(slot, "hover", hover);
			Set(slot, "keySprite", Widget<UISprite>("Key", go.transform, 0f, -50f, 30, 30));
			Set(slot, "chakraLabel", Label("ChakraCount", go.transform, "", 0f, 0f));
			Set(slot, "shieldLabel", Label("Shield", go.transform, "", 30f, 30f));
			UISprite flash = Widget<UISprite>("Flash", go.transform, 0f, 0f, 80, 80);
			flash.alpha = 0f;
			Set(slot, "flash", Fade(flash.gameObject, 1f, 0f));
			Set(slot, "popPos", go.transform);
			// the HUD's slots show no rune card
			if (hud) Placeholders.Empty(slot, "runePop");
			return slot;
		}

		// a buff's icon: off until a buff is loaded into it
		static ActiveBuffUI BuffIcon(string name, Transform parent, Vector3 at, bool inventoryText)
		{
			UISprite bg = Widget<UISprite>(name, parent, at.x, at.y, 50, 50);
			GameObject go = bg.gameObject;
			go.SetActive(false);
			ActiveBuffUI buff = go.AddComponent<ActiveBuffUI>();
			Set(buff, "bg", bg);
			Set(buff, "sprite", Widget<UISprite>("Icon", go.transform, 0f, 0f, 40, 40));
			Set(buff, "duration", Widget<UISprite>("Duration", go.transform, 0f, 0f, 50, 50));
			UISprite flash = Widget<UISprite>("Flash", go.transform, 0f, 0f, 50, 50);
			flash.alpha = 0f;
			// the flash at the end of a timed buff takes its icon off as it fades (a passive one's stays)
			TweenAlpha end = Fade(flash.gameObject, 1f, 0f);
			end.onFinished.Add(new EventDelegate(buff, "ResetUI"));
			Set(buff, "flash", end);
			UISprite glow = Widget<UISprite>("Glow", go.transform, 0f, 0f, 50, 50);
			glow.alpha = 0f;
			Set(buff, "basicFlash", Fade(glow.gameObject, 1f, 0f));
			Set(buff, "buffText", Label("Text", go.transform, "", 0f, -40f));
			Set(buff, "value", Label("Value", go.transform, "", 20f, 20f));
			Set(buff, "cdLabel", Label("Cooldown", go.transform, "", 0f, 0f));
			Set(buff, "inventoryText", inventoryText);
			return buff;
		}

		// a hot key of the HUD: its icon, its stock, the key that works it; the mouse over it opens the pop-up with its
		// name above it
		static HUDHotKey HotKey(string name, Transform parent, HotKeys.HotKey key, InputSources.Key input, string caption, float x, HotKeyPopUp pop)
		{
			UISprite icon = Widget<UISprite>(name, parent, x, 0f, 60, 60);
			icon.gameObject.AddComponent<BoxCollider>();
			UIEventTrigger hover = icon.gameObject.AddComponent<UIEventTrigger>();
			hover.onHoverOver.Add(new EventDelegate(pop, "Open", key, icon.transform));
			hover.onHoverOut.Add(new EventDelegate(pop, "Close"));
			HUDHotKey hotKey = icon.gameObject.AddComponent<HUDHotKey>();
			Set(hotKey, "key", key);
			Set(hotKey, "stock", Label("Stock", icon.transform, "", 20f, -20f));
			UISprite flash = Widget<UISprite>("Flash", icon.transform, 0f, 0f, 60, 60);
			flash.alpha = 0f;
			Set(hotKey, "flash", Fade(flash.gameObject, 1f, 0f));
			KeyCaption(icon.transform, input, 0f, 40f);
			Label("Caption", icon.transform, caption, 0f, -45f);
			return hotKey;
		}

		// the key bound to an action: its name on the keyboard, its button's picture on a pad
		static void KeyCaption(Transform parent, InputSources.Key key, float x, float y)
		{
			UILabel label = Label("Key", parent, "", x, y);
			HotKeyTexture caption = label.gameObject.AddComponent<HotKeyTexture>();
			Set(caption, "label", label);
			Set(caption, "texture", Widget<UISprite>("Button", label.transform, 0f, 0f, 30, 30));
			Set(caption, "assignedKey", key);
		}

		// the event log at the left, under the hero's rows: six lines, the newest first. HUDUpdate puts it at
		// (-1050, 760) for the keys and (-1050, 650) for a pad, in a holder that halves and lowers those onto the screen
		static Transform EventLog(Transform hud, EventList log)
		{
			Transform holder = Make("EventLog", hud).transform;
			holder.localPosition = new Vector3(0f, -200f, 0f);
			holder.localScale = new Vector3(0.5f, 0.5f, 1f);
			Transform events = Make("Events", holder).transform;
			events.localPosition = new Vector3(-1050f, 760f, 0f);
			var lines = new List<EventRegister>();
			for (int i = 0; i < 6; i++)
			{
				UILabel line = Label("Event" + i, events, "", 0f, -30f * i);
				line.SetDimensions(600, 30);
				EventRegister entry = line.gameObject.AddComponent<EventRegister>();
				Set(entry, "label", line);
				Set(entry, "tween", Closed(line.gameObject, 0f));
				lines.Add(entry);
			}
			Set(log, "events", lines);
			return events;
		}

		// HUDUpdate on the HUD: the hints for the keyboard or the pad, and on the first floor's spawn room the controls
		static void HudUpdate(GameObject hud, Transform events)
		{
			HUDUpdate update = hud.AddComponent<HUDUpdate>();
			Set(update, "eventTrans", events);
			Set(update, "keyboard", new List<GameObject> { Label("KeyboardHint", hud.transform, "Spell dial", 0f, -500f).gameObject });
			Set(update, "controller", new List<GameObject> { Label("PadHint", hud.transform, "LB LT RB RT: spells", 0f, -500f).gameObject });
			Set(update, "keyboardUI", new List<GameObject> { ControlHints("KeyboardControls", hud.transform) });
			Set(update, "controllerUI", new List<GameObject> { ControlHints("PadControls", hud.transform) });
		}

		static GameObject ControlHints(string name, Transform parent)
		{
			GameObject hints = Make(name, parent, false);
			hints.transform.localPosition = new Vector3(0f, -250f, 0f);
			string[] captions = { "Attack", "Roll", "Switch", "Spells", "Map" };
			InputSources.Key[] keys = { InputSources.Key.Attack, InputSources.Key.Roll, InputSources.Key.Switch, InputSources.Key.Spell, InputSources.Key.MiniMap };
			for (int i = 0; i < keys.Length; i++)
			{
				UILabel caption = Label(captions[i], hints.transform, captions[i], -300f + 150f * i, 0f);
				KeyCaption(caption.transform, keys[i], 0f, 30f);
			}
			return hints;
		}

		// the inventory screen (the hero's slots, what is worn, the stats, the cannot-drop pop-up, the use and drop keys as
		// bound) and the shop screen (the shop's goods, the blacksmith's orders, the hero's items beside them), the item
		// tabs and the shop prompts
		static void Inventory(Transform ui, PlayerInventory inventory, ArmoryUI armory, List<HUDHotKey> stock, List<GameObject> hudObjects)
		{
			GameObject screen = Make("InventoryScreen", ui, false);
			var all = new List<InventSlot>();
			var mine = new List<InventSlot>();
			for (int i = 0; i < InventorySlots; i++)
			{
				InventSlot slot = Slot("Slot" + i, screen.transform, all.Count, ItemEnums.ItemType.Inventory, ItemEnums.EquipType.None, -300f + 100f * i, -100f);
				mine.Add(slot);
				all.Add(slot);
			}
			ItemEnums.EquipType[] worn = { ItemEnums.EquipType.Melee, ItemEnums.EquipType.Range, ItemEnums.EquipType.Shoulder, ItemEnums.EquipType.Hand, ItemEnums.EquipType.Leg };
			for (int i = 0; i < worn.Length; i++)
				all.Add(Slot(worn[i].ToString(), screen.transform, all.Count, ItemEnums.ItemType.Equipped, worn[i], -300f + 100f * i, 100f));

			GameObject shop = Make("ShopScreen", ui, false);
			UIWidget shopFade = shop.AddComponent<UIWidget>();
			TweenAlpha shopTween = Fade(shop, 0f, 1f);
			GameObject goods = Make("Shop1", shop.transform, false);
			var shopList = new List<InventSlot>();
			for (int i = 0; i < ShopSlots; i++)
			{
				InventSlot slot = Slot("Goods" + i, goods.transform, all.Count, ItemEnums.ItemType.Shop, ItemEnums.EquipType.None, -400f + 100f * (i % 5), 200f - 100f * (i / 5));
				shopList.Add(slot);
				all.Add(slot);
			}
			GameObject smith = Make("BlackSmith", shop.transform, false);
			var smithList = new List<InventSlot>();
			for (int i = 0; i < BlackSmithSlots; i++)
			{
				InventSlot slot = Slot("Order" + i, smith.transform, all.Count, ItemEnums.ItemType.BlackSmith, ItemEnums.EquipType.None, -400f + 100f * i, 200f);
				smithList.Add(slot);
				all.Add(slot);
			}
			var copies = new List<InventSlot>();
			for (int i = 0; i < InventorySlots; i++)
				copies.Add(Slot("Material" + i, shop.transform, 40 + i, ItemEnums.ItemType.Inventory, ItemEnums.EquipType.None, -300f + 100f * i, -300f));

			UILabel cannot = Label("CannotDrop", screen.transform, "", 0f, -250f);
			TypewriterEffect typing = cannot.gameObject.AddComponent<TypewriterEffect>();
			typing.enabled = false;
			GameObject camera = Make("InventoryCamera", null, false);
			camera.AddComponent<Camera>();

			Set(inventory, "inventoryList", all);
			Set(inventory, "actualInventory", mine);
			Set(inventory, "duplicateInventory", copies);
			Set(inventory, "cannotDropItem", Closed(cannot.gameObject));
			Set(inventory, "typeEffect", typing);
			Set(inventory, "cannotText", cannot);
			Set(inventory, "hudObjects", hudObjects);
			Set(inventory, "inventoryGo", screen);
			Set(inventory, "inventoryCam", camera);
			Set(inventory, "inventoryButtons", Label("SlotActions", screen.transform, "Use   Drop", 0f, -350f).gameObject);
			UILabel keyboardActions = Label("KeyboardActions", screen.transform, "Click: use   Drop:", 0f, -400f);
			KeyCaption(keyboardActions.transform, InputSources.Key.Delete, 150f, 0f);
			UILabel padActions = Label("PadActions", screen.transform, "Use:      Drop:", 0f, -400f);
			KeyCaption(padActions.transform, InputSources.Key.Confirm, -30f, 0f);
			KeyCaption(padActions.transform, InputSources.Key.Delete, 150f, 0f);
			Set(inventory, "pcInput", keyboardActions.gameObject);
			Set(inventory, "x360Input", padActions.gameObject);
			Set(inventory, "updateStock", stock);

			Transform stats = Make("Stats", screen.transform).transform;
			stats.localPosition = new Vector3(400f, 200f, 0f);
			string[] statNames = { "meleeLabel", "rangeLabel", "mageLabel", "healthLabel", "msLabel", "staminaLabel", "burnLabel", "poisonLabel" };
			for (int i = 0; i < statNames.Length; i++)
				Set(armory, statNames[i], new List<UILabel> { Label(statNames[i].Replace("Label", ""), stats, "", 0f, -40f * i) });
			Set(armory, "healthSlider", new List<UISlider> { Bar("HealthBar", stats, 0f, 40f, 200) });

			Transform tabs = Make("ItemTabs", ui).transform;
			Set(armory, "hudArmory", Tab("ItemTab", tabs));
			Set(armory, "equippedTab", Tab("EquippedTab", tabs));
			Set(armory, "shopObject", shopTween);
			shopFade.alpha = 0f;
			Set(armory, "shopPopUp", Closed(Label("ShopTrade", ui, "Trade", 0f, -300f).gameObject));
			Set(armory, "blackSmithPopUp", Closed(Label("SmithForge", ui, "Forge", 0f, -300f).gameObject));
			Set(armory, "openShop", shop);
			Set(armory, "shopList1", shopList);
			Set(armory, "blackSmithList", smithList);
			Set(armory, "shopTypes", new List<GameObject> { goods, smith });
		}

		static InventSlot Slot(string name, Transform parent, int id, ItemEnums.ItemType type, ItemEnums.EquipType equip, float x, float y)
		{
			InventSlot slot = Button<InventSlot>(name, parent, id, "", x, y);
			slot.buttonLabel.SetDimensions(80, 80);
			slot.buttonHighlight = Make("Highlight", slot.transform, false);
			Set(slot, "slotType", type);
			Set(slot, "equipType", equip);
			Set(slot, "icon", Widget<UISprite>("Icon", slot.transform, 0f, 0f, 70, 70));
			Set(slot, "countLabel", Label("Count", slot.transform, "", 25f, -25f));
			return slot;
		}

		// an item's tab: its picture, name, kind, price, stats (up to eight lines, compared with what is worn),
		// ability text and the controls that apply; closed (alpha 0) until an item is shown
		static ItemTab Tab(string name, Transform parent)
		{
			UISprite panel = Widget<UISprite>(name, parent, 0f, 0f, 400, 500);
			GameObject go = panel.gameObject;
			go.SetActive(false);
			ItemTab tab = go.AddComponent<ItemTab>();
			Transform t = go.transform;
			Set(tab, "tAlpha", Closed(go));
			Set(tab, "defaultParent", parent);
			Set(tab, "sprite", Widget<UISprite>("Icon", t, 0f, 190f, 80, 80));
			Set(tab, "itemName", Label("Name", t, "", 0f, 130f));
			Set(tab, "categoryLabel", Label("Category", t, "", 0f, 100f));
			Set(tab, "tabHeader", Make("Header", t));
			Set(tab, "curArrows", Label("Arrows", t, "Quivers refilled", 0f, 70f).gameObject);
			Set(tab, "costLabel", new List<UILabel> { Label("Cost", t, "", 150f, 190f) });
			Set(tab, "blacksmith", new List<GameObject> { Label("ForgeHint", t, "Forge", 0f, -220f).gameObject });
			Set(tab, "equipGo", new List<GameObject> { Label("EquipHint", t, "Equip", 0f, -220f).gameObject });
			Set(tab, "costGo", new List<GameObject> { Label("BuyHint", t, "Buy", 0f, -220f).gameObject });
			Set(tab, "defaultGo", new List<GameObject> { Label("DefaultHint", t, "Class weapon", 0f, -220f).gameObject });
			GameObject bottom = Make("StatsTab", t);
			var buffs = new List<BuffUI>();
			var tabPos = new List<Vector3>();
			for (int i = 0; i < 8; i++)
			{
				UILabel stat = Label("Stat" + i, bottom.transform, "", -100f, 40f - 30f * i);
				BuffUI line = stat.gameObject.AddComponent<BuffUI>();
				Set(line, "statName", stat);
				Set(line, "statValue", Label("Value", stat.transform, "", 120f, 0f));
				Set(line, "compare", Label("Compare", stat.transform, "", 200f, 0f));
				buffs.Add(line);
			}
			for (int i = 0; i < 9; i++)
				tabPos.Add(new Vector3(0f, -30f * i, 0f));
			Set(tab, "buffs", buffs);
			Set(tab, "bottomTab", bottom);
			Set(tab, "tabPos", tabPos);
			Set(tab, "dropPos", new Vector3(600f, -150f, 0f));
			Set(tab, "shopPos", new Vector3(550f, 0f, 0f));
			Set(tab, "inventoryPos", new Vector3(450f, -50f, 0f));
			Set(tab, "tutDropPos", new Vector3(600f, -250f, 0f));
			Set(tab, "tutPosInventoryPos", new Vector3(450f, -150f, 0f));
			Placeholders.Empty(tab, "defaultItemTab");
			GameObject bottomUI = Make("Controls", t);
			Set(tab, "bottomUI", bottomUI);
			Set(tab, "defaultPos", new Vector3(0f, -180f, 0f));
			Set(tab, "ability1Small", new Vector3(0f, -220f, 0f));
			Set(tab, "ability1Big", new Vector3(0f, -250f, 0f));
			Set(tab, "ability2Small", new Vector3(0f, -260f, 0f));
			Set(tab, "ability2Big", new Vector3(0f, -290f, 0f));
			GameObject ability = Make("Ability", t, false);
			GameObject abilityBig = Make("AbilityBig", t, false);
			Set(tab, "abilityDesp", ability);
			Set(tab, "abilityDespBig", abilityBig);
			Set(tab, "abilityText", new List<UILabel> { Label("Text", ability.transform, ""), Label("Text", abilityBig.transform, "") });
			Set(tab, "ability2Tab", new List<GameObject> { Make("Ability2", t, false) });
			Set(tab, "x360UI", new List<GameObject> { Make("PadButtons", bottomUI.transform, false) });
			Set(tab, "pcUI", new List<GameObject> { Make("KeyboardButtons", bottomUI.transform, false) });
			Set(tab, "psUI", new List<GameObject> { Make("PSButtons", bottomUI.transform, false) });
			Set(tab, "equipLabels", new List<GameObject> { Label("Equip", bottomUI.transform, "Equip", -100f, 0f).gameObject });
			Set(tab, "useLabels", new List<GameObject> { Label("Use", bottomUI.transform, "Use", -100f, 0f).gameObject });
			Set(tab, "pickupLabels", new List<GameObject> { Label("PickUp", bottomUI.transform, "Pick up", -100f, 0f).gameObject });
			return tab;
		}

		// UIManager's parts of the run: the chest pop-up (one line for each kind of chest), the screen's flashes and
		// fades, the black screen
		static void ScreenOverlays(Transform ui, UIManager manager)
		{
			UIWidget chest = Widget<UIWidget>("ChestPopUp", ui, 0f, -300f, 300, 60);
			ChestPopUp popUp = chest.gameObject.AddComponent<ChestPopUp>();
			Set(popUp, "tweenAlpha", Closed(chest.gameObject));
			Set(popUp, "gamePos", new Vector3(0f, -300f, 0f));
			Set(popUp, "tutorialPos", new Vector3(0f, -200f, 0f));
			Set(popUp, "currentChest", ChestDrop.ChestType.None);
			var lines = new Dictionary<ChestDrop.ChestType, string>
			{
				{ ChestDrop.ChestType.Normal, "Open the chest" }, { ChestDrop.ChestType.Demon, "Open the chest: it takes blood" },
				{ ChestDrop.ChestType.Champion, "Open the champion's chest" }, { ChestDrop.ChestType.Guardian, "The guardian keeps the chest shut" },
				{ ChestDrop.ChestType.Sacrificial, "Open the chest: it takes a sacrifice" }, { ChestDrop.ChestType.Boss, "Open the chest" },
				{ ChestDrop.ChestType.Arena, "Open the arena's chest" }, { ChestDrop.ChestType.Red, "Open the red crate" },
				{ ChestDrop.ChestType.ChestEnemy, "Open the chest" },
			};
			var popUps = new List<GameObject>();
			foreach (var line in lines)
			{
				GameObject go = Label(line.Key.ToString(), chest.transform, line.Value).gameObject;
				go.SetActive(false);
				popUps.Add(go);
			}
			Set(popUp, "popUps", popUps);
			Set(manager, "chestPopUp", popUp);

			Transform screen = Make("Flashes", ui).transform;
			Set(manager, "flashUI", Overlay("Flash", screen, 1f, 0f, 0.3f));
			Set(manager, "whiteFadeIn", Overlay("WhiteFadeIn", screen, 0f, 1f, 1f));
			Set(manager, "redFlashUI", Overlay("RedFlash", screen, 0.6f, 0f, 0.3f));
			Set(manager, "shieldFlashUI", Overlay("ShieldFlash", screen, 0.6f, 0f, 0.3f));
			TweenAlpha inOut = Overlay("BlackFadeInOut", screen, 0f, 1f, 2f);
			inOut.animationCurve = new AnimationCurve(new[] { 0f, 0.5f, 1f }, new[] { 0f, 1f, 0f });
			Set(manager, "fadeInOut", inOut);
			Set(manager, "blackOut", Overlay("BlackOut", screen, 1f, 0f, 1f));
			GameObject black = Widget<UISprite>("BlackScreen", screen, 0f, 0f, 1920, 1080).gameObject;
			black.SetActive(false);
			Set(manager, "blackScreen", black);
		}

		// a sprite over the whole screen, clear until its tween plays
		static TweenAlpha Overlay(string name, Transform parent, float from, float to, float duration)
		{
			UISprite sprite = Widget<UISprite>(name, parent, 0f, 0f, 1920, 1080);
			TweenAlpha tween = Fade(sprite.gameObject, from, to);
			tween.duration = duration;
			sprite.alpha = 0f;
			return tween;
		}

		// the minimap: a camera high over the hero looking down (RePosMiniMap sets its height over the floor), in the
		// screen's top right; its big map, a wider camera held open by the map key, zooms with the wheel or the triggers
		static GameObject MiniMapCameras()
		{
			GameObject map = Make("MiniMap", null, false);
			Camera cam = map.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 60f;
			cam.rect = new Rect(0.8f, 0.7f, 0.18f, 0.28f);
			MiniMap mini = map.AddComponent<MiniMap>();
			GameObject big = Make("MiniMapBig", map.transform, false);
			Camera bigCam = big.AddComponent<Camera>();
			bigCam.orthographic = true;
			bigCam.orthographicSize = 125f;
			bigCam.rect = new Rect(0.1f, 0.1f, 0.8f, 0.8f);
			big.AddComponent<MiniMapBig>();
			mini.alternateCam = big;
			return map;
		}
	}
}
