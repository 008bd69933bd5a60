// Scene "Asura", the world: the hero (one object carrying the player's scripts, wired to each other as the prefab
// has them), and the click-to-move cursor it walks to.
using System;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static readonly Type[] heroParts =
		{
			typeof(CharacterController), typeof(NavMeshAgent), typeof(Animation), typeof(AsuraMove), typeof(PlayerSpell),
			typeof(PlayerSkills), typeof(PlayerDamage), typeof(PlayerAttack), typeof(PlayerSFX), typeof(PlayerGUI),
			typeof(PlayerTexture), typeof(PlayerLockOn), typeof(PlayerEffects),
		};

		// the armoury's starting equipment, as the scene sets it: the Warrior's mace and bow, no armour
		static void Armory(ArmoryManager armory)
		{
			Set(armory, "currentWeapon", ArmoryEnums.WeaponType.W_WarriorMace);
			Set(armory, "currentRangedWeapon", ArmoryEnums.WeaponType.RW_Dhanush);
		}

		// the xp each of the ten levels asks (times the level)
		static void Progression(PlayerProgression progress)
		{
			Set(progress, "levelRequirement", new System.Collections.Generic.List<int> { 10, 12, 14, 16, 18, 20, 22, 24, 26, 28 });
		}

		// the five floors' data, read from the floor file for the difficulty when a floor starts; a floor's plain
		// rooms are small ones
		static void Floors(FloorManager floors)
		{
			floors.floorList = new System.Collections.Generic.List<FloorData>
			{
				Make("Floor1", floors.transform).AddComponent<Floor1Data>(), Make("Floor2", floors.transform).AddComponent<Floor2Data>(),
				Make("Floor3", floors.transform).AddComponent<Floor3Data>(), Make("Floor4", floors.transform).AddComponent<Floor4Data>(),
				Make("Floor5", floors.transform).AddComponent<Floor5Data>(),
			};
			foreach (FloorData floor in floors.floorList)
				floor.baseRoom = RoomEnums.RoomSize.Small;
		}

		// each class's starting stats: the Warrior strikes hardest, the Ranger shoots, the Mage casts, the Paladin lasts
		static void StartingStats(AsuraStats stats)
		{
			Set(stats, "warrior", new StartingStats { meleeDamage = 2, rangeDamage = 1, magicDamage = 1, health = 10, stamina = 10, quivers = 3 });
			Set(stats, "ranger", new StartingStats { meleeDamage = 1, rangeDamage = 2, magicDamage = 1, health = 8, stamina = 12, quivers = 5 });
			Set(stats, "mage", new StartingStats { meleeDamage = 1, rangeDamage = 1, magicDamage = 2, spellBonus = 1, health = 8, stamina = 10, quivers = 3 });
			Set(stats, "paladin", new StartingStats { meleeDamage = 2, rangeDamage = 1, magicDamage = 1, health = 14, stamina = 8, quivers = 3 });
		}

		// the hero: Player with its parts; AsuraStats, the manager of the hero's stats, sits on it too
		static Player Hero(AsuraStats stats)
		{
			StartingStats(stats);
			GameObject go = stats.gameObject;
			go.name = "Asura";
			go.tag = "Player";
			go.layer = (int)Layers.Layer.Player;
			foreach (Type part in heroParts)
				go.AddComponent(part);
			Player player = go.AddComponent<Player>();
			Placeholders.WireParts(go);
			HeroBody(player);
			Make("Cursor");
			return player;
		}
	}
}
