// Scene "Asura", the Asura's spells: the clips of the spell states (AsuraMove's Spell1 ... Spell9End) with the
// animation events that call what only they call: the aura off and on around a cast (SpellCastStart/End), the
// target seeker started by the states that wait for a target (Spell1, Spell5, Spell8, Spell9: StartSeek), the spell
// let go (CastRespectiveSpell, Bhasma's second beat CastRespectiveSpell2, the stomp's BhukampaDamage, the
// whirlwind's charge, Ghor Parakrama's leap and its line put out, Blink Strike's blow PlayerTPAttackEnemy, a
// shield's shout). PlayerSpell's parts: the seeker's reticle on the ground and its time bar on the HUD, the rings
// that mark a spell's area, Agni Prana's fire spires and Lingering Spherule's orbs about the hero, the points the
// hammer and the dagger leave from. The pools' spell prefabs: the static ward (Vidyuanaka), the whirlwinds
// (Vayugulma, RandVayugulma, the wind shield's gust VayuKavach), the meteor showers (AgniVarzha, RandAgniVarzha:
// meteors high over the spot, falling), the rings, and the homing shots that carry their spell (the hammer, the
// dagger, Kantaka Kavach's thorn). The art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using P = ObjectPooler.PrefabName;

namespace Host
{
	static partial class Scenes
	{
		// Spell4 and Spell6 play at twice their speed (PlayerSpell.CastSpell)
		static readonly string[] spellClips =
		{
			// the targeted spells wait in their first state until the seeker ends (PlayerSpell.EndSeeker)
			"Spell1 0.5: 0 SpellCastStart, 0.1 StartSeek", "Spell1End 1: 0.3 CastRespectiveSpell, 0.9 SpellCastEnd",
			"Spell3 1.5: 0 SpellCastStart, 0.8 CastRespectiveSpell, 0.8 BhukampaDamage, 1.4 SpellCastEnd",
			"Spell4 1.2: 0 SpellCastStart, 0.2 ShieldVO, 0.6 CastRespectiveSpell, 0.8 CastRespectiveSpell2, 1.1 SpellCastEnd",
			"Spell5 0.5: 0 SpellCastStart, 0.1 StartSeek",
			"Spell5End 1.2: 0.3 SpellIntermediate, 0.6 CastRespectiveSpell, 0.9 SwitchOffGhorParakramaLine, 1.1 SpellCastEnd",
			"Spell6 1.6: 0 SpellCastStart, 0.2 ChargeSpellParticles, 1.2 CastRespectiveSpell, 1.5 SpellCastEnd",
			"Spell7 1: 0 SpellCastStart, 0.4 CastRespectiveSpell, 0.9 SpellCastEnd",
			"Spell8 0.5: 0 SpellCastStart, 0.1 StartSeek", "Spell8End 1: 0.4 CastRespectiveSpell, 0.9 SpellCastEnd",
			"Spell9 0.5: 0 SpellCastStart, 0.1 StartSeek",
			"Spell9End 1: 0.3 CastRespectiveSpell, 0.5 PlayerTPAttackEnemy, 0.9 SpellCastEnd",
		};

