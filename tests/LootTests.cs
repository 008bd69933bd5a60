using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// played through the host on NoobLike runs saved at floor 1's start from known seeds
	[Collection("Game")]
	public class LootTests
	{
		/// <summary>
		/// Continue from the play menu: 10 s of loading, then 3 s after "press to start".
		/// </summary>
		const string Continue = "click Continue\nwait 10\nclick PressToStart\nwait 3\n";

		static HostRun Play(string seed, float xp, string script)
		{
			// An xp above 0 makes a save of its own. At 0, the seed's kept save is copied.
			return HostRun.Play(HostRun.ToTheMenu + "click Play\nwait 0.5\n" + Continue + script,
				Game.SavedRun(seed, xp > 0f ? () => PlayerProgression.progress.currentXP = xp : (Action)null));
		}

		// a step aside, up the corridor into the first room of the run saved from seed 4 (and 7: its first room is
		// empty, and the room west of it holds an item chest), and its three infantry struck down (the hero swings all around)
		static readonly string FirstRoomFight = "hold A 0.3\nhold W 8\nwait 4\n" + HostRun.Swings(3) + "wait 2\n";

		// the window over the corpse at hand names it; Q consumes it (its orbs fly in: xp), E scavenges the
		// next one (a step away): its loot falls with its names over it, and walking over it picks it up; a pot struck
		// breaks and lets its xp out
		[Fact]
		public void ACorpseIsConsumedForXpAnotherScavengedAndItsLootPickedUp()
		{
			// "show Label" is not "show StaticLabel", so After finds each command's own text.
			HostRun run = Play("4", 0f, FirstRoomFight + "show CorpseName\npress Q\nwait 3\nshow XP\nhold D 0.3\nwait 0.5\npress E\nwait 3\n"
				+ "show StaticLabel\nhold D 0.2\nhold W 0.2\nwait 1\nshow Label\nhold S 1.4\nhold A 4.2\nwait 0.5\nmouse 960 800\npress Space\nwait 2\n"
				+ "show Floor1Pot\nshow PotBreak\nshow XP\n");

			Assert.Contains("DeathWindow/CorpseName (0.0, -140.0, 0.0) text \"Deva Infantry\"", run.After("show CorpseName"));
			// The consumed corpse's orbs bring 2 of the 10 xp needed.
			Assert.Contains("XPBar/XP (0.0, -475.0, 0.0) text \"2/10\"", run.After("show XP"));
			// the gold's name over it, gone once it is picked up (the floor has other gold, out of sight)
			int gold = Regex.Matches(run.After("show StaticLabel"), "text \"Gold Coins?\"").Count;
			string picked = run.After("show Label");
			Assert.Contains("text \"Gold!\"", picked);
			Assert.Equal(gold - 1, Regex.Matches(picked, "text \"Gold Coins?\"").Count);
			// the room's pot, struck, breaks and lets out its xp
			Assert.DoesNotContain("Floor1Medium/Pot0/", run.After("show Floor1Pot"));
			// The break effect stands at the pot's spot.
			Assert.Contains("ParticlePooler/PotBreak (-25.0, 0.0, 45.0)", run.After("show PotBreak"));
			// The last "show XP" is read. More than the corpse's 2 means the pot's xp was taken.
			int xp = int.Parse(Regex.Match(run.Output.Substring(run.Output.LastIndexOf("> show XP")), "XPBar/XP .* text \"(\\d+)/10\"").Groups[1].Value);
			Assert.True(xp > 2, "the pot's xp was taken: " + xp);
		}

		// seed 7's item room, west of the empty first room: its chest's mark comes up on the minimap as the
		// room is entered (revealed); the mouse over the chest brings the pop-up up; opened (the pad's A), it drops an
		// item, as the room's kind says, and gold; A again equips the item (shoulder armour): its health is the hero's.
		// The loot room north of it holds an item (at its door) whose mark comes up on the minimap as that room is entered
		[Fact]
		public void AnItemRoomsChestOpensDropsAnItemThatIsTakenUp()
		{
			// "ChestMiniMa" and "MiniMapMar" are cut short so that each echo differs from the
			// others, since After finds only the first run of a command.
			HostRun run = Play("7", 0f, "hold A 0.3\nhold W 11.9\nshow ChestMiniMap\nhold A 16.3\nshow ChestMiniMa\nshow MiniMapMark\n"
				+ "mouse 960 520\nwait 0.1\nshow Normal\npad Xbox 360 Controller\nwait 1.1\npress JoystickButton0\nwait 3\n"
				+ "show StaticLabel\npress JoystickButton0\nwait 1\nshow Label\nshow HP\nhold W 9\nhold D 0.4\nhold W 5\nshow MiniMapMar\n");

			// Before the item room is entered, the chest's mark is not up yet.
			Assert.DoesNotContain("ChestMiniMap", run.After("show ChestMiniMap"));
			Assert.Contains("Floor1Item/ChestSpawn/NormalChest(Clone)/Reward_Chest2/ChestMiniMap (-100.0, 0.0, 70.0)", run.After("show ChestMiniMa"));
			Assert.DoesNotContain("MiniMapMark (-100.0, 0.5, 140.0)", run.After("show MiniMapMark"));
			// The loot room's mark is missing before that room is entered and present after.
			Assert.Contains("/MiniMapMark (-100.0, 0.5, 140.0)", run.After("show MiniMapMar"));
			Assert.DoesNotContain("Exception", run.Output);
			Assert.Contains("UI Root/ChestPopUp/Normal (0.0, -300.0, 0.0) text \"Open the chest\"", run.After("show Normal"));
			string drops = run.After("show StaticLabel");
			Assert.Contains("text \"Iron Shoulders\"", drops);
			Assert.Contains("text \"Gold Coins\"", drops);
			string taken = run.After("show Label");
			Assert.DoesNotContain("Iron Shoulders", taken);
			Assert.Contains("text \"Equipped!\"", taken);
			// The shoulders raise the hero's maximum from 10 to 11. The health is 10 of 11.
			Assert.Contains("Health/HP (-700.0, 420.0, 0.0) text \"10/11\"", run.After("show HP"));
		}

		// the corpse's xp brings the level up: the rune web opens with an astra point; a Paladin's rune taken
		// raises the hero's health; a continued run keeps it, and the loot left on the floor
		[Fact]
		public void ALevelUpOpensTheRuneWebAndThePickedRuneRaisesAStatThatTheSaveKeeps()
		{
			// With 9 of 10 xp saved, the corpse's xp brings a level up.
			HostRun run = Play("4", 9f, FirstRoomFight + "show HP\npress Q\nwait 4\nshow AstraPoints\nclick PaladinRune1\nwait 2\n"
				+ "click CloseRuneWeb\nwait 2\nshow XP\nshow Level\nshow HP\npress E\nwait 3\n"
				+ "press Escape\nwait 0.5\nclick PauseSaveQuit\nwait 0.5\nclick SaveQuitPromptYes\nwait 2\n" + Continue + "show HP\nshow StaticLabel\n");

			Assert.Contains("RuneScreen/AstraPointsLeft (0.0, 480.0, 0.0) text \"1\"", run.After("show AstraPoints"));
			Assert.Matches("Analytics: RunePicked \\w+", run.Output);
			// After the level up, the xp starts over at 0 of 24.
			Assert.Contains("XPBar/XP (0.0, -475.0, 0.0) text \"0/24\"", run.After("show XP"));
			Assert.Contains("XPBar/Level (-180.0, -500.0, 0.0) text \"1\"", run.After("show Level"));
			// the health before the rune, after it, and on the continued run: the rune raised it, the save kept it
			var hp = Regex.Matches(run.Output, "Health/HP \\(-700.0, 420.0, 0.0\\) text \"(\\d+)/(\\d+)\"")
				.Select(m => new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) }).ToList();
			// The three HP shows: before the rune, after it, and on the continued run.
			Assert.Equal(3, hp.Count);
			Assert.Equal(10, hp[0][1]);
			Assert.True(hp[1][1] > 10);
			// The current health rose by exactly as much as the maximum did.
			Assert.Equal(hp[1][1] - 10, hp[1][0] - hp[0][0]);
			Assert.Equal(hp[1][1], hp[2][1]);
			// the loot of the corpse scavenged before the save lies where it fell
			Assert.Contains("text \"Gold Coin\"", run.After("show StaticLabel"));
		}

		// five level-ups (the cheat panel's button) and the Paladin's four runes picked in the rune web: the
		// fourth unlocks the Paladin's skin, its pop-up names it and the profile keeps it
		[Fact]
		public void EveryRuneOfAClassPickedUnlocksItsSkin()
		{
			string save = Game.SavedRun();
			// Five clicks of Level Up give five astra points.
			HostRun run = HostRun.Play(HostRun.ToTheMenu + "click Off\nwait 0.1\nclick Play\nwait 0.5\n" + Continue
				+ string.Concat(Enumerable.Repeat("click Level Up\nwait 0.1\n", 5)) + "wait 3\nshow AstraPoints\n"
				+ "click PaladinRune1\nwait 2\nclick PaladinRune2\nwait 2\nclick PaladinRune3\nwait 2\nshow Skin\nclick PaladinRune4\nwait 2\nshow Skin\n", save);

			Assert.Contains("RuneScreen/AstraPointsLeft (0.0, 480.0, 0.0) text \"5\"", run.After("show AstraPoints"));
			// After three of the four runes, no pop-up has shown yet.
			Assert.DoesNotContain("SkinUnlockPopUp", run.After("show Skin"));
			string unlocked = run.Output.Substring(run.Output.IndexOf("> click PaladinRune4"));
			Assert.Contains("SkinUnlockPopUp/SkinName (0.0, 0.0, 0.0) text \"Paladin\"", unlocked);
			// The unlock is written into the profile's file.
			Assert.Contains("UnlockedSkins\tWarrior:Paladin", System.IO.File.ReadAllText(System.IO.Path.Combine(save, "Profile1.sav")));
		}

		// the Gabbar's count of Deva infantry one kill short: the first room's three struck down, his pop-up shows
		// once the room is cleared; a key closes it and the run restarted (the pause menu's Restart) has his room
		[Fact]
		public void KillsOfAChampionsKindUnlockHimAndALaterFloorHasHisRoom()
		{
			// The kill count is saved as 4 before the run starts.
			string save = Game.SavedRun("4", () => GameSave.SaveData(GameSave.DataType.DevaGabbarChampKills, "4"));
			HostRun run = HostRun.Play(HostRun.ToTheMenu + "click Play\nwait 0.5\n" + Continue + FirstRoomFight
				+ "show Unlock\nwait 3\npress Return\nwait 1\npress Escape\nwait 0.5\nclick PauseRestart\nwait 12\n"
				+ "click PressToStart\nwait 2\nshow Champion\n", save);

			string unlocked = run.After("show Unlock");
			Assert.Contains("BossUnlockPopUp/UnlockHeader (0.0, 100.0, 0.0) text \"New Champion Unlocked!\"", unlocked);
			Assert.Contains("BossUnlockPopUp/UnlockName (0.0, -100.0, 0.0) text \"Gabbar", unlocked);
			Assert.Contains("ChampsUnlocked\tDevaGabbarChamp", System.IO.File.ReadAllText(System.IO.Path.Combine(save, "Profile1.sav")));
			Assert.Contains("/Floor1Champion/ChampionSpawnPoint (", run.After("show Champion"));
		}

		// the Gabbar unlocked on floor 1 is forced for the next floor, but floor 2's only champion (the claw monkey's
		// chief) is locked: a run saved at floor 2's start loads to "press to start", with no champion room
		[Fact]
		public void AChampionForcedOnAFloorThatLacksHimLeavesNoEmptyChampionRoom()
		{
			string save = Game.SavedRun("4");
			string file = System.IO.Path.Combine(save, "Profile1.sav");
			// Multiline lets ^ and $ match the BossKilled line wherever it lies in the file.
			string profile = Regex.Replace(System.IO.File.ReadAllText(file), "^BossKilled\t.*$", "BossKilled\t1", RegexOptions.Multiline);
			// Each profile line is a key, a tab and a value.
			System.IO.File.WriteAllText(file, profile + "ChampsUnlocked\tDevaGabbarChamp\nForceChamp\tDevaGabbarChamp\n");
			HostRun run = HostRun.Play(HostRun.ToTheMenu + "click Play\nwait 0.5\n" + Continue + "show Floor2\n", save);

			Assert.DoesNotContain("Exception", run.Output);
			Assert.Contains("Floor2Boss", run.After("show Floor2"));
			Assert.DoesNotContain("Floor2Champion", run.After("show Floor2"));
		}
	}
}

