// Scene "Asura", the main menu's two codices as the scene file lays them out. Aukaad (AukaadScreen on the main
// menu's Aukaad window): the profile's statistics (labels "Stats..."), the bestiary (an EnemyUI for each enemy, the
// twin monkey bosses on one) and the items (an ItemUI for each weapon and armour), each entry with its picture
// ("Portrait", up once the enemy was killed or the item found), its blank ("Unknown") and its "New" mark; the
// enemy's name pop-up and the item's tab. Shastra (the Shastra window, run by CodexManager): a CodexUI for each
// class rune with its icon and "New" mark, showing the rune screen's pop-up; the runes found ("RunesFound",
// "RuneProgress"). The main menu's Aukaad and Shastra buttons carry the "New" marks that CodexManager sets.
// Entries sit on a grid, 90 apart; a selected entry scrolls its window to its row.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		const int CodexColumns = 10;

		static T Wired<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		static void Codices(MainMenuUI menu, Dictionary<Type, Component> made)
		{
			var buttons = Wired<List<MainMenuButton>>(menu, "buttonList");
			Transform aukaadButton = buttons.Find(b => b.buttonID == 7).transform;
			Transform shastraButton = buttons.Find(b => b.buttonID == 6).transform;
			AukaadWindow(Wired<UIScreen>(menu, "aukaad").transform);

			var codex = (CodexManager)made[typeof(CodexManager)];
			Transform shastra = Wired<UIScreen>(menu, "runeCodex").transform;
			var runePop = Wired<RuneScreenPopUp>(made[typeof(StatsScreen)], "popUp");
			Set(codex, "scrollBar", Make("ShastraScroll", shastra).AddComponent<UIScrollBar>());
			Set(codex, "runeProgress", new List<UISlider> { Bar("RuneProgress", shastra, 0f, 420f) });
			Set(codex, "runeText", Label("RunesFound", shastra, "", 0f, 460f));
			Set(codex, "shastraNew", NewMark(shastraButton));
			Set(codex, "newGo", NewMark(aukaadButton));

			Transform grid = Make("Runes", shastra).transform;
			var runes = new List<Enum>();
			foreach (Type kind in new[] { typeof(HackManager.WarriorType), typeof(HackManager.RangeType), typeof(HackManager.MageType), typeof(HackManager.PaladinType) })
				foreach (Enum rune in Enum.GetValues(kind))
					if (rune.ToString() != "None") runes.Add(rune);
			int rows = (runes.Count + CodexColumns - 1) / CodexColumns;
			for (int i = 0; i < runes.Count; i++)
			{
				CodexUI entry = CodexEntry<CodexUI>(runes[i].ToString(), grid, i, rows);
				Set(entry, runes[i] is HackManager.WarriorType ? "warrior" : runes[i] is HackManager.RangeType ? "ranger" : runes[i] is HackManager.MageType ? "mage" : "paladin", runes[i]);
				Set(entry, "sprite", Widget<UISprite>("Icon", entry.transform, 0f, 0f, 70, 70));
				Set(entry, "BGsprite", entry.GetComponent<UISprite>());
				Set(entry, "popPos", Make("PopPos", entry.transform).transform);
				Set(entry, "runePop", runePop);
			}
		}

		// the Aukaad window: the statistics on the left, the bestiary then the items on the right
		static void AukaadWindow(Transform window)
		{
			AukaadScreen screen = window.gameObject.AddComponent<AukaadScreen>();
			Set(screen, "scroll", Make("AukaadScroll", window).AddComponent<UIScrollBar>());
			string[] fields = { "nameLabel", "progressionLabel", "deathCountLabel", "enemiesKilledLabel", "completedLabel", "bossesKilledLabel",
				"champsKilledLabel", "itemsLabel", "weaponsLabel", "armorsLabel", "devaLabel", "vanaraLabel", "hathiraLabel", "nagaLabel" };
			string[] names = { "Name", "Progression", "Deaths", "Kills", "Completions", "Bosses", "Champions", "Items", "Weapons", "Armours",
				"Deva", "Vanara", "Hathira", "Naga" };
			for (int i = 0; i < fields.Length; i++)
				Set(screen, fields[i], Label("Stats" + names[i], window, "", -700f, 400f - 50f * i));

			GameObject popGo = Make("EnemyPopUp", window);
			EnemyPopUp popUp = popGo.AddComponent<EnemyPopUp>();
			Set(popUp, "nameLabel", Label("EnemyName", popGo.transform, ""));
			Set(popUp, "popUp", Closed(popGo));

			// the item's tab, its own (the armoury's is closed by the loot's update whenever no item lies near)
			ItemTab itemTab = Tab("AukaadItemTab", window);

			var enemies = new List<EnemyEnums.EnemyEnum>();
			foreach (EnemyEnums.EnemyEnum e in Enum.GetValues(typeof(EnemyEnums.EnemyEnum)))
				if (e != EnemyEnums.EnemyEnum.None && e != EnemyEnums.EnemyEnum.MonkeyMeleeBoss && e != EnemyEnums.EnemyEnum.MonkeyMeleeBossGreen)
					enemies.Add(e);
			var items = new List<Enum>();
			foreach (Type kind in new[] { typeof(ArmoryEnums.WeaponType), typeof(ArmoryEnums.Armors) })
				foreach (Enum item in Enum.GetValues(kind))
					if (item.ToString() != "None") items.Add(item);
			int enemyRows = (enemies.Count + CodexColumns - 1) / CodexColumns;
			int rows = enemyRows + (items.Count + CodexColumns - 1) / CodexColumns;

			Transform bestiary = Make("Bestiary", window).transform;
			for (int i = 0; i < enemies.Count; i++)
			{
				EnemyUI entry = CodexEntry<EnemyUI>(enemies[i].ToString(), bestiary, i, rows);
				Set(entry, "aukaadScreen", screen);
				Set(entry, "popUp", popUp);
				Set(entry, "enemy_name1", enemies[i]);
				// the twin bosses, Yodimba (red) and Kodimba (green), share an entry
				if (enemies[i] == EnemyEnums.EnemyEnum.MonkeyMeleeBossRed)
					Set(entry, "enemy_name2", EnemyEnums.EnemyEnum.MonkeyMeleeBossGreen);
			}
			Transform found = Make("ItemsFound", window).transform;
			found.localPosition = new Vector3(0f, -90f * enemyRows, 0f);
			for (int i = 0; i < items.Count; i++)
			{
				ItemUI entry = CodexEntry<ItemUI>(items[i].ToString(), found, enemies.Count + i, rows, enemyRows);
				Set(entry, "aukaadScreen", screen);
				Set(entry, "itemTab", itemTab);
				Set(entry, items[i] is ArmoryEnums.WeaponType ? "weapon" : "armor", items[i]);
			}
		}

		// an entry of a codex: its frame (it takes the mouse), the selection mark, the picture of what was found, the
		// blank shown until then and the "New" mark; the first entry takes the focus; selected, it scrolls the window
		// to its row
		static T CodexEntry<T>(string name, Transform grid, int id, int rows, int firstRow = 0) where T : OgreButton
		{
			UISprite frame = Widget<UISprite>(name, grid, 0f, 0f, 80, 80);
			int n = grid.childCount - 1;
			frame.transform.localPosition = new Vector3(-200f + 90f * (n % CodexColumns), 400f - 90f * (n / CodexColumns), 0f);
			frame.gameObject.AddComponent<BoxCollider>();
			T entry = frame.gameObject.AddComponent<T>();
			entry.buttonID = id;
			entry.defaultFocus = id == 0;
			entry.buttonSelection = Make("Selection", frame.transform, false);
			Placeholders.Empty(entry, "transferControl");
			Set(entry, "destPos", rows > 1 ? (float)(firstRow + n / CodexColumns) / (rows - 1) : 0f);
			if (entry is AukaadUI)
			{
				GameObject portrait = Widget<UISprite>("Portrait", frame.transform, 0f, 0f, 70, 70).gameObject;
				portrait.SetActive(false);
				Set(entry, "statTex", portrait);
				Set(entry, "noneTex", Widget<UISprite>("Unknown", frame.transform, 0f, 0f, 70, 70).gameObject);
			}
			Set(entry, "newObject", NewMark(frame.transform));
			return entry;
		}

		// the "New" mark on an entry or a button: down until the game puts it up
		static GameObject NewMark(Transform parent)
		{
			GameObject mark = Label("New", parent, "New", 30f, 30f).gameObject;
			mark.SetActive(false);
			return mark;
		}
	}
}
