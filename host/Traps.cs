// Scene "Asura"'s traps, as the room and corridor prefabs hold them. A room where creatures fight (small, medium, big)
// has layouts (presets), of which the level generator shows one: none; a spike pattern (spikes that their clip's events
// raise and lower, static spikes, a spike floor, a sliding blade, a chopper, a water pit that slows); three totems (fire,
// cold, spread); a turret and a cannon; the buff totems (damage, heal). The room lists its totems, turrets and cannon
// (turrets) and its patterns (trapPatterns), which its fight sets going; its trap points take the floor's bonfires
// (Pools.cs). A corridor lists two patterns by its walls. A totem or cannon is a lock-on target (tagged Trap) with the
// trap itself on its child "Object". Beside them: the HUD's trap bar with the trap's name, and the traps' names on the
// run-over screen. The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using O = TrapBase.ObstacleType;

namespace Host
{
	static partial class Scenes
	{
		static readonly Dictionary<O, string> trapNames = new Dictionary<O, string>
		{
			{ O.Spikes, "Spikes" }, { O.MechanicalSpike, "Spikes" }, { O.StaticSpike, "Spikes" }, { O.SpikePattern, "Spike Floor" },
			{ O.Blade, "Blade" }, { O.Chopper, "Chopper" }, { O.Turret, "Turret" }, { O.Cannon, "Cannon" },
			{ O.FireTotem, "Agni Totem" }, { O.ColdTotem, "Hima Totem" }, { O.SpreadTotem, "Jwala Totem" }, { O.BonFire, "Bonfire" },
		};

		// the room's layouts: the blank one, and in a fighting room the trap layouts
		static List<GameObject> RoomPresets(Transform room, PathNode node, RoomEnums.RoomSize size)
		{
			var presets = new List<GameObject> { Make("Preset", room, false) };
			var turrets = new List<GameObject>();
			var patterns = new List<TrapPattern>();
			if (size == RoomEnums.RoomSize.Small || size == RoomEnums.RoomSize.Medium || size == RoomEnums.RoomSize.Big)
			{
				float mid = RoomWidth / 2f;
				GameObject spikes = Make("SpikePreset", room, false);
				GameObject pattern = Make("SpikePattern", spikes.transform);
				patterns.Add(pattern.AddComponent<TrapPattern>());
				Set(patterns[0], "traps", new List<TrapBase>
				{
					Spikes(pattern.transform, node, -10f, mid),
					StaticSpikes(pattern.transform, node, 10f, mid),
					SpikeFloor(pattern.transform, node, 0f, mid + 12f),
					Blade(pattern.transform, node, 0f, mid - 10f),
					Chopper(pattern.transform, node, 15f, mid + 12f),
					WaterPit(pattern.transform, node, 0f, mid - 5f),
				});
				presets.Add(spikes);

				GameObject totems = Make("TotemPreset", room, false);
				turrets.Add(Totem("FireTotem", totems.transform, node, O.FireTotem, TrapBase.BuffType.None, -8f, mid + 6f));
				turrets.Add(Totem("ColdTotem", totems.transform, node, O.ColdTotem, TrapBase.BuffType.None, 8f, mid + 6f));
				turrets.Add(Totem("SpreadTotem", totems.transform, node, O.SpreadTotem, TrapBase.BuffType.None, 0f, mid + 12f));
				presets.Add(totems);

				GameObject guns = Make("TurretPreset", room, false);
				turrets.Add(Turret(guns.transform, node, -25f, mid));
				turrets.Add(Cannon(guns.transform, node, 0f, mid + 9f));
				presets.Add(guns);

				GameObject buffs = Make("BuffPreset", room, false);
				turrets.Add(Totem("Akrosh", buffs.transform, node, O.FireBuff, TrapBase.BuffType.DoubleDamageBuff, -12f, mid + 10f));
				turrets.Add(Totem("Sanjeevni", buffs.transform, node, O.HealthBuff, TrapBase.BuffType.RegenBuff, 12f, mid + 10f));
				presets.Add(buffs);
			}
			Set(node, "turrets", turrets);
			Set(node, "trapPatterns", patterns);
			return presets;
		}