namespace Tests
{
	// the rules of the loot rolls and of the runes, in the game's own scene
	[Collection("Game")]
	public class LootRuleTests
	{
		static string Kind(string item)
		{
			ArmoryManager a = ArmoryManager.aManager;
			// An item of no listed kind gives its own name, so the assert shows it.
			return a.IsMeleeWeapon(item) ? "Melee" : a.IsRangeWeapon(item) ? "Range" : a.IsMageWeapon(item) ? "Mage"
				: a.IsHandArmor(item) ? "Hand" : a.IsLegArmor(item) ? "Leg" : a.IsShoulderArmor(item) ? "Shoulder" : item;
		}

		static List<ScavengeDrop> Drops()
		{
			// Only active drops are counted.
			return Engine.SceneObjects().Select(go => go.GetComponent<ScavengeDrop>()).Where(d => d != null && d.gameObject.activeInHierarchy).ToList();
		}

		// an item chest's roll skips the kinds of item (melee, ranged, mage weapon, hand, leg, shoulder
		// armour) that already dropped this run; once every kind has dropped, the record clears and the roll starts over
		[Fact]
		public void ChestItemsSkipTheKindsThatAlreadyDroppedThenStartOver()
		{
			Game.NewRun();
			var kinds = new List<string>();
			// Seven rolls: one for each of the six kinds, then one after the record clears.
			for (int i = 0; i < 7; i++)
			{
				List<ScavengeDrop> before = Drops();
				ItemDropManager.idManager.ChestDrop(ChestDrop.ChestType.Normal, Player.player.transform.position, ItemEnums.ChestOpenType.Item);
				// Single asserts that each roll added exactly one drop.
				kinds.Add(Kind(Drops().Except(before).Single().GetScavengeItem().item.ToString()));
			}

			// Sorted, so the first six rolls must be the six kinds once each, in any order.
			Assert.Equal(new[] { "Hand", "Leg", "Mage", "Melee", "Range", "Shoulder" }, kinds.Take(6).OrderBy(k => k));
			Assert.Contains(kinds[6], kinds.Take(6));
		}

