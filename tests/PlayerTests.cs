using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayerTests
	{
		// where "show" put the hero
		static Vector3 Hero(string shown)
		{
			// the line that starts with the hero's name, not one that only contains it
			Match m = Regex.Match(shown, "\nAsura \\((-?[\\d.]+), (-?[\\d.]+), (-?[\\d.]+)\\)");
			Assert.True(m.Success, shown);
			// invariant culture, so the point reads as the decimal point whatever the machine's
			// culture
			float[] v = Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}

		// the keys run the hero up the first corridor, the roll key rolls him, a click on the floor sends him
		// to the cursor, and a pad's stick steers him once the pad is taken up
		[Fact]
		public void ThePlayerMovesByKeysClickAndPadAndRolls()
		{
			HostRun run = HostRun.Play(HostRun.NewCampaign + string.Join("\n",
				"wait 1.5", "hold D 0.5", "hold W 2", "show Asura", "hold LeftShift 0.1", "show Asur", "wait 1", "show Asu",
				"mouse 960 900", "hold Mouse0 0.1", "wait 1.5", "show sura", "show OgreCursor",
				"pad Xbox 360 Controller", "wait 1.1", "axis JoyX -1", "wait 1", "axis JoyX 0", "show sur"));

			Vector3 keys = Hero(run.After("show Asura"));
			Assert.True(keys.z > 8f && keys.x > 1f, run.After("show Asura"));
			Assert.Contains("playing Roll", run.After("show Asur"));
			Vector3 rolled = Hero(run.After("show Asu"));
			// the roll carried him more than 2 further up the corridor
			Assert.True(rolled.z > keys.z + 2f);
			Vector3 clicked = Hero(run.After("show sura"));
			Assert.True(clicked.z > rolled.z + 5f);
			Assert.Matches("OgreCursor \\(.*, 0\\.5, ", run.After("show OgreCursor"));
			Vector3 padded = Hero(run.After("show sur"));
			Assert.True(padded.x < clicked.x - 2f, run.After("show sur"));
		}

		// the minimap shows the corridor walked, then the room entered; the map key holds up the big map,
		// the mouse wheel zooms it
		[Fact]
		public void TheMinimapRevealsTheRoomEnteredAndTheBigMapZooms()
		{
			HostRun run = HostRun.Play(HostRun.NewCampaign + string.Join("\n",
				"show MiniMapTile", "wait 1.5", "hold D 0.5", "hold W 10", "show MiniMapT", "down M", "show MiniMapBig", "scroll -5", "scroll -5",
				"scroll -5", "show MiniMapBi", "up M", "show MiniMapB"));

			Assert.DoesNotContain("MiniMapTile (0.0, 0.0, 70.0)", run.After("show MiniMapTile"));
			Assert.Contains("/Floor1CorridorStraight/MiniMapTile (0.0, 0.0, 20.0)", run.After("show MiniMapTile"));
			Assert.Contains("/MiniMapTile (0.0, 0.0, 70.0)", run.After("show MiniMapT"));
			Assert.Contains("MiniMap/MiniMapBig (", run.After("show MiniMapBig"));
			Assert.Contains("size 125.0", run.After("show MiniMapBig"));
			// three scrolls of -5 take the size from 125 to 123.5, 0.5 a scroll
			Assert.Contains("size 123.5", run.After("show MiniMapBi"));
			Assert.DoesNotContain("MiniMapBig", run.After("show MiniMapB"));
		}

		// the attack key swings, and swings the combo's second blow when pressed again as the first ends;
		// the switch key takes up the bow, whose shot flies on and leaves one arrow fewer in the HUD's count
		[Fact]
		public void ThePlayerSwingsTheComboAndShootsTheBow()
		{
			HostRun run = HostRun.Play(HostRun.NewCampaign + string.Join("\n",
				"wait 2", "press Space", "wait 0.1", "show Asura", "wait 0.55", "press Space", "wait 0.1", "show Asur",
				"wait 1", "press R", "wait 0.5", "show Asu", "show ArrowCount", "press Space", "wait 0.5", "show AsuraArrow", "show ArrowCoun", "wait 0.5",
				"show Arrow"));

			Assert.Contains("playing Attack", run.After("show Asura"));
			Assert.DoesNotContain("Attack2", run.After("show Asura"));
			Assert.Contains("playing Attack2", run.After("show Asur"));
			Assert.Contains("playing BowIdle", run.After("show Asu"));
			Assert.Contains("HotKeys/ArrowCount (590.0, -400.0, 0.0) text \"3/3\"", run.After("show ArrowCount"));
			Assert.Contains("HotKeys/ArrowCount (590.0, -400.0, 0.0) text \"2/3\"", run.After("show ArrowCoun"));
			Vector3 first = Arrow(run.After("show AsuraArrow"));
			Vector3 later = Arrow(run.After("show Arrow"));
			// the arrow moved more than 3 in the half second between the two looks
			Assert.True(Vector3.Distance(first, later) > 3f);
		}

		static Vector3 Arrow(string shown)
		{
			Match m = Regex.Match(shown, "AsuraArrow \\((-?[\\d.]+), (-?[\\d.]+), (-?[\\d.]+)\\)");
			Assert.True(m.Success, shown);
			float[] v = Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
	}

	[Collection("Game")]
	public class PlayerRuleTests
	{
		// a swing breaks the pot before the hero (who faces the mouse), not one behind him
		[Fact]
		public void ASwingBreaksThePotInFrontOnly()
		{
			Game.NewRun();
			GameObject pot = GameObject.FindGameObjectsWithTag("InteractiveObstacle")[0];
			Swing(pot, -3f);
			Assert.True(pot.activeSelf);
			Swing(pot, 3f);
			Assert.False(pot.activeSelf);
		}

		// the pot a step north of the hero, the mouse over the ground the given distance north or south
		static void Swing(GameObject pot, float look)
		{
			Vector3 hero = Player.player.transform.position;
			// on the ground one step north; a look of -3 puts the mouse behind the hero, 3 in
			// front of him
			pot.transform.position = new Vector3(hero.x, 0f, hero.z + 1f);
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(hero.x, 0.5f, hero.z + look));
			Game.Press(KeyCode.Space, 1f);
		}

		// the hero stands there facing the point, the camera over him and the mouse on the ground there
		static void Stand(Vector3 at, Vector3 facing)
		{
			Player.player.transform.position = new Vector3(at.x, 0.6f, at.z);
			Player.player.LookAt(facing);
			// the camera is readied over the hero before the point is projected through it
			GameCam.cam.ReadyCam();
			Game.Frames(0.02f);
			Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(facing.x, -0.5f, facing.z));
			Game.Frames(0.02f);
		}

		// a swing in a started room wounds the creature before the hero (DepleteHP); each ranged weapon's shot flies
		// to a creature and wounds it (a creature may evade: up to three swings or shots each, the quiver filled for
		// each weapon's three)
		[Fact]
		public void BlowsAndShotsWoundACreature()
		{
			Game.NewRun();
			PathNode room = Engine.SceneObjects().Select(g => g.GetComponent<PathNode>())
				.First(p => p != null && p.IsUsed() && p.FilteredEnemies().Any(e => !(e is Healer)) && !p.IsEnemySpecialRoom());
			Stand(room.GetMidPoint().position, room.GetMidPoint().position + Vector3.forward);
			Game.Frames(2f);
			Enemy foe = room.FilteredEnemies().First(e => !(e is Healer)); // a healer runs far off between heals
			// a GetHPValue of 1 is full health; the swings stop at the first wound
			for (int swing = 0; swing < 3 && foe.GetHPValue() == 1f; swing++)
			{
				Stand(foe.transform.position - new Vector3(1.5f, 0f, 0f), foe.transform.position);
				Game.Press(KeyCode.Space, 0.6f);
			}
			Assert.True(foe.GetHPValue() < 1f, "the swing wounded the " + foe.name);

			foreach (string weapon in new[] { "RW_Dhanush", "JW_Bhala", "BW_Golmanda", "MW_Jwala" })
			{
				ArmoryManager.aManager.EquipRangedWeapon((ArmoryEnums.WeaponType)System.Enum.Parse(typeof(ArmoryEnums.WeaponType), weapon), true);
				Player.player.SetBaseAttributes();
				Player.player.GetPlayerAmmo().ArrowPickUp(3, true);
				// picked again since the first may have died; with none left the remaining weapons
				// are not tried
				foe = room.FilteredEnemies().FirstOrDefault(e => !(e is Healer));
				if (foe == null) break;
				float hp = foe.GetHPValue();
				for (int shot = 0; shot < 3 && foe.GetHPValue() == hp; shot++)
				{
					Game.Frames(0.8f);
					// 6 west of it and aimed at it, with 0.8 seconds before each shot
					Stand(foe.transform.position - new Vector3(6f, 0f, 0f), foe.transform.position);
					Game.Press(KeyCode.Space, 1.5f);
				}
				Assert.True(foe.GetHPValue() < hp, weapon + " wounded the " + foe.name);
			}
		}

		// the walls of the start stop the hero, and an arrow breaks on them; three blows put out a bonfire (HitTrap)
		[Fact]
		public void WallsStopTheHeroAndArrowsAndBlowsPutOutABonfire()
		{
			Game.NewRun();
			Stand(new Vector3(25f, 0f, -30f), new Vector3(30f, 0f, -30f));
			Input.Press(KeyCode.D);
			Game.Frames(2f);
			Input.Release(KeyCode.D);
			// walking east from 25 for 2 seconds he stops short of the wall, between 28 and 29.6
			Assert.InRange(Player.player.transform.position.x, 28f, 29.6f);

			ArmoryManager.aManager.EquipRangedWeapon(ArmoryEnums.WeaponType.RW_Dhanush, true);
			Player.player.SetBaseAttributes();
			Stand(new Vector3(20f, 0f, -30f), new Vector3(30f, 0f, -30f));
			Game.Press(KeyCode.Space, 0.6f);
			GameObject arrow = GameObject.Find("AsuraArrow");
			Assert.True(arrow.activeInHierarchy);
			Game.Frames(1.5f);
			Assert.False(arrow.activeInHierarchy);
			// the arrow broke on the same wall, between 28 and 30
			Assert.InRange(arrow.transform.position.x, 28f, 30f);

			ArmoryManager.aManager.EquipWeapon(ArmoryEnums.WeaponType.W_WarriorMace, true);
			Player.player.SetBaseAttributes();
			TrapBase fire = TrapPooler.poolManager.LoadTrap(TrapPooler.TrapName.BonFireTrap, new Vector3(0f, 0f, -20f), null).GetComponent<TrapBase>();
			for (int i = 0; i < 3; i++)
			{
				// stood 1.2 south of the fire and facing it before each of the three blows
				Stand(new Vector3(0f, 0f, -21.2f), new Vector3(0f, 0f, -20f));
				Game.Press(KeyCode.Space, 1f);
			}
			Assert.Equal(0f, fire.GetHP());
		}
	}
}
