// Scene "Asura", the rune web (the Shastra screen that a level-up opens): StatsScreen with its screen, the rune
// pattern and its nodes (RuneTween), the rune pop-up, the astra points; RuneManager's drop list; the class rune
// scripts beside RuneStatManager; the hero's rune auras. A button on the screen ("CloseRuneWeb") calls
// StatsScreen.OpenRuneWeb again, which zooms the open web out, as the rune key (Tab) does.
//
// The pattern is a star of four arms, one per class (Warrior up, Ranger right, Mage down, Paladin left), four
// nodes an arm: the start (Common slot, the four that RuneAnim opens), two branches (Common and Rare) and the tip
// (Rare); each of them has an upgrade node beside it that takes its rune's upgrade ("<rune>Upgrade") and opens
// two levels after it. Indices 0-15 are the arms' nodes (class by class: 0 Warrior, 4 Ranger, 8 Mage, 12 Paladin
// start, as RuneRNG expects them), 16-31 their upgrades. An upgrade comes before its parent in parentPool1: the
// tree gives every node a rune in that order (an upgrade node draws a rune of its class first, from a Rare slot),
// and the parent then sets its upgrade node's rune; on a continued run each node's saved rune comes back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static readonly RuneEnums.ClassType[] runeClasses =
		{
			RuneEnums.ClassType.Warrior, RuneEnums.ClassType.Ranger, RuneEnums.ClassType.Mage, RuneEnums.ClassType.Paladin,
		};

		// an arm's nodes: along the arm, across it, the slot, the level it opens at
		static readonly float[,] armNodes = { { 150f, 0f }, { 300f, -130f }, { 300f, 130f }, { 450f, 0f } };
		static readonly float[,] armUpgrades = { { 170f, -120f }, { 330f, -260f }, { 330f, 260f }, { 560f, 0f } };
		static readonly RuneEnums.SlotRarity[] armSlots = { RuneEnums.SlotRarity.Common, RuneEnums.SlotRarity.Common, RuneEnums.SlotRarity.Rare, RuneEnums.SlotRarity.Rare };
		static readonly int[] armLevels = { 1, 3, 3, 5 };

		static void Runes(Transform ui, Dictionary<Type, Component> made)
		{
			XmlElement data = RuneData();
			var stats = (StatsScreen)made[typeof(StatsScreen)];
			// the screen lives in the UI, so it wakes after the managers whose state its nodes read
			stats.transform.parent = ui;
			Transform root = stats.transform;

			Set(stats, "warriorColor", new Color(0.9f, 0.25f, 0.2f, 1f));
			Set(stats, "rangerColor", new Color(0.3f, 0.85f, 0.3f, 1f));
			Set(stats, "mageColor", new Color(0.35f, 0.5f, 1f, 1f));
			Set(stats, "paladinColor", new Color(1f, 0.8f, 0.25f, 1f));
			Set(stats, "rogueColor", new Color(0.65f, 0.3f, 0.85f, 1f));
			Set(stats, "defaultColor", Color.white);

			// the HUD's note that astra points wait to be spent
			GameObject pointsPopUp = Make("AstraPointsPopUp", root, false);
			pointsPopUp.transform.localPosition = new Vector3(700f, 400f, 0f);
			Set(stats, "statPointsPopUp", pointsPopUp);
			Set(stats, "statPoints", Label("AstraPoints", pointsPopUp.transform, "0"));

			GameObject screen = Make("RuneScreen", root, false);
			Set(stats, "showRunes", screen);
			Set(stats, "astraScreenFog", Fade(Widget<UIWidget>("AstraFog", screen.transform, 0f, 0f, 1920, 1080).gameObject, 0f, 1f));
			TweenAlpha astra = Fade(Widget<UIWidget>("AstraScreen", screen.transform, 0f, 0f, 1920, 1080).gameObject, 1f, 0f);
			astra.duration = 0.4f;
			Set(stats, "astraScreen", astra);
			UISprite stars = Widget<UISprite>("StarBackground", screen.transform, 0f, 0f, 1920, 1080);
			Set(stats, "starBG1", stars.gameObject);
			Set(stats, "zoomOut", new List<TweenScale> { Zoom(stars.gameObject, 1.2f, 0.4f) });
			GameObject web = Make("RuneWeb", screen.transform);
			Set(stats, "runeScreen", Zoom(web, 0.5f, 0.4f));
			GameObject pan = Make("PanNode", web.transform);
			Set(stats, "panNode", pan);
			Set(stats, "statPoints2", Label("AstraPointsLeft", screen.transform, "0", 0f, 480f));
			UILabel close = Label("CloseRuneWeb", screen.transform, "Continue", 0f, -480f);
			close.gameObject.AddComponent<BoxCollider>();
			close.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(stats, "OpenRuneWeb"));
			Set(stats, "pc", Make("PCPrompts", screen.transform, false));
			Set(stats, "x360", Make("X360Prompts", screen.transform, false));
			Set(stats, "ps3", Make("PS3Prompts", screen.transform, false));

			RuneScreenPopUp popUp = RunePopUp(screen.transform, data);
			Set(stats, "popUp", popUp);

			GameObject pattern = Make("Pattern1", pan.transform);
			Set(stats, "pattern1", pattern);
			var pool = new List<RuneTween>();
			var starts = new RuneTween[runeClasses.Length];
			var positions = new Dictionary<RuneTween, Vector3>();
			for (int c = 0; c < runeClasses.Length; c++)
			{
				float angle = Mathf.PI / 2f - c * Mathf.PI / 2f;
				var along = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);
				var across = new Vector3(along.y, -along.x, 0f);
				var arm = new RuneTween[4];
				for (int k = 0; k < 4; k++)
				{
					string name = runeClasses[c] + "Rune" + (k + 1);
					Vector3 pos = along * armNodes[k, 0] + across * armNodes[k, 1];
					Vector3 upPos = along * armUpgrades[k, 0] + across * armUpgrades[k, 1];
					arm[k] = RuneNode(name, pattern.transform, pos, c * 4 + k, runeClasses[c], armSlots[k], armLevels[k], (RuneEnums.Variant)k, popUp);
					RuneTween up = RuneNode(name + "Upgrade", pattern.transform, upPos, 16 + c * 4 + k, runeClasses[c], RuneEnums.SlotRarity.Rare, armLevels[k] + 2, (RuneEnums.Variant)k, popUp);
					Set(arm[k], "upgradeRune", up);
					Set(up, "parentRune", arm[k]);
					Line(up, upPos, pos);
					pool.Add(up);
					pool.Add(arm[k]);
					positions[arm[k]] = pos;
					positions[up] = upPos;
				}
				Line(arm[0], positions[arm[0]], Vector3.zero);
				Line(arm[1], positions[arm[1]], positions[arm[0]]);
				Line(arm[2], positions[arm[2]], positions[arm[0]]);
				Line(arm[3], positions[arm[3]], positions[arm[1]]);
				Set(arm[0], "pathSlots", new List<RuneTween> { arm[1], arm[2] });
				Set(arm[1], "pathSlots", new List<RuneTween> { arm[3] });
				Set(arm[2], "pathSlots", new List<RuneTween> { arm[3] });
				starts[c] = arm[0];
			}
			// the Mage's start takes Vidyut in the tutorial
			Set(starts[2], "isTutorialRune", true);
			foreach (RuneTween rt in pool)
				Neighbours(rt, positions);
			Set(stats, "parentPool1", pool);
			var opening = new RuneAnim { warriorRune = starts[0], rangerRune = starts[1], mageRune = starts[2], paladinRun = starts[3] };
			Set(stats, "patten1Start", opening);
			Set(stats, "runeAnims", new List<RuneAnim> { opening });

			// the runes that rune slots draw from: the classes' runes, upgrades aside (an upgrade node takes its own)
			var drops = new List<RuneManager.RuneType>();
			foreach (XmlNode node in data.ChildNodes)
			{
				if (node.Attributes == null || node.Attributes["id"] == null) continue;
				string rarity = node.Attributes["rarity"].Value;
				if (rarity == RuneEnums.SlotRarity.Common.ToString() || rarity == RuneEnums.SlotRarity.Rare.ToString())
					drops.Add((RuneManager.RuneType)Enum.Parse(typeof(RuneManager.RuneType), node.Attributes["id"].Value));
			}
			Set(made[typeof(RuneManager)], "fullDropList", drops);

			// what a picked rune does to the hero, class by class
			GameObject statObject = made[typeof(RuneStatManager)].gameObject;
			Set(made[typeof(RuneStatManager)], "mageRune", statObject.AddComponent<MageRunes>());
			Set(made[typeof(RuneStatManager)], "rangerRune", statObject.AddComponent<RangerRunes>());
			Set(made[typeof(RuneStatManager)], "warriorRune", statObject.AddComponent<WarriorRunes>());
			Set(made[typeof(RuneStatManager)], "paladinRunes", statObject.AddComponent<PaladinRunes>());

			// the hero's auras, one for each passive rune, cycled by PlayerAuras
			GameObject hero = made[typeof(AsuraStats)].gameObject;
			PlayerAuras auras = Make("Auras", hero.transform).AddComponent<PlayerAuras>();
			var buffs = new List<GameObject>();
			foreach (XmlNode node in data.ChildNodes)
				if (node.Attributes != null && node.Attributes["statType"] != null && node.Attributes["statType"].Value == RuneEnums.StatType.passive.ToString()
					&& node.Attributes["rarity"].Value != RuneEnums.SlotRarity.None.ToString())
					buffs.Add(Make(node.Attributes["id"].Value, auras.transform, false));
			Set(auras, "buffList", buffs);
			Set(auras, "currentBuffs", new List<GameObject>());
			Set(stats, "playerAura", auras);
			Set(hero.GetComponent<PlayerSpell>(), "playerAura", auras);
		}

		// the rune data the scene's lists are drawn from
		static XmlElement RuneData()
		{
			var doc = new XmlDocument();
			doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Runes.xml"));
			return doc.DocumentElement;
		}

		static TweenScale Zoom(GameObject go, float from, float duration)
		{
			TweenScale zoom = go.AddComponent<TweenScale>();
			zoom.from = new Vector3(from, from, from);
			zoom.to = Vector3.one;
			zoom.duration = duration;
			zoom.enabled = false;
			return zoom;
		}

		// the rune's card: one for each rune, named by it, the one of the rune under the cursor shown beside it
		static RuneScreenPopUp RunePopUp(Transform screen, XmlElement data)
		{
			GameObject go = Make("RunePopUp", screen, false);
			RuneScreenPopUp popUp = go.AddComponent<RuneScreenPopUp>();
			Set(popUp, "runeScreenParent", screen);
			var cards = new List<GameObject>();
			foreach (XmlNode node in data.ChildNodes)
			{
				if (node.Attributes == null || node.Attributes["id"] == null) continue;
				UILabel card = Label(node.Attributes["id"].Value, go.transform, node.Attributes["name"].Value, 0f, 60f);
				card.gameObject.SetActive(false);
				cards.Add(card.gameObject);
			}
			Set(popUp, "runes", cards);
			UILabel unlock = Label("UnlockLabel", go.transform, "", 0f, -60f);
			unlock.gameObject.SetActive(false);
			Set(popUp, "unlockLabel", new List<UILabel> { unlock });
			return popUp;
		}

		// a node of the web: its star (the sprite that shows the rune and takes the mouse), the selection square,
		// the slot ring that pulses while the rune can be taken, its particles, the spell or passive frame
		static RuneTween RuneNode(string name, Transform pattern, Vector3 pos, int index, RuneEnums.ClassType cType, RuneEnums.SlotRarity slot,
			int level, RuneEnums.Variant variant, RuneScreenPopUp popUp)
		{
			UISprite star = Widget<UISprite>(name, pattern, pos.x, pos.y, 80, 80);
			star.spriteName = "StarTex";
			star.gameObject.AddComponent<BoxCollider>();
			RuneTween rt = star.gameObject.AddComponent<RuneTween>();
			Set(rt, "runeIndex", index);
			Set(rt, "variant", variant);
			Set(rt, "slotR", slot);
			Set(rt, "requiredLevel", level);
			Set(rt, "cType", cType);
			Set(rt, "notAvailable", new RuneState { colored = false, animate = false, lineSelected = false });
			Set(rt, "available", new RuneState { colored = true, animate = true, lineSelected = false });
			Set(rt, "picked", new RuneState { colored = true, animate = false, lineSelected = true });
			Set(rt, "sprite", star);
			Set(rt, "popUp", popUp);
			GameObject popUpPos = Make("PopUpPos", star.transform);
			popUpPos.transform.localPosition = new Vector3(0f, 120f, 0f);
			Set(rt, "popUpPos", popUpPos.transform);
			Set(rt, "runeSelector", Widget<UISprite>("Selector", star.transform, 0f, 0f, 100, 100).gameObject);
			Set(rt, "selectionParticle", Make("SelectionParticle", star.transform).AddComponent<ParticleSystem>());
			GameObject glow = Make("Glow", star.transform);
			glow.AddComponent<ParticleSystem>();
			Set(rt, "particles", new List<GameObject> { glow });
			Set(rt, "runeColors", new List<RuneColor> { glow.AddComponent<RuneColor>() });
			UISprite ring = Widget<UISprite>("Ring", star.transform, 0f, 0f, 90, 90);
			Set(rt, "sprites", new List<UISprite> { ring });
			TweenScale pulse = ring.gameObject.AddComponent<TweenScale>();
			pulse.from = Vector3.one;
			pulse.to = new Vector3(1.15f, 1.15f, 1f);
			pulse.duration = 0.6f;
			pulse.style = UITweener.Style.PingPong;
			pulse.enabled = false;
			Set(rt, "runeScale", new List<TweenScale> { pulse });
			TweenAlpha glowing = ring.gameObject.AddComponent<TweenAlpha>();
			glowing.from = 1f;
			glowing.to = 0.4f;
			glowing.duration = 0.6f;
			glowing.style = UITweener.Style.PingPong;
			glowing.enabled = false;
			Set(rt, "runeAlpha", new List<TweenAlpha> { glowing });
			Set(rt, "spellList", new List<GameObject> { Make("SpellFrame", star.transform, false) });
			Set(rt, "nonspellList", new List<GameObject> { Make("PassiveFrame", star.transform, false) });
			Set(rt, "runePanOffset", pos);
			Set(rt, "star1PanOffset", pos * 0.25f);
			Placeholders.Empty(rt, "forgeParticle", "leftSlot", "rightSlot", "upSlot", "downSlot", "parentRune", "upgradeRune");
			return rt;
		}

		// the line from the node back to the one that leads to it
		static void Line(RuneTween rt, Vector3 from, Vector3 to)
		{
			Vector3 mid = (to - from) * 0.5f;
			UISprite line = Widget<UISprite>("Line", rt.transform, mid.x, mid.y, (int)(to - from).magnitude, 6);
			line.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
			Set(rt, "line", line);
		}

		// the nodes a stick or the arrow keys move to: the nearest in each direction
		static void Neighbours(RuneTween rt, Dictionary<RuneTween, Vector3> positions)
		{
			string[] fields = { "rightSlot", "leftSlot", "upSlot", "downSlot" };
			Vector3[] ways = { Vector3.right, Vector3.left, Vector3.up, Vector3.down };
			for (int i = 0; i < ways.Length; i++)
			{
				RuneTween best = null;
				float bestDistance = float.MaxValue;
				foreach (KeyValuePair<RuneTween, Vector3> other in positions)
				{
					Vector3 diff = other.Value - positions[rt];
					if (other.Key == rt || Vector3.Angle(diff, ways[i]) > 50f || diff.magnitude >= bestDistance) continue;
					best = other.Key;
					bestDistance = diff.magnitude;
				}
				if (best != null) Set(rt, fields[i], best);
			}
		}
	}
}