		// a chest of that kind set down just ahead of the hero (a demon chest falls to its spot first)
		static ChestDrop ChestAhead(string kind)
		{
			var holder = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(kind));
			// The chest gets a second to fall to its spot before it is moved.
			Game.Frames(1f);
			// The chest is set 1.2 units ahead along the world's forward.
			holder.transform.position = Player.player.transform.position + Vector3.forward * 1.2f;
			Game.Frames(0.1f);
			return holder.transform.Find("Reward_Chest2").GetComponent<ChestDrop>();
		}

		// a demon chest takes a point of health as it opens and won't open on the hero's last point
		[Fact]
		public void ADemonChestCostsAHealthPointAndWontOpenOnTheLast()
		{
			Game.NewRun();
			int lying = Drops().Count;
			ChestDrop chest = ChestAhead("DemonChest");
			Assert.True(chest.CanOpenChest());
			chest.ChestInteract();
			Game.Frames(2.5f);
			// Opening costs a point: from 10 to 9.
			Assert.Equal(9f, Player.player.GetHP());
			// Once opened, the chest's holder is turned off.
			Assert.False(chest.transform.parent.gameObject.activeSelf);
			Assert.True(Drops().Count > lying);

			// Losing 8 more points leaves 1.
			Player.player.HPLoss(null, 8f, Enemy.SpecialAttack.None, Vector3.zero, -1, 1);
			Game.Frames(2f);
			Assert.Equal(1f, Player.player.GetHP());
			chest = ChestAhead("DemonChest");
			Assert.False(chest.CanOpenChest());
			chest.ChestInteract();
			Game.Frames(2.5f);
			Assert.Equal(1f, Player.player.GetHP());
			// The holder is still on, so the chest did not open.
			Assert.True(chest.transform.parent.gameObject.activeSelf);
		}