		// a corridor's layouts, of which it shows one half the time (PathNode.CorridorTraps): spikes that their clip raises
		// by one wall and static spikes by the other, or a chopper by each wall; the corridor's middle stays free
		static void CorridorPatterns(Transform corridor, PathNode node)
		{
			GameObject spikes = Make("SpikePattern", corridor, false), choppers = Make("ChopperPattern", corridor, false);
			var patterns = new List<TrapPattern> { spikes.AddComponent<TrapPattern>(), choppers.AddComponent<TrapPattern>() };
			Set(patterns[0], "traps", new List<TrapBase> { ByWall(Spikes(spikes.transform, node, -4.5f, 12f)), ByWall(StaticSpikes(spikes.transform, node, 4.5f, 28f)) });
			Set(patterns[1], "traps", new List<TrapBase> { ByWall(Chopper(choppers.transform, node, -4.5f, 12f)), ByWall(Chopper(choppers.transform, node, 4.5f, 28f)) });
			Set(node, "trapPatterns", patterns);
		}

		// a corridor's trap takes a strip a unit wide along its wall, so that the corridor's middle stays free to walk
		static TrapBase ByWall(TrapBase trap)
		{
			trap.bCollider.size = new Vector3(1f, trap.bCollider.size.y, trap.bCollider.size.z);
			return trap;
		}

