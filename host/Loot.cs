// Scene "Asura", the loot: ItemDropManager's pool of floor drops (ScavengeDrop: what the dead, pots, bonfires and
// chests drop, loot-room items, items thrown down; each with a look per kind, its "Drop0" fall that lands it, the
// point its name hangs over and a box on the Dropling layer that the mouse finds) and the pots' loot rolls per
// floor; LootManager's window over a corpse (its name, nickname, decay and the Consume and Scavenge buttons); the
// xp orbs ("Orb") that fly into the hero, the xp bar and levels; the new-skin pop-up and the boss and champion
// unlock pop-up with the champions' unlockers; the chests that fall into place (a demon chest drops to its spot).
// Each floor drop carries its icon on the minimap (ItemMinimap).
// The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		const int FloorDrops = 30;

		// the looks a drop takes by kind (ScavengeDrop.GetMeshName); an item without one shows the default look
		static readonly string[] dropLooks =
		{
			"Gold", "Potion", "Key", "Arrows5", "Arrows15", "ArrowsFull", "AnkhOfDeva", "AnkhOfVanara", "AnkhOfHathira",
			"AnkhOfNaga", "MastikshOfDeva", "MastikshOfVanara", "MastikshOfHathira", "MastikshOfNaga",
		};

		internal static void RegisterLoot()
		{
			Prefabs.builders[ObjectPooler.PrefabName.Orb.ToString()] = () =>
			{
				GameObject orb = new GameObject("Orb");
				orb.AddComponent<ExpOrb>();
				return orb;
			};
			// a chest that isn't set in its room falls to its spot from over the hero (ChestDrop.SetPosition, ChestTween)
			foreach (string name in new[] { "NormalChest", "DemonChest", "ChestEnemy", "GuardianChest" })
			{
				Func<UnityEngine.Object> chest = Prefabs.builders[name];
				Prefabs.builders[name] = () =>
				{
					GameObject holder = (GameObject)chest();
					TweenPosition fall = holder.AddComponent<TweenPosition>();
					fall.duration = 0.5f;
					fall.enabled = false;
					Set(holder.transform.Find("Reward_Chest2").GetComponent<ChestDrop>(), "tPos", fall);
					return holder;
				};
			}
		}

		static void Loot(Transform ui, Dictionary<Type, Component> made)
		{
			var drops = (ItemDropManager)made[typeof(ItemDropManager)];
			var pool = new List<ScavengeDrop>();
			for (int i = 0; i < FloorDrops; i++)
				pool.Add(FloorDrop("Drop" + i, drops.transform));
			Set(drops, "scavengeList", pool);
			Set(drops, "potDrop", PotDrops(drops.transform));

			Transform hud = ui.Find("HUD");
			DeathWindow(hud, (LootManager)made[typeof(LootManager)]);
			XpBar(hud, (PlayerProgression)made[typeof(PlayerProgression)]);
			Unlocks(ui, (UIManager)made[typeof(UIManager)], (EnemyManager)made[typeof(EnemyManager)]);
		}

		// a drop on the floor: it stands where it lands, falls ("Drop0", whose end lands it) or is thrown, and picks up
		static ScavengeDrop FloorDrop(string name, Transform parent)
		{
			GameObject go = Make(name, parent, false);
			go.layer = (int)Layers.Layer.Dropling;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 0.3f, 0f);
			box.size = new Vector3(0.8f, 0.6f, 0.8f);
			ScavengeDrop drop = go.AddComponent<ScavengeDrop>();
			GameObject fall = Make("Fall", go.transform);
			Animation anim = fall.AddComponent<Animation>();
			anim.AddClip("Drop0", 0.5f, false).AddEvent(0.5f, "Ground");
			Set(fall.AddComponent<ItemDropAnimEvent>(), "scavenge", drop);
			Set(drop, "animate", anim);
			Set(drop, "trans", go.transform);
			Set(drop, "scavengeTrans", go.transform);
			GameObject point = Make("NamePoint", go.transform);
			point.transform.localPosition = new Vector3(0f, 1f, 0f);
			Set(point.AddComponent<LabelTrans>(), "scavengeDrop", drop);

			var looks = new List<GameObject>();
			foreach (string look in dropLooks)
				looks.Add(Make(look, fall.transform, false));
			Transform potion = looks[1].transform;
			Set(drop, "visualList", looks);
			Set(drop, "meatList", new List<GameObject> { Make("Meat1", potion, false), Make("Meat2", potion, false) });
			Set(drop, "defaultDrop", Make("Item", fall.transform, false));
			Set(drop, "highlight", Make("Highlight", go.transform, false));
			Set(drop, "itemHighlight", Make("ItemGlow", go.transform, false));
			Set(drop, "droplingHighlight", Make("DroplingGlow", go.transform, false));
			GameObject ring = Make("Ring", go.transform, false);
			GameObject mark = Make("MiniMapMark", go.transform, false);
			mark.layer = (int)Layers.Layer.MiniMap;
			// the item's icon, shown as DropBox says; a loot room's item blinks while its room is only peeked (ItemMinimap)
			mark.AddComponent<Renderer>();
			mark.AddComponent<ItemMinimap>().scavenge = drop;
			Set(drop, "rings", new List<GameObject> { ring });
			Set(drop, "minimap", new List<GameObject> { mark });
			Set(drop, "dropLabels", new List<GameObject>());
			DropBox dropBox = go.AddComponent<DropBox>();
			Set(dropBox, "scavenge", drop);
			Set(dropBox, "myRing", ring);
			Set(dropBox, "miniMap", mark);
			return drop;
		}

		// what a pot holds, floor by floor: now and then nothing, else meat, arrows, gold or a few xp orbs (more deeper down)
		static PotDrops PotDrops(Transform parent)
		{
			var pots = new PotDrops();
			var floors = new PotDrop[5];
			for (int f = 0; f < 5; f++)
			{
				PotDrop d = Make("PotLoot" + (f + 1), parent).AddComponent<PotDrop>();
				d.sureDrops = new List<ItemEnums.Potions>();
				d.potionDrops = new List<ItemEnums.Potions> { ItemEnums.Potions.SmallMeat };
				d.miscDrops = new List<ItemEnums.MiscDrops>();
				d.arrowDrops = new List<ItemEnums.Arrows> { ItemEnums.Arrows.Arrows5 };
				d.goldDrops = new List<ItemEnums.Gold> { ItemEnums.Gold.Gold1, f < 2 ? ItemEnums.Gold.Gold2 : ItemEnums.Gold.Gold3 };
				d.noDropRange = "1-4";
				d.potionRange = "5-7";
				d.miscRange = "0-0";
				d.arrowRange = "8-9";
				d.itemRange = "0-0";
				d.goldRange = "10-14";
				d.xRange = "15-20";
				d.xpRoll = (1 + f / 2) + "-" + (3 + f / 2);
				floors[f] = d;
			}
			pots.floor1 = floors[0];
			pots.floor2 = floors[1];
			pots.floor3 = floors[2];
			pots.floor4 = floors[3];
			pots.floor5 = floors[4];
			return pots;
		}

		// the window over the nearest corpse: its name, nickname and decay, Consume (Q) and Scavenge (E)
		static void DeathWindow(Transform hud, LootManager loot)
		{
			GameObject window = Make("DeathWindow", hud, false);
			window.transform.localPosition = new Vector3(0f, -200f, 0f);
			Set(loot, "deathWindow", window);
			Set(loot, "unitName", Label("CorpseName", window.transform, "", 0f, 60f));
			Set(loot, "nickName", Label("CorpseNickName", window.transform, "", 0f, 30f));
			Set(loot, "decayTimer", Label("CorpseDecay", window.transform, "", 0f, 0f));
			var consume = Button<LootButton>("Consume", window.transform, 0, "Consume", -150f, -50f);
			var scavenge = Button<LootButton>("Scavenge", window.transform, 1, "Scavenge", 150f, -50f);
			var pc = new List<GameObject>();
			var x360 = new List<GameObject>();
			var ps = new List<GameObject>();
			foreach (LootButton button in new[] { consume, scavenge })
			{
				Set(button, "flash", Fade(Make("Flash", button.transform), 1f, 0f));
				Set(button, "labelHighlight", new List<UILabel> { button.buttonLabel });
				Set(button, "enableColor", Color.white);
				Set(button, "disableColor", new Color(0.5f, 0.5f, 0.5f, 1f));
				bool eat = button == consume;
				pc.Add(Label("Key", button.transform, eat ? "Q" : "E", 0f, -40f).gameObject);
				x360.Add(Label("PadKey", button.transform, eat ? "A" : "X", 0f, -40f).gameObject);
				ps.Add(Label("PSKey", button.transform, eat ? "Cross" : "Square", 0f, -40f).gameObject);
			}
			Set(loot, "pcUI", pc);
			Set(loot, "x360UI", x360);
			Set(loot, "psUI", ps);
		}

		// the xp bar on the HUD and in the inventory, the xp and the level reached
		static void XpBar(Transform hud, PlayerProgression progress)
		{
			UISlider bar = Bar("XPBar", hud, 0f, -500f);
			progress.gloryExpBar = bar;
			Set(progress, "expLabel", Label("XP", bar.transform, "0/10", 0f, 25f));
			progress.currentLevelLabel = Label("Level", bar.transform, "0", -180f, 0f);
			progress.currentLevelRuneLabel = Label("RuneLevel", hud, "0", 700f, 450f);
			progress.inventoryXpBar = Bar("InventoryXPBar", Make("InventoryXP", hud, false).transform, 0f, 0f);
		}

		// the new skin's pop-up, and the boss or champion unlocked with the enemies each champion asks to be killed
		static void Unlocks(Transform ui, UIManager manager, EnemyManager enemies)
		{
			GameObject skin = Make("SkinUnlock", ui);
			SkinUnlock skinUnlock = skin.AddComponent<SkinUnlock>();
			GameObject skinPopUp = Make("SkinUnlockPopUp", skin.transform, false);
			Set(skinUnlock, "popUp", skinPopUp);
			Set(skinUnlock, "skinName", Label("SkinName", skinPopUp.transform, "", 0f, 0f));
			Set(skinUnlock, "fade", Fade(skinPopUp, 0f, 1f));
			Set(manager, "skinUnlocked", skinUnlock);

			// the pop-up closes itself on a key after a while: it looks for the key only while it is up
			GameObject popUp = Make("BossUnlockPopUp", ui, false);
			BossUnlock bossUnlock = popUp.AddComponent<BossUnlock>();
			Set(bossUnlock, "popUp", popUp);
			Set(bossUnlock, "header", Label("UnlockHeader", popUp.transform, "", 0f, 100f));
			Set(bossUnlock, "label", Label("UnlockName", popUp.transform, "", 0f, -100f));
			Set(bossUnlock, "texture", Widget<UITexture>("UnlockPicture", popUp.transform, 0f, 0f, 256, 256));
			Set(bossUnlock, "tAlpha", Fade(popUp, 0f, 1f));
			Set(enemies, "bossUnlock", bossUnlock);

			// a champion unlocks when that many of his own kind are killed, counted in the profile under his key
			var unlockers = new List<ChampUnlocker>();
			foreach (var (champ, kind, kills) in champKinds)
			{
				ChampUnlocker unlocker = Make(champ + "Unlocker", enemies.transform).AddComponent<ChampUnlocker>();
				Set(unlocker, "champName", champ);
				Set(unlocker, "unlockRequirement", new List<EnemyEnums.EnemyEnum> { kind });
				Set(unlocker, "killCount", kills);
				Set(unlocker, "saveName", Enum.Parse(typeof(GameSave.DataType), champ + "Kills"));
				Set(unlocker, "champUnlock", bossUnlock);
				unlockers.Add(unlocker);
			}
			Set(enemies, "champUnlockers", unlockers);
		}

		// each champion, his own kind of creature and its kills that unlock him (the tornado, the elephant infantry's
		// second champion, after the first)
		static readonly (EnemyEnums.Champ, EnemyEnums.EnemyEnum, int)[] champKinds =
		{
			(EnemyEnums.Champ.DevaGabbarChamp, EnemyEnums.EnemyEnum.DevaInfantry, 5),
			(EnemyEnums.Champ.DevaArcherChamp, EnemyEnums.EnemyEnum.DevaArcher, 5),
			(EnemyEnums.Champ.DevaJavelinChamp, EnemyEnums.EnemyEnum.DevaJavelin, 5),
			(EnemyEnums.Champ.ElephantInfantryChamp, EnemyEnums.EnemyEnum.ElephantInfantry, 5),
			(EnemyEnums.Champ.ElephantRangedChamp, EnemyEnums.EnemyEnum.ElephantRangedFrost, 5),
			(EnemyEnums.Champ.ElephantTornadoInfantry, EnemyEnums.EnemyEnum.ElephantInfantry, 10),
			(EnemyEnums.Champ.MonkeyClawChamp, EnemyEnums.EnemyEnum.MonkeyClaw, 5),
			(EnemyEnums.Champ.NagaInfantryChamp, EnemyEnums.EnemyEnum.NagaInfantry, 5),
			(EnemyEnums.Champ.NagaGlaiverChamp, EnemyEnums.EnemyEnum.NagaGlaiver, 5),
		};
	}
}
