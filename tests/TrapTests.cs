using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// through the host, on a NoobLike run saved at floor 1's start from seed 5, whose corridor straight ahead
	// shows its choppers by the walls and whose first room shows the spike pattern: walking in by the corridor's middle,
	// the sliding blade cuts the hero, the water pit slows him, the spikes that their clip raises hurt him and the static
	// spikes kill him; the end screen names them
	[Collection("Game")]
	public class TrapRunTests
	{
		[Fact]
		public void TheSpikeRoomCutsSlowsAndKillsTheHero()
		{
			HostRun run = HostRun.Play(HostRun.ToTheMenu + string.Join("\n", "click Play", "wait 0.5", "click Continue", "wait 10", "click PressToStart", "wait 3",
				"show Chopper", "hold A 0.3", "hold W 10", "show HP", "hold W 0.7", "show Slow", "hold W 1.2", "show Slow", "hold A 1.4", "wait 3",
				"show HP", "show Spikes", "hold D 12", "show Killer", ""), Game.SavedRun("5"));

			Assert.Contains("Floor1CorridorStraight/ChopperPattern/Chopper (-4.5, 0.0, 12.0)", run.After("show Chopper"));
			// the sliding blade took two of the ten
			Assert.Contains("text \"8/10\"", run.After("show HP"));
			Assert.Contains("Asura/coldSlowEffect (", run.After("show Slow"));
			string later = run.Output.Substring(run.Output.IndexOf("> hold W 1.2", StringComparison.Ordinal));
			// between the last forward walk and the turn left the slow has already worn off
			Assert.DoesNotContain("Asura/coldSlowEffect (", later.Substring(0, later.IndexOf("> hold A", StringComparison.Ordinal)));
			// the raised spikes have hurt him further, to between 1 and 7
			Assert.Matches("HP .* text \"[1-7]/10\"", later);
			Assert.Matches("SpikePattern/Spikes \\(.*\\) playing SpikeCycle", run.After("show Spikes"));
			Assert.Contains("EndScreen/Killer (0.0, 300.0, 0.0) text \"Spikes\"", run.After("show Killer"));
		}
	}

	// the other trap families, in this process: on a floor from a saved seed, in a fighting room whose layout holds the
	// traps (its creatures slain as it starts), the Asura walks on the arrow keys and strikes with Space, the mouse on its
	// mark, as a player does
	[Collection("Game")]
	public class TrapTests
	{
		// the first fighting room with that layout, on the first seed from that one that has one; the Asura at its door
		static PathNode TrapRoom(string preset, int seed)
		{
			// a fighting room whose preset child is there and switched on
			return Room(GameStates.Difficulty.NoobLike, seed, p => p.IsTriggerOn() && p.transform.Find(preset) != null && p.transform.Find(preset).gameObject.activeSelf);
		}

		static PathNode Room(GameStates.Difficulty difficulty, int first, Func<PathNode, bool> wanted)
		{
			// seeds from the first one up to 19; with none holding such a room this throws
			for (int seed = first; seed < 20; seed++)
			{
				Game.Asura();
				GameManager.gManager.SetDifficulty(difficulty);
				GameSave.FreshStart();
				// the seed is written into a fresh save and loaded, so the generator lays out that
				// seed
				GameSave.SaveData(GameSave.DataType.Seed, seed.ToString());
				GameSave.LoadProgress();
				PathNode room = Generate().FirstOrDefault(p => p.IsRoom() && wanted(p));
				if (room == null) continue;
				LoadManager.manager.FinishLoading();
				Game.Frames(1f);
				// in at the door, the room's fight starts; its creatures fall at once
				Player.player.transform.position = room.transform.position + room.transform.forward * 2f + Vector3.up * 0.6f;
				WalkTo(room.transform.position + room.transform.forward * 8f);
				// ten rounds a tenth of a second apart, as the room's creatures come active while
				// its fight starts
				for (int i = 0; i < 10; i++)
				{
					foreach (Enemy e in room.GetRoomEemies().Where(e => e.gameObject.activeInHierarchy && !e.IsDead()))
						e.DepleteHP(RuneManager.RuneType.None, Player.DamageType.None, 999f, true, false, false, Player.Hand.None);
					Game.Frames(0.1f);
				}
				return room;
			}
			throw new InvalidOperationException("no room found");
		}

		// the floor of the saved run, as the level generator lays it out
		static PathNode[] Generate()
		{
			GameSetUp.setUp.StartGame();
			// first waits up to 200 frames for the old load to give way, then up to 600 for the
			// new one to finish
			for (int i = 0; i < 200 && LoadManager.manager.IsLoadComplete(); i++) Game.Frames(0.02f);
			for (int i = 0; i < 600 && !LoadManager.manager.IsLoadComplete(); i++) Game.Frames(0.02f);
			return Engine.SceneObjects().Select(go => go.GetComponent<PathNode>()).Where(p => p != null && p.IsUsed()).ToArray();
		}

		// holds the arrow keys towards the point, across then along, as a player walks there
		static void WalkTo(Vector3 at)
		{
			// axis 0 walks x, axis 1 walks z, each until within 0.3 of the mark or 500 frames
			for (int axis = 0; axis < 2; axis++)
				for (int i = 0; i < 500; i++)
				{
					Vector3 p = Player.player.transform.position;
					float d = axis == 0 ? at.x - p.x : at.z - p.z;
					if (Math.Abs(d) < 0.3f) break;
					KeyCode key = axis == 0 ? (d > 0 ? KeyCode.D : KeyCode.A) : (d > 0 ? KeyCode.W : KeyCode.S);
					Input.Press(key);
					Game.Frames(0.02f);
					Input.Release(key);
				}
		}

		static Vector3 At(PathNode room, string path)
		{
			return room.transform.Find(path).position;
		}

		static T Trap<T>(PathNode room, string path) where T : Component
		{
			return room.transform.Find(path).GetComponent<T>();
		}

		// walks up to the trap from the room's door side and, the mouse on it, strikes it with Space until it breaks
		static void Break(PathNode room, TrapBase trap)
		{
			// at most twenty blows, stopping as soon as the trap's HP is gone
			for (int i = 0; i < 20 && trap.trapHP > 0; i++)
			{
				WalkTo(trap.transform.position - room.transform.forward * 1.5f);
				Input.mousePosition = Camera.main.WorldToScreenPoint(trap.transform.position);
				Input.Press(KeyCode.Space);
				Game.Frames(0.02f);
				Input.Release(KeyCode.Space);
				Game.Frames(0.6f);
			}
		}

		// the totems: once the fight starts they shoot at the Asura near them (the fire totem's shot burns); blows break
		// one, which falls to pieces and hides its bar; the bow's arrows hurt them too
		[Fact]
		public void TotemsShootTheAsuraAndItsBlowsBreakThem()
		{
			PathNode room = TrapRoom("TotemPreset", 1);
			Totem fire = Trap<Totem>(room, "TotemPreset/FireTotem/Object");
			WalkTo(fire.transform.position - room.transform.forward * 1.5f);
			float hp = Player.player.GetHPValue();
			bool burnt = false;
			for (int i = 0; i < 300 && !burnt; i++)
			{
				Game.Frames(0.02f);
				burnt = Player.player.GetPlayerEffects().IsBurning();
			}
			Assert.True(burnt);
			Assert.True(Player.player.GetHPValue() < hp);
			GameObject bar = GameObject.Find("TrapHP");
			Assert.True(bar.activeInHierarchy);

			Break(room, fire);
			Assert.True(fire.trapHP <= 0);
			Assert.False(fire.IsCurrentTrapActive());
			Assert.True(fire.spikeAnim.IsPlaying("Destruct"));
			Assert.False(bar.activeInHierarchy);

			Totem spread = Trap<Totem>(room, "TotemPreset/SpreadTotem/Object");
			// half of RoomWidth forward from the room's origin, 30 steps: its middle
			WalkTo(room.transform.TransformPoint(new Vector3(0f, 0f, RoomWidth / 2f)));
			Input.Press(KeyCode.R);
			Game.Frames(0.02f);
			Input.Release(KeyCode.R);
			Game.Frames(1f);
			// strikes until the spread totem has lost any HP at all, five tries at most
			for (int i = 0; i < 5 && spread.trapHP == spread.maxHp; i++)
			{
				Input.mousePosition = Camera.main.WorldToScreenPoint(spread.transform.position);
				Input.Press(KeyCode.Space);
				Game.Frames(0.02f);
				Input.Release(KeyCode.Space);
				Game.Frames(0.8f);
			}
			Assert.True(spread.trapHP < spread.maxHp);
		}

		// the turret shoots its arrows across the room; the cannon near the Asura fires its clip's shot, a mine that
		// falls by the room's middle; blows break the cannon, and the floor's save keeps it broken
		[Fact]
		public void TurretsAndCannonsShootAndCannonsBreak()
		{
			PathNode room = TrapRoom("TurretPreset", 4);
			CannonTrap cannon = Trap<CannonTrap>(room, "TurretPreset/Cannon/Object");
			WalkTo(room.transform.TransformPoint(new Vector3(0f, 0f, RoomWidth / 2f)));
			float hp = Player.player.GetHPValue();
			bool arrow = false, fired = false, mine = false;
			// the flags stay set once seen, so all three may show at different frames within the
			// 400
			for (int i = 0; i < 400 && !(arrow && fired && mine); i++)
			{
				Game.Frames(0.02f);
				arrow |= GameObject.Find("TrapArrow") != null;
				fired |= cannon.spikeAnim.IsPlaying("ShootOnce");
				mine |= GameObject.Find("FireMineDown") != null;
			}
			Assert.True(Player.player.GetHPValue() < hp);
			Assert.True(arrow);
			Assert.True(fired);
			Assert.True(mine);

			// nothing broken yet, the floor's save holds no trap
			Assert.Equal(string.Empty, GameSave.LoadStrData(GameSave.DataType.Traps));
			Break(room, cannon);
			Assert.True(cannon.trapHP <= 0);
			Assert.True(cannon.spikeAnim.IsPlaying("Destruct"));
			Assert.NotEqual(string.Empty, GameSave.LoadStrData(GameSave.DataType.Traps));
		}

		// the bonfires the floor put in the room
		static BonFire[] Fires(PathNode room)
		{
			return Engine.SceneObjects().Select(go => go.GetComponent<BonFire>())
				.Where(b => b != null && b.gameObject.activeInHierarchy && b.transform.parent.parent == room.transform).ToArray();
		}

		// a bonfire burns the Asura who walks into it; three blows put it out, and a continued run finds it out still
		[Fact]
		public void BonfiresBurnAndStayOutOnceBroken()
		{
			// a RogueLike room with no fight, so no creatures interrupt the fire
			PathNode room = Room(GameStates.Difficulty.RogueLike, 1, p => !p.IsTriggerOn() && Fires(p).Any());
			BonFire fire = Fires(room).First();
			Vector3 at = fire.transform.position;
			WalkTo(at);
			Game.Frames(0.2f);
			Assert.True(Player.player.GetPlayerEffects().IsBurning());

			Break(room, fire);
			Assert.Equal(0f, fire.trapHP);
			Assert.False(fire.offObjects[0].activeSelf);
			Assert.Equal("None", fire.tag);

			UIManager.manager.SaveQuit();
			Game.Frames(2f);
			GameSave.LoadProgress();
			// Vector3's == compares approximately; Single throws unless exactly one fire stands
			// there again
			fire = Generate().SelectMany(Fires).Single(b => b.transform.position == at);
			Assert.Equal(0f, fire.trapHP);
			Assert.False(fire.offObjects[0].activeSelf);
		}

		const float RoomWidth = 60f;
	}
}
