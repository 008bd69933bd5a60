// Scene "Asura", the hero's body: the clips its Animation plays (AsuraMove names them after its states, a weapon
// class's own Idle and attacks prefixed with the class), each with its length and the animation events that call what
// only animation events call: the flight in ends by AsuraEntry, a swing dashes and lands (Dash, PlayerAttackEnemy
// with the striking hand), a shot leaves (RangeShoot, after the mage's RangeShootParticle), a combo not carried on
// within a moment of standing or running ends (ChainStateOff), the footsteps and the roll sound. The points its
// shots leave from, before the hero at chest height; its minimap mark; its ears, turned as the camera looks. Under
// the HUD, the ground that the mouse presses: a full-screen widget drawn beneath the rest, whose press and release
// reach the hero (Player.Input, Player.Release), and the cursor's mark. The art is blank.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static readonly string[] heroClips =
		{
			"Hover 2 loop", "TakeOff 1.5", "Entry 2.5: 0 Entrance, 2.4 AsuraEntry",
			"Run 0.8 loop: 0.1 ChainStateOff, 0.2 PlayLeftFootStep, 0.6 PlayRightFootStep",
			"Roll 0.6: 0 BodyRoll, 0.05 RollForward", "Reaction 0.5", "Stun 1 loop", "Charge 1", "Chest 1.2: 1.15 CloseChest",
			"Death 2: 0.8 AsuraBodyThud, 1.9 Reincarnate", "FirstDeath 2: 0.8 AsuraBodyThud",
			// bare-handed, then each weapon class
			"Attack 0.6: 0.1 Dash, 0.3 PlayerAttackEnemy(Right)", "Attack2 0.7: 0.1 Dash, 0.35 PlayerAttackEnemy(Left)",
			"StunAttack 1: 0.5 PlayerAttackEnemy(All)",
			"SwordAttack 0.6: 0.1 Dash, 0.3 PlayerAttackEnemy(Right)", "SwordAttack2 0.7: 0.1 Dash, 0.35 PlayerAttackEnemy(Left)",
			"ClawAttack 0.5: 0.1 Dash, 0.25 PlayerAttackEnemy(Right)", "ClawAttack2 0.6: 0.1 Dash, 0.3 PlayerAttackEnemy(Dual)",
			"HammerAttack 0.8: 0.15 Dash, 0.45 PlayerAttackEnemy(Right)", "HammerAttack2 0.9: 0.15 Dash, 0.5 PlayerAttackEnemy(Left)",
			"HammerStunAttack 1: 0.5 PlayerAttackEnemy(All)",
			"BowAttack 0.6: 0.3 RangeShoot", "BoomerangAttack 0.6: 0.3 RangeShoot", "SpearAttack 0.7: 0.35 RangeShoot",
			"MageAttack 0.6: 0.15 RangeShootParticle, 0.3 RangeShoot", "MageAttack2 0.6: 0.15 RangeShootParticle, 0.3 RangeShoot",
		};

		static readonly string[] weaponClasses = { "", "Sword", "Claw", "Hammer", "Bow", "Boomerang", "Spear", "Mage" };

		static void HeroBody(Player hero)
		{
			Animation anim = hero.GetComponent<Animation>();
			foreach (string spec in heroClips) AddClip(anim, spec);
			foreach (string weapon in weaponClasses) AddClip(anim, weapon + "Idle 2 loop: 0.4 ChainStateOff");

			Transform t = hero.transform;
			// its mark on the minimap, turned to the camera, and the ears that look where the camera looks
			GameObject icon = Make("HeroMapIcon", t);
			icon.layer = (int)Layers.Layer.MiniMap;
			icon.AddComponent<MiniMapIcon>();
			AsuraAudioListener ears = hero.gameObject.AddComponent<AsuraAudioListener>();
			Set(ears, "listenerTrans", Make("AudioListener", t).transform);
			Set(ears, "camTrans", Camera.main.transform);
			Transform bow = ShotPoint("BowShootPos", t, 0f);
			PlayerAttack attack = hero.GetComponent<PlayerAttack>();
			Set(attack, "bowShootPos", bow);
			Set(attack, "releaseParticles", new PlayerReleaseParticles
			{
				bowShootPos = bow, boomerangShootPos = ShotPoint("BoomerangShootPos", t, 0f), boomerangParticlePos = ShotPoint("BoomerangParticlePos", t, 0f),
				spearShootPos = ShotPoint("SpearShootPos", t, 0f), spearParticlePos = ShotPoint("SpearParticlePos", t, 0f),
				mageParticlePos = new List<Transform> { ShotPoint("MageLeftHand", t, -0.4f), ShotPoint("MageRightHand", t, 0.4f) },
			});
		}

		// the cursor marks where a click sends the hero and lights over what can be clicked (chests, creatures, items)
		static void Cursor(OgreCursor cursor)
		{
			Set(cursor, "click", Make("ClickMark", cursor.transform).AddComponent<ParticleSystem>());
			Set(cursor, "cursorTexture", new Texture2D { name = "Cursor" });
			Set(cursor, "cursorHighlightTexture", new Texture2D { name = "CursorHighlight" });
			LayerMask clickable = (1 << (int)Layers.Layer.Chest) | (1 << (int)Layers.Layer.Enemy) | (1 << (int)Layers.Layer.Dropling);
			Set(cursor, "cursorMask", clickable);
			Set(cursor, "hoverMask", clickable);
		}

		static void ClickArea(Transform hud, Player hero)
		{
			UIWidget ground = Widget<UIWidget>("ClickArea", hud, 0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height);
			ground.mDepth = -100;
			ground.gameObject.AddComponent<BoxCollider>();
			UIEventTrigger trigger = ground.gameObject.AddComponent<UIEventTrigger>();
			trigger.onPress.Add(new EventDelegate(hero, "Input"));
			trigger.onRelease.Add(new EventDelegate(hero, "Release"));
		}

		static Transform ShotPoint(string name, Transform hero, float side)
		{
			Transform point = Make(name, hero).transform;
			point.localPosition = new Vector3(side, 1f, 1f);
			return point;
		}
	}
}