		// seed 15's guardian room (the second up the corridor): its chest stays locked while the room's
		// guardians live; once they all lie dead (and two seconds more) it opens and drops its loot
		[Fact]
		public void AGuardianChestStaysLockedWhileItsGuardiansLive()
		{
			Game.NewRun("15");
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.GetRoomType() == RoomEnums.RoomType.Guardian);
			ChestDrop chest = Engine.SceneObjects().Select(g => g.GetComponent<ChestDrop>())
				.First(c => c != null && c.GetChestType() == ChestDrop.ChestType.Guardian);
			// The hero enters the room before standing at the chest.
			Player.player.transform.position = room.transform.position + room.transform.forward * 8f + Vector3.up * 0.6f;
			Game.Frames(3f);
			Player.player.transform.position = chest.transform.position + Vector3.back * 1.2f + Vector3.up * 0.6f;
			Game.Frames(1f);
			Assert.NotEmpty(room.FilteredEnemies());
			Assert.True(chest.IsReached());
			Assert.False(chest.CanOpenChest());
			chest.ChestInteract();
			Game.Frames(2.5f);
			Assert.True(chest.transform.parent.gameObject.activeSelf);

			// Up to ten passes, since a pass may leave foes still listed.
			for (int i = 0; i < 10 && room.FilteredEnemies().Count > 0; i++)
			{
				foreach (Enemy e in room.FilteredEnemies())
					e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.None, 999f, true, false, false, Player.Hand.None);
				Game.Frames(0.1f);
			}
			Assert.Empty(room.FilteredEnemies());
			// Two seconds for the chest, with half a second to spare.
			Game.Frames(2.5f);
			int lying = Drops().Count;
			Assert.True(chest.CanOpenChest());
			chest.ChestInteract();
			Game.Frames(2.5f);
			Assert.False(chest.transform.parent.gameObject.activeSelf);
			Assert.True(Drops().Count > lying);
		}

		// a class's rune gives the hero that class's stat (a Paladin's health, a Warrior's damage: two for the
		// Warrior himself) besides its own; its upgrade adds no class stat
		[Fact]
		public void AClassRuneAddsItsClassStatAndItsUpgradeDoesNot()
		{
			Game.NewRun();
			PlayerAttributes stats = Player.player.GetAttribute();
			float melee = stats.MeleeDamage;

			StatsScreen.stats.RuneSelected(RuneManager.RuneType.BlastShield, false, true);
			// The Paladin's rune raises the health from 10 to 11, and the current health with it.
			Assert.Equal(11f, stats.Health);
			Assert.Equal(11f, Player.player.GetHP());
			StatsScreen.stats.RuneSelected(RuneManager.RuneType.BlastShieldUpgrade, false, true);
			Assert.Equal(11f, stats.Health);
			StatsScreen.stats.RuneSelected(RuneManager.RuneType.DmgIncreaseForMissingHP, false, true);
			// Two melee damage for the Warrior himself.
			Assert.Equal(melee + 2f, stats.MeleeDamage);
			Assert.Equal(11f, stats.Health);
		}
	}
}