		// the parts every trap has: its box, its place, its name and hit points, the room it stands in
		static T Trap<T>(GameObject go, PathNode room, O type, float hp, Vector3 size) where T : TrapBase
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, size.y / 2f, 0f);
			box.size = size;
			T trap = go.AddComponent<T>();
			trap.obType = type;
			trap.trapHP = hp;
			trap.trapName = trapNames.ContainsKey(type) ? trapNames[type] : go.name;
			trap.bCollider = box;
			trap.offObjects = new List<GameObject>();
			Set(trap, "trapTrans", go.transform);
			Set(trap, "room", room);
			Placeholders.Empty(trap, "spikeAnim", "highlight", "navObstacle", "hpBar", "playerTrans");
			return trap;
		}

		static GameObject Place(string name, Transform parent, float x, float z)
		{
			GameObject go = Make(name, parent);
			go.transform.localPosition = new Vector3(x, 0f, z);
			return go;
		}

		// mechanical spikes: their clip warns, raises them (they hurt whoever stands on them, creatures too as they
		// come up) and lowers them, over and over
		static TrapBase Spikes(Transform parent, PathNode room, float x, float z)
		{
			GameObject go = Place("Spikes", parent, x, z);
			Spike spike = Trap<Spike>(go, room, O.MechanicalSpike, 0f, new Vector3(4f, 1f, 4f));
			spike.bCollider.enabled = false;
			spike.navObstacle = go.AddComponent<NavMeshObstacle>();
			spike.navObstacle.enabled = false;
			spike.dangerTween = Danger(go.transform);
			TrapEvent events = go.AddComponent<TrapEvent>();
			Set(events, "spike", spike);
			Set(events, "warning", spike.dangerTween.gameObject);
			Set(events, "render", Make("SpikeMesh", go.transform).AddComponent<Renderer>());
			Animation anim = go.AddComponent<Animation>();
			anim.AddClip("SpikeCycle", 3f, true).AddEvent(0.5f, "WarningOn").AddEvent(1.5f, "SpikeOn").AddEvent(2.8f, "WarningOff");
			anim.automatic = "SpikeCycle";
			return spike;
		}

		// the red warning on the floor that a spike trap fades in before it strikes
		static TweenColor Danger(Transform parent)
		{
			GameObject go = Make("Danger", parent);
			go.AddComponent<Renderer>();
			TweenColor tween = go.AddComponent<TweenColor>();
			tween.from = new Color(1f, 0f, 0f, 0f);
			tween.to = new Color(1f, 0f, 0f, 0.8f);
			tween.duration = 0.5f;
			tween.enabled = false;
			return tween;
		}

		// spikes that stay up and hurt each second one stands on them
		static TrapBase StaticSpikes(Transform parent, PathNode room, float x, float z)
		{
			GameObject go = Place("StaticSpikes", parent, x, z);
			SpikeTrap spikes = Trap<SpikeTrap>(go, room, O.StaticSpike, 0f, new Vector3(4f, 1f, 4f));
			spikes.dangerTween = Danger(go.transform);
			return spikes;
		}

		// a floor whose clip raises its spikes (SpikeOn) and lowers them (SpikeOff); up, they strike who steps on them
		static TrapBase SpikeFloor(Transform parent, PathNode room, float x, float z)
		{
			GameObject go = Place("SpikeFloor", parent, x, z);
			LevelTrap floor = Trap<LevelTrap>(go, room, O.SpikePattern, 0f, new Vector3(6f, 1f, 4f));
			floor.bCollider.enabled = false;
			floor.dangerTween = Danger(go.transform);
			Animation spikes = Make("FloorSpikes", go.transform).AddComponent<Animation>();
			spikes.AddClip("SpikeOn", 0.2f, false);
			spikes.AddClip("SpikeOff", 0.2f, false);
			floor.spikeAnim = spikes;
			Animation cycle = go.AddComponent<Animation>();
			cycle.AddClip("SpikePattern", 4f, true).AddEvent(1f, "SpikeOn").AddEvent(3f, "SpikeOff");
			cycle.automatic = "SpikePattern";
			return floor;
		}

		// a spinning blade that slides across the room and back, cutting who it meets
		static TrapBase Blade(Transform parent, PathNode room, float x, float z)
		{
			GameObject go = Place("Blade", parent, x, z);
			LevelTrap blade = Trap<LevelTrap>(go, room, O.Blade, 0f, new Vector3(1.5f, 2f, 1.5f));
			blade.spinBlade = go.AddComponent<Spin>();
			blade.spinBlade.enabled = false;
			TweenPosition slide = go.AddComponent<TweenPosition>();
			slide.from = new Vector3(x - 12f, 0f, z);
			slide.to = new Vector3(x + 12f, 0f, z);
			slide.duration = 3f;
			slide.enabled = false;
			slide.onFinished.Add(new EventDelegate(blade, "Reverse"));
			blade.tPos1 = slide;
			return blade;
		}

		// a chopper: its arm turns while the room can see it, and it cuts who walks into it
		static TrapBase Chopper(Transform parent, PathNode room, float x, float z)
		{
			GameObject go = Place("Chopper", parent, x, z);
			LevelTrap chopper = Trap<LevelTrap>(go, room, O.Chopper, 0f, new Vector3(3f, 2f, 3f));
			chopper.chopperRot = Make("Arm", go.transform).transform;
			chopper.rotSpeed = 5f;
			return chopper;
		}

		// a pool of water that slows who wades through it
		static TrapBase WaterPit(Transform parent, PathNode room, float x, float z)
		{
			GameObject go = Place("WaterPit", parent, x, z);
			return Trap<LevelTrap>(go, room, O.WaterPit, 0f, new Vector3(6f, 1f, 3f));
		}

		// the parts a breakable trap has: its lock-on object (tagged Trap) with the trap on "Object", its model with
		// the clips that its hits and its end play, its highlight and flash
		static T Breakable<T>(string name, Transform parent, PathNode room, O type, float hp, float x, float z, params string[] clips) where T : TrapBase
		{
			GameObject target = Place(name, parent, x, z);
			target.tag = Tags.Tag.Trap.ToString();
			GameObject go = Make("Object", target.transform);
			T trap = Trap<T>(go, room, type, hp, new Vector3(1.5f, 2f, 1.5f));
			trap.navObstacle = target.AddComponent<NavMeshObstacle>();
			Animation anim = Make("Model", go.transform).AddComponent<Animation>();
			foreach (string clip in clips) anim.AddClip(clip, 0.5f, false);
			trap.spikeAnim = anim;
			Hover hover = go.AddComponent<Hover>();
			hover.levelTrap = trap;
			trap.highlight = hover;
			Set(trap, "flash", go.AddComponent<HitFlash>());
			trap.offObjects.Add(Make("Body", go.transform));
			return trap;
		}

		static GameObject Totem(string name, Transform parent, PathNode room, O type, TrapBase.BuffType buff, float x, float z)
		{
			Totem totem = Breakable<Totem>(name, parent, room, type, 6f, x, z, "Vibrate1", "Vibrate2", "Hit", "Destruct");
			totem.bType = buff;
			if (buff != TrapBase.BuffType.None) totem.trapName = name;
			totem.shootPos = Make("ShootPos", totem.transform).transform;
			totem.shootPos.localPosition = new Vector3(0f, 1f, 0f);
			totem.turretShoot = Particle("ShootParticle", 0.5f).GetComponent<ParticleSystem>();
			totem.turretShoot.transform.parent = totem.shootPos;
			GameObject anticipate = Particle("Anticipate", 2f);
			anticipate.transform.parent = totem.transform;
			anticipate.SetActive(false);
			totem.anticipate = anticipate.GetComponent<ParticleSystem>();
			totem.target = Make("Target", totem.transform, false);
			Set(totem, "expPos", Make("ExpPos", totem.transform).transform);
			return totem.gameObject;
		}

		// a turret: once the fight starts it shoots arrows straight ahead, now and then
		static GameObject Turret(Transform parent, PathNode room, float x, float z)
		{
			TurretTrap turret = Breakable<TurretTrap>("Turret", parent, room, O.Turret, 6f, x, z);
			GameObject shootPos = Make("ShootPos", turret.transform);
			shootPos.transform.localPosition = new Vector3(1f, 1f, 0f);
			shootPos.transform.forward = Vector3.right;
			Set(turret, "shootPos", shootPos.transform);
			GameObject shot = Particle("ShootParticle", 0.3f);
			shot.transform.parent = shootPos.transform;
			Set(turret, "turretShoot", shot.GetComponent<ParticleSystem>());
			return turret.gameObject;
		}

		// a cannon: its "ShootOnce" clip fires (CannonShot), a mine falls by the room's middle
		static GameObject Cannon(Transform parent, PathNode room, float x, float z)
		{
			CannonTrap cannon = Breakable<CannonTrap>("Cannon", parent, room, O.Cannon, 8f, x, z, "Hit", "Destruct");
			cannon.spikeAnim.AddClip("ShootOnce", 1f, false).AddEvent(0.3f, "CannonShot");
			cannon.spikeAnim.gameObject.AddComponent<CannonShoot>().cannon = cannon;
			cannon.shootPos = Make("ShootPos", cannon.transform).transform;
			cannon.shootPos.localPosition = new Vector3(0f, 1.5f, 0f);
			cannon.shootPos.forward = Vector3.back;
			return cannon.gameObject;
		}

		// the scene's parts for the traps: what the blades and turrets take off the Asura's health (as a creature's blow
		// does), the HUD's bar with the name of the trap the room has set going, and the names the run-over screen gives
		// a trap that killed
		static void Traps(Transform ui, Dictionary<Type, Component> made)
		{
			Set(made[typeof(TrapManager)], "bladeDamage", 2f);
			Set(made[typeof(TrapManager)], "turretDamage", 1f);
			UISlider bar = Bar("TrapHP", ui.Find("HUD"), 0f, 400f);
			bar.gameObject.SetActive(false);
			Set(made[typeof(EnemyManager)], "trapHpBar", bar);
			Set(made[typeof(EnemyManager)], "trapLabel", Label("TrapName", bar.transform, "", 0f, 25f));
			var names = new List<TrapName>();
			foreach (var n in trapNames) names.Add(new TrapName { type = n.Key, name = n.Value });
			Set(made[typeof(DesignCommander)], "traps", names);
		}
	}
}
