// Scene "Asura"'s Deva parts: what the Deva shots' prefabs hold (the kind each mage's ball carries; the falling
// javelin and the electric mage's ball as falling rigid bodies), and the floors' hero buffs: each floor's FloorData
// lists the buffs (HeroUnit) that a room's hero may carry, with their strength on that floor and the title the HUD
// shows beside the hero's name. A hero's aura gives its room the buff while the hero lives (Inspire: more damage,
// Protector: more health, Dancer: evasion, Venomancer and Pyromancer: poison and fire on every blow, Might: a
// stunning blow).
using System.Collections.Generic;
using UnityEngine;
using P = ObjectPooler.PrefabName;

namespace Host
{
	static partial class Scenes
	{
		// what the Deva mages' balls carry (Arrow.attackType, set on each shot's prefab): the healer's ball heals the
		// ally it flies to, a pyro's ball burns, a frost mage's freezes
		static readonly Dictionary<P, Enemy.SpecialAttack> devaBalls = new Dictionary<P, Enemy.SpecialAttack>
		{
			{ P.HealBall, Enemy.SpecialAttack.Heal }, { P.PyroBall, Enemy.SpecialAttack.Pyro }, { P.ColdBall, Enemy.SpecialAttack.Cold },
		};

		// the Deva shots as their prefabs hold them: the mages' balls carry their kind; the javelin that falls on
		// the marked spot falls, and the electric mage's ball that drops on the hero (a rain, a body that falls: see
		// Shot) points down, the way its FireRain pushes it
		static void DevaShot(P name, GameObject go)
		{
			Enemy.SpecialAttack kind;
			if (devaBalls.TryGetValue(name, out kind)) Set(go.GetComponent<FireBall>(), "attackType", kind);
			if (name == P.SpearDown) go.GetComponent<Rigidbody>().useGravity = true;
			if (name != P.ElectricBall) return;
			go.GetComponent<FireRain>().isElectric = true;
			go.transform.rotation = Quaternion.LookRotation(Vector3.down);
		}

		static void Heroes(FloorManager floors)
		{
			for (int floor = 0; floor < floors.floorList.Count; floor++)
				floors.floorList[floor].heroTypes = new List<HeroUnit>
				{
					new HeroUnit { buff = EnemyEnums.HeroBuff.Inspire, inspireDamage = 1 + floor / 2, buffType = "Inspiring" },
					new HeroUnit { buff = EnemyEnums.HeroBuff.Protector, protectorHP = 2 + floor, buffType = "Protector" },
					new HeroUnit { buff = EnemyEnums.HeroBuff.Dancer, evasionMin = 1, evasionMax = 4, buffType = "Dancer" },
					new HeroUnit { buff = EnemyEnums.HeroBuff.Venomancer, venomancer = true, buffType = "Venomancer" },
					new HeroUnit { buff = EnemyEnums.HeroBuff.Pyromancer, pyromancer = true, buffType = "Pyromancer" },
					new HeroUnit { buff = EnemyEnums.HeroBuff.Might, might = true, buffType = "Mighty" },
				};
		}
	}
}
