/*
 * Turns player actions, pickups, skills and weapon swings into sound effects and voice lines, and
 * every public method ends in calls on the shared SFXHandler.sfx instance with a name from
 * SoundLibrary.SFX.Name. The class holds no fields, so calls need no setup or ordering among
 * themselves beyond the start/stop pairs. Variety comes from drawing a number with the
 * TelriTor.OgreUltis helpers and either branching to the clip with that suffix or appending the
 * number to an enum member name to form a voice key for AsuraVO. PortalOpen starts PortalOpenLoop,
 * which PortalClosed stops by the same name; DoomStrike starts the beam loop, which StopDoomStrike
 * stops; StopFootSteps silences the eight footstep clips. Weapon-dependent sounds branch on a
 * class name, either passed in as a string or read from ArmoryManager.aManager.
 */
using UnityEngine;

/// <summary>
/// Has no state of its own, so any method can be called at any time once SFXHandler.sfx is
/// reachable.
/// </summary>
public class PlayerSFX : OgreBehaviour {

	public void ExpPickUp()
	{
		// Each value from 1 to 3 selects the clip with the matching suffix; the chain has no final
		// else, so a value outside 1 to 3 plays nothing.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.exp_orb_collection_01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.exp_orb_collection_02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.exp_orb_collection_03,false,false,0.75f,1);
		}
	}

	public void OpenKeyRoom()
	{
		// Same pattern as ExpPickUp but over four key room clips, so the draw's upper bound has to
		// stay at 4 for the fourth clip to be reachable.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.key_room_enter_01,false,false,0.75f,1);	
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.key_room_enter_02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.key_room_enter_03,false,false,0.75f,1);
		}
		else if(rand == 4)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.key_room_enter_04,false,false,0.75f,1);
		}
	}

	public void Blink()
	{
		// Reuses the NagaBossTeleport clip for the player's blink.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.NagaBossTeleport,false,false,0.75f,1);
	}

	public void Stun()
	{
		// Passes 0.25f as the fourth argument where most calls here pass 0.75f; the footsteps and
		// burn/poison sounds use the same lower value.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.mahabala_hammer_throw_stun,false,false,0.25f,1);
	}

	public void BurnSFX()
	{
		// Passes true for both boolean flags, which no other call in this class does.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.MonkeyFireBurning,true,true,0.25f,1);
	}

	public void PoisonSFX()
	{
		// Two poison variants; both pass true as the second flag and 0.25f, unlike the usual
		// false/false/0.75f.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);

		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.PoisonEffect01,false,true,0.25f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.PoisonEffect02,false,true,0.25f,1);
		}
	}

	public void PlayerDeath()
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 5);
		// The voice key is the enum member name followed by the drawn number, e.g. Asura_Death_
		// with a draw of 3 gives "Asura_Death_3", so the 1 to 5 range decides which numbered keys
		// AsuraVO is asked for.
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Death_.ToString()+rand.ToString(),false);
	}

	public void PlayerHit()
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
		// Builds "Asura_Hit_1" to "Asura_Hit_4" the same way as PlayerDeath; false is passed as
		// AsuraVO's second argument.
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Hit_.ToString()+rand.ToString(),false);
	}

	public void ItemBreak()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.Break,false,false,0.75f,1);
	}

	public void PlayerTaunt(bool force = false)
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 5);
		// The only voice method here that forwards its caller's flag to AsuraVO; the rest pass a
		// fixed true or false.
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Taunt_.ToString()+rand.ToString(),force);
	}

	public void PlayerItemDrop()
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		// Calls Play with a string key, item_drop plus 1 or 2 (e.g. "item_drop2"), instead of an
		// enum value.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.item_drop.ToString()+rand.ToString(),false,false,0.75f,1);
	}

	public void GhorJump(bool jumpUp)
	{
		// jumpUp picks the first wind clip for the take-off and the second for the other case.
		if(jumpUp)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.wind_elemental_01,false,false,0.75f,1);
		}
		else
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.wind_elemental_02,false,false,0.75f,1);
		}
	}

	public void GhorImpact()
	{
		// Plays the same clip as GroundStompImpact.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_ground_stomp_impact,false,false,0.75f,1);
	}

	public void SwitchWeapons()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_object_pickup,false,false,0.75f,1);
	}

	public void CoinDrop()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.coin_drop,false,false,0.75f,1);
	}

	public void ExpOrbFly()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.exp_orb_flying,false,false,0.75f,1);
	}

	public void CoinPick()
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.GoldPickUp01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.GoldPickUp02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.GoldPickUp03,false,false,0.75f,1);
		}
		else if(rand == 4)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.GoldPickUp04,false,false,0.75f,1);
		}
	}

	public void ChestOpen()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_chest_open,false,false,0.75f,1);
	}

	public void LevelUp()
	{
		// Two sounds in one call: the level up effect through Play and a voice line through
		// AsuraVO, both started back to back.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.level_up,false,false,0.75f,1);
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_LevelUp.ToString(),false);
	}

	public void Heal()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.health_pickup_04,false,false,0.75f,1);
	}

	public void Attack()
	{
		// Compares the current weapon class string with the enum member name;
		// GetCurrentWeaponClass is called again for each comparison below.
		if(ArmoryManager.aManager.GetCurrentWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString())
		{
			// Hammer gets the heavy set, drawn from 1 to 3, e.g. "Asura_Heavy_2".
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
			SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Heavy_.ToString()+rand.ToString(),false);
		}
		else if(ArmoryManager.aManager.GetCurrentWeaponClass() == ArmoryEnums.ItemClass.Bow.ToString()
			|| ArmoryManager.aManager.GetCurrentWeaponClass() == ArmoryEnums.ItemClass.Claw.ToString())
		{
			// Bow and Claw share the light set, drawn from 1 to 4.
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
			SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Light_.ToString()+rand.ToString(),false);
		}
		else
		{
			// Every class not matched above, including any unknown string, falls back to the
			// medium set, "Asura_Medium_1" to "Asura_Medium_4".
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
			SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Medium_.ToString()+rand.ToString(),false);
		}
	}

	public void RuneScreen()
	{
		// Plays the same clip MageShot uses for Wind.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_elemental,false,false,0.75f,1);
	}

	public void BodyRoll()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_body_roll,false,false,0.75f,1);
	}

	public void ReceiveRang()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.boomerang_catch,false,false,0.75f,1);
	}

	public void RangeSFX(string weaponClass)
	{
		// Matching is exact and case-sensitive, so "crossbow" or "bow" plays nothing; a null
		// weaponClass throws a NullReferenceException on this call, and any name not listed plays
		// nothing.
		if(weaponClass.Equals("CrossBow"))
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.crossbow_shot,false,false,0.75f,1);
		}
		else if(weaponClass.Equals("Bow"))
		{
			// Only the Bow branch draws among three clips; the other ranged classes each have a
			// single clip.
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
			if(rand == 1)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.archer_shoot_01,false,false,0.75f,1);
			}
			else if(rand == 2)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.archer_shoot_02,false,false,0.75f,1);
			}
			else if(rand == 3)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.archer_shoot_03,false,false,0.75f,1);
			}
		}
		else if(weaponClass.Equals("Spear"))
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.spear_throw,false,false,0.75f,1);
		}
		else if(weaponClass.Equals("Boomerang"))
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.boomerang_throw,false,false,0.75f,1);
		}
	}

	public void ArrowWallImpact()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.range_missile_impact_stonewall,false,false,0.75f,1);
	}

	public void WeaponChange()
	{
		// The boolean from SystemRand(50) picks between the two weapon change clips.
		if(TelriTor.OgreUltis.SystemRand(50))
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.weapon_change_01,false,false,0.75f,1);
		}
		else
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.weapon_change_02,false,false,0.75f,1);
		}
	}

	public void Woosh(string weaponClass, bool isHit)
	{
		// Sword and Axe use Contains, so any class name with either word inside it, e.g.
		// "GreatSword", gets the sword slashes; the other branches need an exact match.
		if(weaponClass.Contains("Sword") || weaponClass.Contains("Axe"))
		{
			if(TelriTor.OgreUltis.SystemRand(50))
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.sword_slash_01,false,false,0.75f,1);
			}
			else
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.sword_slash_02,false,false,0.75f,1);
			}
		}
		else if(weaponClass == "Default")
		{
			if(TelriTor.OgreUltis.SystemRand(50))
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.whoosh_alt_01,false,false,0.75f,1);
			}
			else
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.whoosh_alt_02,false,false,0.75f,1);
			}
		}
		else if(weaponClass == "Claw")
		{
			// Claw and Hammer each choose between their two clips with the same SystemRand(50)
			// coin.
			if(TelriTor.OgreUltis.SystemRand(50))
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.claw_slash_01,false,false,0.75f,1);
			}
			else
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.claw_slash_02,false,false,0.75f,1);
			}
		}
		else if(weaponClass == "Hammer")
		{
			if(TelriTor.OgreUltis.SystemRand(50))
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.hammer_woosh_01,false,false,0.75f,1);
			}
			else
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.hammer_woosh_02,false,false,0.75f,1);
			}
		}
	}

	public void PlayLeftFootStep()
	{
		// Draws one of four left-foot clips at 0.25f; PlayRightFootStep mirrors this with the _r
		// clips.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_01_l,false,false,0.25f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_02_l,false,false,0.25f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_03_l,false,false,0.25f,1);
		}
		else if(rand == 4)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_04_l,false,false,0.25f,1);
		}
	}

	public void PlayRightFootStep()
	{
		// Same draw as the left foot; the suffix number and the _r ending together name the clip.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_01_r,false,false,0.25f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_02_r,false,false,0.25f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_03_r,false,false,0.25f,1);
		}
		else if(rand == 4)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_foot_step_04_r,false,false,0.25f,1);
		}
	}

	public void StopFootSteps()
	{
		// Stops every footstep clip by name, all four left and all four right, regardless of which
		// ones were drawn, so it does not need to know which step is still sounding.
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_01_l);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_01_r);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_03_l);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_03_r);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_04_l);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_04_r);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_02_l);
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_foot_step_02_r);
	}

	public void MageShot(RangeAttack.AttackType aType)
	{
		// Covers Electric, Cold, Wind and Fire; any other attack type plays nothing here.
		if(aType == RangeAttack.AttackType.Electric)
		{
			// Wind reuses asura_wind_elemental, the clip RuneScreen plays.
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_electric_charge,false,false,0.75f,1);
		}
		else if(aType == RangeAttack.AttackType.Cold)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ColdElemental,false,false,0.75f,1);
		}
		else if(aType == RangeAttack.AttackType.Wind)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_elemental,false,false,0.75f,1);
		}
		else if(aType == RangeAttack.AttackType.Fire)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.FireElemental,false,false,0.75f,1);
		}
	}

	public void NirdayaAsuraShout()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.NirdayaAsuraShout,false,false,0.75f,1);
	}
	public void NirdayaAsuraSpell()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.NirdayaAsuraSpell,false,false,0.75f,1);
	}

	// ===============================
	//          Skills
	// ===============================

	public void HailFireCharge()
	{
		// Charge sound for the skill; HailFireImpact supplies the separate landing sounds.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.meteor_charge,false,false,0.75f,1);
	}

	public void HailFireImpact()
	{
		// Draws one of four meteor impacts, one clip per value 1 to 4.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 4);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.meteor_impact_01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.meteor_impact_02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.meteor_impact_03,false,false,0.75f,1);
		}
		else if(rand == 4)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.meteor_impact_04,false,false,0.75f,1);
		}
	}

	public void AnathemaBlast(Vector3 _pos)
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		if(rand == 1)
		{
			// Unlike most methods, sends a world position and goes through PlayOnlyOneSound, whose
			// argument list has one flag and no trailing integer.
			SFXHandler.sfx.PlayOnlyOneSound(SoundLibrary.SFX.Name.fire_impact_01,_pos,false,0.75f);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.PlayOnlyOneSound(SoundLibrary.SFX.Name.fire_impact_02,_pos,false,0.75f);
		}
	}

	public void MageShotImpact(RangeAttack.AttackType aType)
	{
		if(aType == RangeAttack.AttackType.Electric)
		{
			// Electric and Wind each draw among three impact clips, while Cold and the fallback
			// draw among two.
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
			if(rand == 1)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_electric_impact_01,false,false,0.75f,1);
			}
			else if(rand == 2)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_electric_impact_02,false,false,0.75f,1);
			}
			else if(rand == 3)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_electric_impact_03,false,false,0.75f,1);
			}
		}
		else if(aType == RangeAttack.AttackType.Wind)
		{
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
			if(rand == 1)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_impact_01,false,false,0.75f,1);
			}
			else if(rand == 2)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_impact_02,false,false,0.75f,1);
			}
			else if(rand == 3)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_impact_03,false,false,0.75f,1);
			}
		}
		else if(aType == RangeAttack.AttackType.Cold)
		{
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
			if(rand == 1)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.cold_impact_01,false,false,0.75f,1);
			}
			else if(rand == 2)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.cold_impact_02,false,false,0.75f,1);
			}
		}
		else
		{
			int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
			if(rand == 1)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.fire_impact_01,false,false,0.75f,1);
			}
			else if(rand == 2)
			{
				SFXHandler.sfx.Play(SoundLibrary.SFX.Name.fire_impact_02,false,false,0.75f,1);
			}
		}
	}

	public void Electocute()
	{
		// Crackle and thunderclap are started in the same call so they layer.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_electrocute_crackling,false,false,0.75f,1);
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_electrocute_thunderclap,false,false,0.75f,1);
	}

	public void PortalClosed()
	{
		// Stops the loop started by PortalOpen before playing the closing sound; the stop is by
		// clip name, not by a handle from PortalOpen.
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.PortalOpenLoop);
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.PortalClosed,false,false,0.75f,1);
	}

	public void PortalOpen(Transform t)
	{
		// Plays a one-shot activation sound, then starts the loop through PlaySound at the
		// transform's position; t must not be null.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.PortalOpenActivate,false,false,0.75f,1);
		// Passes true as the flag and 1f where most calls pass 0.75f; PortalClosed is the
		// counterpart that stops this clip.
		SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.PortalOpenLoop,t.position,true,1f,1);
	}

	public void GroundStompEnergy()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_ground_stomp_energy,false,false,0.75f,1);
	}

	public void GroundStompImpact()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_ground_stomp_impact,false,false,0.75f,1);
	}

	public void DoomStrike()
	{
		// Plays the thunderclap first, then starts the beam loop via DoomStrikeLoop, so one call
		// starts both.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_doom_strike_thunderclap,false,false,0.75f,1);
		DoomStrikeLoop();
	}

	public void DoomStrikeLoop()
	{
		// Passes true as the first flag; the beam keeps its channel name so StopDoomStrike can end
		// it.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_doom_strike_beamloop,true,false,0.75f,1);
	}

	public void StopDoomStrike()
	{
		// Ends the beam started by DoomStrike or DoomStrikeLoop; other doom strike sounds are
		// untouched.
		SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.asura_doom_strike_beamloop);
	}

	public void DoomStrikeImpact()
	{
		// Impact sound for the strike, separate from the beam loop.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_doom_strike_impact,false,false,0.75f,1);
	}

	public void Absorb()
	{
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		// The literal 01 is the integer 1, so this behaves the same as the other two-way draws.
		if(rand == 01)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraAbsorb01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraAbsorb02,false,false,0.75f,1);
		}
	}

	public void Entrance()
	{
		// One of three entrance clips per draw of 1 to 3.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.hathira_entrance_01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.hathira_entrance_02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.hathira_entrance_03,false,false,0.75f,1);
		}
	}

	public void AsuraEatMeat()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraEatMeat,false,false,0.75f,1);
	}

	public void AsuraRefillArrows()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraRefillArrows,false,false,0.75f,1);
	}

	public void AsuraScavenge()
	{
		// Three scavenge clips chosen by a draw of 1 to 3.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraScavenge01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraScavenge02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraScavenge03,false,false,0.75f,1);
		}
	}

	public void AsuraUseItem()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraUseItem,false,false,0.75f,1);
	}

	public void AsuraPickItem()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraPickItem,false,false,0.75f,1);
	}

	public void BlackSmithForge()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.BlackSmithForge,false,false,0.75f,1);
	}

	public void BlackSmithOpen()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.BlackSmithOpen,false,false,0.75f,1);
	}

	public void Anyaay()
	{
		// Plays both split parts at once, so they overlap.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AnyaaySplitPart01,false,false,0.75f,1);
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AnyaaySplitPart02,false,false,0.75f,1);
	}
	public void AnyaayGrowl()
	{
		// Plays only the second split part, the same clip Anyaay layers on top of the first.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AnyaaySplitPart02,false,false,0.75f,1);
	}
	public void BahadurSoulEnteringAsura()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.BahadurSoulEnteringAsura,false,false,0.75f,1);
	}
	public void BuffTrigger()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.BuffTrigger,false,false,0.75f,1);
	}

	public void BuffActivate()
	{
		// A draw of 2 delegates to BuffTrigger, so half the draws play the BuffTrigger clip rather
		// than BuffActivate's own.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.BuffActivate,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			BuffTrigger();
		}
	}

	public void CriticalStrike()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.CriticalStrikeSFX,false,false,0.75f,1);
	}
	public void Execute()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ExecuteSFX,false,false,0.75f,1);
	}
	public void Hex()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.Hex,false,false,0.75f,1);
	}
	public void Reincarnate()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.Reincarnate,false,false,0.75f,1);
	}
	public void ShieldDestroyed()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ShieldDestroyed,false,false,0.75f,1);
	}
	
	public void ShieldVO()
	{
		// Despite the name, this goes through Play rather than AsuraVO.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.Shield_Activate_1,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.Shield_Activate_2,false,false,0.75f,1);
		}
	}

	public void ShieldSummon()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ShieldSummon,false,false,0.75f,1);
	}

	public void StoneShieldActive()
	{
		// Two stone shield clips, chosen by a draw of 1 or 2.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.StoneShieldActive01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.StoneShieldActive02,false,false,0.75f,1);
		}
	}
	public void MarakaTransformation()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.MarakaTransformation,false,false,0.75f,1);
	}
	public void SaurolokaEmission()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.SaurolokaEmission,false,false,0.75f,1);
	}
	public void SaurolokaHit()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.SaurolokaHit,false,false,0.75f,1);
	}
	public void SaurolokaFireBallsRotate()
	{
		// One of three rotation clips per draw of 1 to 3.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.SaurolokaFireBallsRotate01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.SaurolokaFireBallsRotate02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.SaurolokaFireBallsRotate03,false,false,0.75f,1);
		}
	}
	public void FrostwardEmission()
	{
		// Frostward, Sauroloka and Whirlwind each have an emission sound and a separate turn-off
		// or off sound, and each is a one-shot call.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.FrostwardEmission,false,false,0.75f,1);
	}
	
	public void FrostwardTurnOff()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.FrostwardTurnOff,false,false,0.75f,1);
	}
	public void SaurolokaOff()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.SaurolokaOff,false,false,0.75f,1);
	}
	public void WhirlwindEmission()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.WhirlwindEmission,false,false,0.75f,1);
	}
	public void WhirlwindTurnOff()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.WhirlwindTurnOff,false,false,0.75f,1);
	}


	public void RuneSelect()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.RuneSelect,false,false,0.75f,1);
	}

	public void BlastShieldBlast()
	{
		// Reuses the mahabala_earth_shatter_impact clip for the blast.
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.mahabala_earth_shatter_impact,false,false,0.75f,1);
	}

	public void AgniPranaActivate()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AgniPranaActivate,false,false,0.75f,1);
	}

	public void AsuraDebuff()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.AsuraDebuff,false,false,0.75f,1);
	}

	public void FireImpact()
	{
		// Same fire impact pair as MageShotImpact's fallback, but played without a position.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 2);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.fire_impact_01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.fire_impact_02,false,false,0.75f,1);
		}
	}

	public void AsuraVictory()
	{
		// Single voice line with a fixed key and no number appended.
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Victory.ToString(),false);
	}

	public void SpellCast()
	{
		// SpellCast and SpellMedium pass true to AsuraVO; the other spell voice methods pass
		// false.
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Active_Spell_Cast_2.ToString(),true);
	}

	public void SpellShort()
	{
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Power_Up_Short.ToString(),false);
	}

	public void SpellMedium()
	{
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Power_Up_Medium.ToString(),true);
	}

	public void SpellLong()
	{
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Asura_Power_Up_Long.ToString(),false);
	}

	public void SpellSummon()
	{
		SFXHandler.sfx.AsuraVO(SoundLibrary.SFX.Name.Active_Spell_Summon_1.ToString(),false);
	}

	public void AsuraBodyThud()
	{
		// One of three medium body fall clips per draw of 1 to 3.
		int rand = TelriTor.OgreUltis.SystemRandValueMaxInclusive(1, 3);
		if(rand == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.body_fall_medium_01,false,false,0.75f,1);
		}
		else if(rand == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.body_fall_medium_02,false,false,0.75f,1);
		}
		else if(rand == 3)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.body_fall_medium_03,false,false,0.75f,1);
		}
	}

	public void TargetSeeker(bool enable)
	{
		// Reuses the wind impact clips: the first for enable and the third for disable.
		if(enable)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_impact_01,false,false,0.75f,1);
		}
		else
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.asura_wind_impact_03,false,false,0.75f,1);
		}
	}
}