		static void Spells(Transform ui, Player hero)
		{
			Animation anim = hero.GetComponent<Animation>();
			foreach (string spec in spellClips) AddClip(anim, spec);

			PlayerSpell spell = hero.GetComponent<PlayerSpell>();
			Transform t = hero.transform;
			// the reticle on the ground, and the bar of the time left to pick
			GameObject seeker = Make("TargetSeeker", null, false);
			seeker.transform.position = new Vector3(0f, 0.6f, 0f);
			Set(spell, "seeker", seeker.AddComponent<TargetSeeker>());
			UISlider bar = Bar("SpellBar", ui.Find("HUD"), 0f, -300f);
			bar.gameObject.SetActive(false);
			Set(spell, "spellBar", bar);
			Set(spell, "aoeParent", Make("SpellAreas"));

			// Agni Prana's spires about the hero, Lingering Spherule's orbs circling him
			var spires = new List<GameObject>();
			for (int i = 0; i < 2; i++)
			{
				GameObject spire = Make("FlameSpire" + i, t, false);
				spire.transform.localPosition = new Vector3(i == 0 ? -1f : 1f, 2f, -0.5f);
				Set(spire.AddComponent<FlameSpire>(), "oneShot", Make("SpireShot", spire.transform).AddComponent<ParticleSystem>());
				spires.Add(spire);
			}
			Set(spell, "agniPrana", spires);
			var orbs = new List<LingeringSpherule>();
			for (int i = 0; i < 3; i++)
			{
				GameObject orb = Make("Spherule" + i, t, false);
				float angle = i * 2f * Mathf.PI / 3f;
				orb.transform.localPosition = new Vector3(Mathf.Cos(angle), 1f, Mathf.Sin(angle));
				orbs.Add(orb.AddComponent<LingeringSpherule>());
			}
			Set(spell, "lingeringSpherules", orbs);

			var release = (PlayerReleaseParticles)FieldOf(hero.GetComponent<PlayerAttack>(), "releaseParticles");
			release.hammerParticle = ShotPoint("HammerRelease", t, 0.4f).gameObject.AddComponent<ParticleSystem>();
			release.daggerParticle = ShotPoint("DaggerRelease", t, 0.4f).gameObject.AddComponent<ParticleSystem>();

			Prefabs.builders[P.Vidyuanaka.ToString()] = () => SpellObject(P.Vidyuanaka.ToString(), 3f).AddComponent<StaticWard>().gameObject;
			Prefabs.builders[P.Vayugulma.ToString()] = () => Whirlwind(P.Vayugulma, false, false);
			Prefabs.builders[P.RandVayugulma.ToString()] = () => Whirlwind(P.RandVayugulma, false, true);
			Prefabs.builders[P.VayuKavach.ToString()] = () => Whirlwind(P.VayuKavach, true, false);
			Prefabs.builders[P.AgniVarzha.ToString()] = () => MeteorShower(P.AgniVarzha, false);
			Prefabs.builders[P.RandAgniVarzha.ToString()] = () => MeteorShower(P.RandAgniVarzha, true);
			foreach (float range in new[] { 3f, 5f })
			{
				string name = "Ring" + range;
				Prefabs.builders[name] = () =>
				{
					GameObject ring = new GameObject(name);
					ring.AddComponent<UISprite>();
					ring.AddComponent<TweenColor>().enabled = false;
					return ring;
				};
			}
			var homing = new Dictionary<P, RuneManager.RuneType>
			{
				{ P.AsuraHammerThrow, RuneManager.RuneType.ShrapitRekha }, { P.AsuraDamageStealDaggerThrow, RuneManager.RuneType.DamageSteal },
			};
			foreach (var shot in homing)
			{
				var s = shot;
				Prefabs.builders[s.Key.ToString()] = () =>
				{
					GameObject go = Shot(s.Key, new[] { typeof(HomingShot) });
					Set(go.GetComponent<HomingShot>(), "rune", s.Value);
					return go;
				};
			}
			// the ring under the creature a spell picked, lit in the colour of the spell's class
			Prefabs.builders["SpellSelectionRing"] = () =>
			{
				GameObject ring = new GameObject("SpellSelectionRing");
				var classes = new List<GameObject>();
				foreach (RuneEnums.ClassType c in runeClasses) classes.Add(Make(c.ToString(), ring.transform, false));
				Set(ring.AddComponent<EnemySpellSelection>(), "spells", classes);
				return ring;
			};
			// the stars over a creature that a spell stuns (Enemy.StunEffect)
			Prefabs.builders["bash"] = () => Particle("bash", 1f);
			Prefabs.builders[P.NarakKavachParticle.ToString()] = () => Shot(P.NarakKavachParticle, new[] { typeof(NarakKavachParticle) });
		}

		// a spell's object on the ground: a trigger box of its size, on a body that the walls meet
		static GameObject SpellObject(string name, float size)
		{
			GameObject go = new GameObject(name);
			go.tag = Tags.Tag.Magic.ToString();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0f, 1f, 0f);
			box.size = new Vector3(size, 2f, size);
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			return go;
		}

		static GameObject Whirlwind(P name, bool smallWind, bool random)
		{
			GameObject go = SpellObject(name.ToString(), 1.5f);
			Zephyr wind = go.AddComponent<Zephyr>();
			Set(wind, "isSmallWind", smallWind);
			Set(wind, "randTwister", random);
			Set(wind, "activation", Make("Activation", go.transform).AddComponent<ParticleSystem>());
			Set(wind, "deactivation", Make("Deactivation", go.transform).AddComponent<ParticleSystem>());
			Set(wind, "rotation", Make("Rotation", go.transform, false));
			return go;
		}

		// the shower's meteors hang over it along its forward, which PlayerSpell turns skywards (270 about x); each
		// falls (its body's weight and Meteor's push) until it meets the floor, striking the creatures on its way
		static GameObject MeteorShower(P name, bool random)
		{
			GameObject go = new GameObject(name.ToString());
			Vector3[] at = { new Vector3(0f, 0f, 12f), new Vector3(1.2f, 0.8f, 14f), new Vector3(-1.2f, -0.8f, 16f) };
			for (int i = 0; i < at.Length; i++)
			{
				GameObject meteor = Make("Meteor" + i, go.transform);
				meteor.transform.localPosition = at[i];
				BoxCollider box = meteor.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(1.5f, 1.5f, 1.5f);
				meteor.AddComponent<Rigidbody>();
				Set(meteor.AddComponent<Meteor>(), "randMeteor", random);
			}
			return go;
		}
	}
}
