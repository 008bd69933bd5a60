/*
 * Plays the sounds of enemies, bosses and breakable objects by handing a clip name and a location
 * to the shared SFXHandler.sfx instance. A single EnemySFX registers itself as the static
 * EnemySFX.sfx in Awake, so other code can call these methods without holding a reference. Most
 * methods roll a random number and map each value to one numbered clip, or build the clip key as
 * text from an enum name plus the roll. A few hit methods read global player state through
 * Player.player and ArmoryManager.aManager to pick a shield, metal or flesh layer, while others
 * take those facts as arguments. Only some methods return the Sound that PlaySound produces.
 */
using UnityEngine;
using TelriTor;

/// <summary>
/// Holds no per-call state. Apart from the static sfx reference, every method works from its
/// arguments, a fresh random value or global singletons, so the methods can be called in any order
/// and any number of times.
/// </summary>
public class EnemySFX : OgreBehaviour {

    /// <summary>
    /// Set only in Awake. It stays null until an instance's Awake has run, so a caller that reaches
    /// EnemySFX.sfx earlier gets a NullReferenceException. With more than one instance in a scene,
    /// whichever Awake runs last overwrites the reference.
    /// </summary>
    public static EnemySFX sfx;

    /// <summary>
    /// Unity calls Awake once when the object loads and before any Start. Registering here means
    /// other objects' Start code can already find the instance.
    /// </summary>
    public void Awake() {
        sfx = this;
    }

    /// <summary>
    /// Plays two layered sounds per call: the sword-on-body impact always, then one surface layer
    /// chosen from the player's current state rather than from arguments. Shield takes priority
    /// over armor, so when IsShieldActive() is true the armor check is never made. Player.player
    /// and ArmoryManager.aManager must both be set, or the call throws after the first PlaySound
    /// call has already been made.
    /// </summary>
    public void InfantryHit(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.sword_impact_body, t.position, false);

        // A null t would already have thrown at t.position in the line above, before this check is
        // reached.
        if (Player.player.IsShieldActive()) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_shield, t.position, false);
        } else if (ArmoryManager.aManager.IsArmorEquipped()) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.melee_metal_impact, t.position, false);
        } else {
            // Picks one of four flesh clips. Each value from 1 to 4 maps to the clip with the same
            // suffix, so a roll of 3 plays meele_flesh_impact_03, and a value outside 1–4 would
            // play no flesh layer at all.
            int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
            if (num == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_01, t.position, false);
            } else if (num == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_02, t.position, false);
            } else if (num == 3) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_03, t.position, false);
            } else if (num == 4) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_04, t.position, false);
            }
        }
    }

    /// <summary>
    /// Plays one of the three mahabala hammer clips and nothing else. Unlike InfantryHammerHit, it
    /// adds no shield, armor or flesh layer and reads no player state.
    /// </summary>
    public void HammerImpact(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_hammer_impact_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_hammer_impact_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_hammer_impact_03, t.position, false);
        }
    }

    /// <summary>
    /// Uses the same layering as InfantryHit, with the hammer set in place of the sword clip. One
    /// of three hammer_impact clips plays first, then the shield, metal or flesh layer decided by
    /// Player.player and ArmoryManager.aManager.
    /// </summary>
    public void InfantryHammerHit(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_03, t.position, false);
        }

        // The surface layer is decided after the hammer clip is already playing. Shield is checked
        // first, then armor, and flesh plays only when neither applies.
        if (Player.player.IsShieldActive()) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_shield, t.position, false);
        } else if (ArmoryManager.aManager.IsArmorEquipped()) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.melee_metal_impact, t.position, false);
        } else {
            // The flesh roll uses its own variable, num1, so it is independent of the hammer roll.
            // A hammer roll of 2 followed by a flesh roll of 4 plays hammer_impact_02 and then
            // meele_flesh_impact_04.
            int num1 = OgreUltis.SystemRandValueMaxInclusive(1, 4);
            if (num1 == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_01, t.position, false);
            } else if (num1 == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_02, t.position, false);
            } else if (num1 == 3) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_03, t.position, false);
            } else if (num1 == 4) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_04, t.position, false);
            }
        }
    }

    public void JavelinThrow(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.spear_throw, t.position, false);
    }

    public void CrossBowShoot(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.crossbow_shot, t.position, false);
    }

    /// <summary>
    /// Passes 0.25F as an extra fourth argument to PlaySound, which the other single-clip methods
    /// nearby leave out. The same value appears in HathiraFootSteps, PotBreak and HathiraIdle.
    /// </summary>
    public void Stun(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_hammer_throw_stun, t.position, false, 0.25F);
    }

    /// <summary>
    /// The three entrance methods share one pattern: a roll of 1 to 3 picks the _01, _02 or _03
    /// clip for that group, played at the Transform's position as read at call time.
    /// </summary>
    public void DevaEntrance(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.deva_entrance_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.deva_entrance_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.deva_entrance_03, t.position, false);
        }
    }

    /// <summary>
    /// Vector3 is a struct, so t.position hands PlaySound a copy taken at this moment. Moving t
    /// afterwards does not change the position already passed.
    /// </summary>
    public void VanaraEntrance(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanara_entrance_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanara_entrance_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanara_entrance_03, t.position, false);
        }
    }

    public void HathiraEntrance(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hathira_entrance_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hathira_entrance_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hathira_entrance_03, t.position, false);
        }
    }

    /// <summary>
    /// Chooses between two blood clips: when SystemRand(50) returns true, blood_effect_01 plays,
    /// otherwise blood_effect_02.
    /// </summary>
    public void EnemyDeath(Transform t, bool isArmored) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.blood_effect_01, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.blood_effect_02, t.position, false);
        }
    }

    /// <summary>
    /// Uses the same two blood clips as EnemyDeath but takes the Enemy itself and reads
    /// e.transform.position. A null e therefore throws before any sound plays.
    /// </summary>
    public void EnemyRangeDeath(Enemy e) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.blood_effect_01, e.transform.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.blood_effect_02, e.transform.position, false);
        }
    }

    /// <summary>
    /// Builds the hit from two layers. The first depends on the player's equipped weapon class:
    /// Default gives a fist slash, Hammer one of three hammer impacts, and Sword the body impact.
    /// Any other class adds no first layer. The second layer comes from the isShield and isArmored
    /// arguments rather than from global player state, with shield checked first.
    /// </summary>
    public void EnemyMeleeImpact(Transform t, bool isArmored, bool isShield) {
        // GetCurrentWeaponClass() is compared as text with each enum member's name through
        // ToString(). Renaming an ItemClass member therefore changes the string it must match. The
        // getter is called again in each else-if, so a Sword hit calls it three times.
        if (ArmoryManager.aManager.GetCurrentWeaponClass().Equals(ArmoryEnums.ItemClass.Default.ToString())) {
            // For the Default class, SystemRand(50) chooses the clip: true plays fist_slash_01 and
            // false plays fist_slash_02.
            if (OgreUltis.SystemRand(50)) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.fist_slash_01, t.position, false);
            } else {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.fist_slash_02, t.position, false);
            }
        } else if (ArmoryManager.aManager.GetCurrentWeaponClass().Equals(ArmoryEnums.ItemClass.Hammer.ToString())) {
            // The roll from 1 to 3 maps directly to the suffix, so 2 plays hammer_impact_02. These
            // are the same three clips used by InfantryHammerHit and ElephantHammerImpact.
            int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
            if (num == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_01, t.position, false);
            } else if (num == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_02, t.position, false);
            } else if (num == 3) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_03, t.position, false);
            }
        } else if (ArmoryManager.aManager.GetCurrentWeaponClass().Equals(ArmoryEnums.ItemClass.Sword.ToString())) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.sword_impact_body, t.position, false);
        }

        // When isShield and isArmored are both true, only meele_shield plays, because the armored
        // branch is never reached.
        if (isShield) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_shield, t.position, false);
        } else if (isArmored) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.melee_metal_impact, t.position, false);
        } else {
            // This flesh roll is separate from the hammer roll above, so a Hammer hit on an
            // unarmored, unshielded target makes two independent random picks.
            int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
            if (num == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_01, t.position, false);
            } else if (num == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_02, t.position, false);
            } else if (num == 3) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_03, t.position, false);
            } else if (num == 4) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.meele_flesh_impact_04, t.position, false);
            }
        }
    }

    /// <summary>
    /// Returns the Sound from PlaySound so the caller can keep the charge clip. The element checks
    /// run first, in the order Cold, Electric, Pyro, Heal. isFly is consulted only when elementType
    /// is none of those four.
    /// </summary>
    public Sound MageCharge(Transform t, Enemy.SpecialAttack elementType, bool isSpread = false, bool isFly = false) {
        if (elementType == Enemy.SpecialAttack.Cold) {
            // For Cold, SystemRand(50) chooses between the two cold clips. Each branch returns
            // straight away, so no later check runs.
            if (OgreUltis.SystemRand(50)) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.cold_elemental, t.position, false);
            }
            return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.cold_elemental_alternative, t.position, false);
        } else if (elementType == Enemy.SpecialAttack.Electric) {
            // Electric is the only element here that passes a fourth argument, 1F.
            return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.asura_electric_charge, t.position, false, 1F);
        } else if (elementType == Enemy.SpecialAttack.Pyro) {
            return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.fire_elemental, t.position, false);
        } else if (elementType == Enemy.SpecialAttack.Heal) {
            return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.heal_elemental, t.position, false);
        } else if (isFly) {
            int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
            if (num == 1) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ColdElemental, t, false);
            } else if (num == 2) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ColdElemental, t, false);
            } else if (num == 3) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ColdElemental, t, false);
            }
        }
        // Reached when elementType matched none of the four elements and no branch returned. The
        // caller then gets null and nothing has played.
        return null;
    }

    public void Dash(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.wind_elemental_03, t.position, false);
    }

    public void MagePyroShoot(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.FireElemental, t.position, false);
    }

    public void MageFrostShoot(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ColdElemental, t.position, false);
    }

    /// <summary>
    /// MageImpact also calls this for the Cold element. PlaySound's result is dropped here, so
    /// neither this method nor MageImpact returns it.
    /// </summary>
    public void ColdImpact(Transform t) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.cold_impact_01, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.cold_impact_02, t.position, false);
        }
    }

    /// <summary>
    /// MageImpact calls this for Pyro. Like ColdImpact, it discards PlaySound's result.
    /// </summary>
    public void FireImpact(Transform t) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.fire_impact_01, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.fire_impact_02, t.position, false);
        }
    }

    public void VarjunCharge(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowCharge, t.position, false);
    }

    /// <summary>
    /// Seven-way pick: a roll of 5 plays VarjunaArrowShoot05. To widen the set, raise the upper
    /// bound and add a matching branch, because a value without a branch plays nothing.
    /// </summary>
    public void VarjunShoot(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 7);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot05, t.position, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot06, t.position, false);
        } else if (num == 7) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowShoot07, t.position, false);
        }
    }

    /// <summary>
    /// Returns a Sound only from the stone branch. The Cold, Electric and Pyro branches play a clip
    /// but fall through to return null, because ColdImpact, FireImpact and the inline electric
    /// calls discard PlaySound's result. stone is consulted only for other element types, so a Pyro
    /// impact with stone true still plays the fire clip and returns null.
    /// </summary>
    public Sound MageImpact(Transform t, Enemy.SpecialAttack elementType, bool stone = false) {
        if (elementType == Enemy.SpecialAttack.Cold) {
            ColdImpact(t);
        } else if (elementType == Enemy.SpecialAttack.Electric) {
            // Electric impact uses the same 50/50 pattern as ColdImpact and FireImpact, but inline
            // instead of through a helper method.
            if (OgreUltis.SystemRand(50)) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.electric_impact_01, t.position, false);
            } else {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.electric_impact_02, t.position, false);
            }
        } else if (elementType == Enemy.SpecialAttack.Pyro) {
            FireImpact(t);
        } else if (stone) {
            // Each stone roll returns immediately, so a roll of 2 returns the Sound for
            // stone_impact_02 and skips the final return null.
            int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
            if (num == 1) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.stone_impact_01, t.position, false);
            }
            if (num == 2) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.stone_impact_02, t.position, false);
            }
            if (num == 3) {
                return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.stone_impact_03, t.position, false);
            }
        }
        return null;
    }

    /// <summary>
    /// e defaults to null, and the null check runs before GetUnitName(). Callers may therefore omit
    /// the enemy and get the stone-wall clip. Only an enemy whose unit name is ArcherBoss switches
    /// to the two Varjuna hit clips.
    /// </summary>
    public void ArrowWallImpact(Transform t, Enemy e = null) {
        if (e != null && e.GetUnitName() == EnemyEnums.EnemyEnum.ArcherBoss) {
            int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
            if (num == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowHit01, t.position, false);
            } else if (num == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VarjunaArrowHit02, t.position, false);
            }
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_stonewall, t.position, false);
        }
    }

    /// <summary>
    /// The surface is taken from the arguments: isShield wins over isArmored, and flesh plays when
    /// both are false. ArrowImpact(t) binds to the one-parameter overload further down instead,
    /// because isArmored here has no default. ArrowImpact(t, true) binds here with isShield false
    /// and plays range_missile_impact_metal.
    /// </summary>
    public void ArrowImpact(Transform t, bool isArmored, bool isShield = false) {
        if (isShield) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_shield, t.position, false);
        } else if (isArmored) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_metal, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_flesh, t.position, false);
        }
    }

    /// <summary>
    /// The draw sound chooses between two archer_ready clips with SystemRand(50). RangeShoot below
    /// then chooses one of three archer_shoot clips with a 1–3 roll.
    /// </summary>
    public void RangePull(Transform t) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.archer_ready_01, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.archer_ready_02, t.position, false);
        }
    }

    public void RangeShoot(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.archer_shoot_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.archer_shoot_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.archer_shoot_03, t.position, false);
        }
    }

    /// <summary>
    /// Routes to the player's SFX object instead of SFXHandler.
    /// Player.player.GetSFX().HailFireImpact() takes no position, so this method and GroundSmash
    /// play the same thing with no location passed and need Player.player to be set.
    /// </summary>
    public void BolderSmash() {
        Player.player.GetSFX().HailFireImpact();
    }

    public void GroundSmash() {
        Player.player.GetSFX().HailFireImpact();
    }

    /// <summary>
    /// Uses the same two-clip sword slash pattern as HammerWoosh, which has its own pair.
    /// </summary>
    public void Woosh(Transform t) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.sword_slash_01, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.sword_slash_02, t.position, false);
        }
    }

    /// <summary>
    /// Picks one of three Hathira axe slash clips by a 1–3 roll.
    /// </summary>
    public void AxeSlash(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Axe_Slash_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Axe_Slash_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Axe_Slash_03, t.position, false);
        }
    }

    /// <summary>
    /// FrostCharge calls this method as well, so changing the HathiraCharge set here changes both
    /// charges. A roll of 7 plays HathiraCharge07.
    /// </summary>
    public void PyroCharge(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 7);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge05, t.position, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge06, t.position, false);
        } else if (num == 7) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraCharge07, t.position, false);
        }
    }

    public void NagaMeleeAttack(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaMeleeAttack01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaMeleeAttack02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaMeleeAttack03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaMeleeAttack04, t.position, false);
        }
    }

    /// <summary>
    /// Pick, throw and splatter are three separate calls, each with its own roll: two pick clips
    /// here, two throw clips in NagaSupportThrow and four splatter clips in
    /// NagaSupportColdSplatter.
    /// </summary>
    public void NagaSupportPick(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowPick01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowPick02, t.position, false);
        }
    }

    public void NagaSupportThrow(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowThrow01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowThrow02, t.position, false);
        }
    }

    public void NagaSupportColdSplatter(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowSplatter01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowSplatter02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowSplatter03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaColdSupportPickAndThrowSplatter04, t.position, false);
        }
    }

    /// <summary>
    /// TotemBuffHit and TotemHit draw from separate two-clip sets, TotemHit2_ and TotemHit1_. Keep
    /// the two apart when adding clips.
    /// </summary>
    public void TotemBuffHit(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.TotemHit2_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.TotemHit2_02, t.position, false);
        }
    }
    /// <summary>
    /// The two destroy methods each play one fixed clip with no roll: metal for the buff totem and
    /// stone for the plain totem.
    /// </summary>
    public void TotemBuffDestroy(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.TotemDestroyMetal01, t.position, false);
    }
    public void TotemDestroy(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.TotemDestroyStone01, t.position, false);
    }
    public void TotemHit(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.TotemHit1_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.TotemHit1_02, t.position, false);
        }
    }

    /// <summary>
    /// Plays at the Transform itself, forwards loop as the third argument and passes 0.5F as the
    /// fourth. It returns the Sound, so a caller that sets loop to true keeps the handle; this
    /// class keeps no reference to it.
    /// </summary>
    public Sound MonkeyFire(Transform t, bool loop = false) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 1);
        if (num == 1) {
            return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyFireSetFire01, t, loop, 0.5F);
        }
        return null;
    }

    public void MonkeyBallHit(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyBallerHit, t.position, false);
    }
    public void MonkeyFireBurning(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyFireBurning, t.position, false);
    }


    /// <summary>
    /// The three trapper methods each play a single fixed clip at t.position, one per step of
    /// placing, rotating and activating the trap.
    /// </summary>
    public void MonkeyTrapperPlaceTrap(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyTrapperTrapPlace, t.position, false);
    }
    public void MonkeyTrapperRotate(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyTrapperRotate, t.position, false);
    }
    public void MonkeyTrapperTrapActivate(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyTrapperTrapActivate, t.position, false);
    }

    /// <summary>
    /// The anticipation and the tail attack are two separate calls. This one picks one of two
    /// anticipation clips, and MonkeyBasherTail picks one of three tail clips.
    /// </summary>
    public void MonkeyBasherAntiTail(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyBasherAnticipation01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyBasherAnticipation02, t.position, false);
        }
    }
    public void MonkeyBasherTail(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyBasherTailAttack01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyBasherTailAttack02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MonkeyBasherTailAttack03, t.position, false);
        }
    }

    /// <summary>
    /// Six-way pick: each value from 1 to 6 maps to Hathira_Pyro_shoot with the same suffix.
    /// </summary>
    public void PyroShoot(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 6);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Pyro_shoot_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Pyro_shoot_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Pyro_shoot_03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Pyro_shoot_04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Pyro_shoot_05, t.position, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Pyro_shoot_06, t.position, false);
        }
    }

    /// <summary>
    /// Picks from five block clips. ShieldDeflect and ShieldShatter below use their own Hathira
    /// shield clips, so a block, a deflect and a shatter never share a clip.
    /// </summary>
    public void ShieldBlock(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_shield_block_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_shield_block_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_shield_block_03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_shield_block_04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_shield_block_05, t.position, false);
        }
    }

    public void ShieldDeflect(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Shield_Projectile_Deflect_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Shield_Projectile_Deflect_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Shield_Projectile_Deflect_03, t.position, false);
        }
    }

    /// <summary>
    /// Seven-way pick over the glaive throw clips. GlaiveBounce below uses a separate three-clip
    /// wall-bounce set.
    /// </summary>
    public void GlaiveThrow(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 7);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow05, t.position, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow06, t.position, false);
        } else if (num == 7) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaGlaiverThrow07, t.position, false);
        }

    }

    public void GlaiveBounce(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Glaiver_Wall_Bounce_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Glaiver_Wall_Bounce_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Glaiver_Wall_Bounce_03, t.position, false);
        }
    }

    public void TotemPyroShoot(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Totem_Pyro_Shoot, t.position, false);
    }
    public void TotemColdShoot(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Totem_Cold_Shoot, t.position, false);
    }

    public void ShieldShatter(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_shield_shatter, t.position, false);
    }

    /// <summary>
    /// Delegates to PyroCharge, so the frost charge uses the seven HathiraCharge clips. FrostShoot
    /// below has its own three cold clips.
    /// </summary>
    public void FrostCharge(Transform t) {
        PyroCharge(t);
    }

    public void FrostShoot(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraColdShoot01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraColdShoot02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HathiraColdShoot03, t.position, false);
        }
    }

    /// <summary>
    /// Every footstep clip here gets the 0.25F fourth argument, unlike RandDevaFootStep and the
    /// Vanara footstep methods, which pass none.
    /// </summary>
    public void HathiraFootSteps(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Footsteps_01, t.position, false, 0.25F);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Footsteps_02, t.position, false, 0.25F);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Footsteps_03, t.position, false, 0.25F);
        }
    }

    public void HammerWoosh(Transform t) {
        if (OgreUltis.SystemRand(50)) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_woosh_01, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_woosh_02, t.position, false);
        }
    }

    /// <summary>
    /// Picks from four fire blast clips. MonkeyFireBlastDeath below plays its own single clip.
    /// </summary>
    public void MonkeyFireBlast(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Fire_Blast_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Fire_Blast_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Fire_Blast_03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Fire_Blast_04, t.position, false);
        }
    }

    public void MonkeyFireBlastDeath(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Fire_Blast_Death, t.position, false);
    }

    /// <summary>
    /// The jump down and jump up methods use separate sets, two clips and three clips respectively.
    /// </summary>
    public void MonkeyJumpDown(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Jump_Down_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Jump_Down_02, t.position, false);
        }
    }

    public void MonkeyJumpUp(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Jump_Up_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Jump_Up_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Monkey_Mage_Jump_Up_03, t.position, false);
        }
    }

    /// <summary>
    /// Picks from six human footstep clips. The Vanara variants below split front and back steps
    /// into two separate four-clip sets, and callers choose one by calling the matching method.
    /// </summary>
    public void RandDevaFootStep(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 6);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.footsteps_human_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.footsteps_human_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.footsteps_human_03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.footsteps_human_04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.footsteps_human_05, t.position, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.footsteps_human_06, t.position, false);
        }
    }

    public void RandVanaraFootStepFront(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_01_front, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_02_front, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_03_front, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_04_front, t.position, false);
        }
    }

    public void RandVanaraFootStepBack(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_01_back, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_02_back, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_03_back, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.vanaras_footsteps_04_back, t.position, false);
        }
    }

    /// <summary>
    /// Picks from three heavy body-fall clips. HathiraBodyFall uses the Body_Thud set instead, and
    /// BodyFall below mixes light and medium clips.
    /// </summary>
    public void BodyFallHeavy(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_heavy_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_heavy_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_heavy_03, t.position, false);
        }
    }

    public void HathiraBodyFall(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Body_Thud_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Body_Thud_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Body_Thud_03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Body_Thud_04, t.position, false);
        }
    }

    /// <summary>
    /// Uses two nested rolls. The first, 1 or 2, chooses the light or medium set, and the second, 1
    /// to 3, chooses within that set. For example, num 2 followed by num4 3 plays
    /// body_fall_medium_03.
    /// </summary>
    public void BodyFall(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            // num4 is declared in both branches. This is legal because each branch body is its own
            // block scope.
            int num4 = OgreUltis.SystemRandValueMaxInclusive(1, 3);
            if (num4 == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_light_01, t.position, false);
            } else if (num4 == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_light_02, t.position, false);
            } else if (num4 == 3) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_light_03, t.position, false);
            }
        } else if (num == 2) {
            int num4 = OgreUltis.SystemRandValueMaxInclusive(1, 3);
            if (num4 == 1) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_medium_01, t.position, false);
            } else if (num4 == 2) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_medium_02, t.position, false);
            } else if (num4 == 3) {
                SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.body_fall_medium_03, t.position, false);
            }
        }
    }

    /// <summary>
    /// One method covers both phases of the shockwave: impact true plays the shatter impact and
    /// false plays the charge.
    /// </summary>
    public void InfantryBossSpellShockwave(Transform t, bool impact) {
        if (impact) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_earth_shatter_impact, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_earth_shatter_charge, t.position, false);
        }
    }

    /// <summary>
    /// rotation chooses the clip: true plays bola_rotation and false plays bola_swirl.
    /// </summary>
    public void BolaThrow(Transform t, bool rotation) {
        if (rotation) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.bola_rotation, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.bola_swirl, t.position, false);
        }
    }

    /// <summary>
    /// Passes true as the third argument, where most calls here pass false, and returns the Sound.
    /// This class keeps no reference to it, so the returned Sound is the caller's only handle to
    /// this clip.
    /// </summary>
    public Sound InfantryBossHammerThrow(Transform t) {
        return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.mahabala_hammer_throw_charge, t.position, true);
    }

    public void ElephantBossGroundPunch(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantMeleeBossGroundPunch01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantMeleeBossGroundPunch02, t.position, false);
        }
    }

    public void ElephantMeleeBossGroundSlam(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantMeleeBossGroundSlam, t.position, false);
    }

    /// <summary>
    /// Seven-way pick over the elephant boss swing clips. A roll of 1 plays
    /// ElephantBossMeleeSwing01.
    /// </summary>
    public void ElephantMeleeSwing(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 7);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing04, t.position, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing05, t.position, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing06, t.position, false);
        } else if (num == 7) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossMeleeSwing07, t.position, false);
        }
    }

    /// <summary>
    /// Picks from two punch-charge clips. ElephantBossGroundPunch above picks from two matching
    /// punch clips.
    /// </summary>
    public void ElephantMeleeBossPunchCharge(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantMeleeBossGroundPunchCharge01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantMeleeBossGroundPunchCharge02, t.position, false);
        }
    }

    /// <summary>
    /// Uses the same four HasiramaMeteorShower clips as HasiramaMeteorShower below, but passes
    /// t.position, a copy taken at call time, where that method passes the Transform itself.
    /// </summary>
    public void FireHitImpact(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower03, t.position, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower04, t.position, false);
        }
    }

    /// <summary>
    /// From here on, many methods pass the Transform t rather than t.position, which selects the
    /// PlaySound overload that takes a Transform. These calls do not read t's position themselves.
    /// </summary>
    public void HasiramaMeteorShower(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower03, t, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaMeteorShower04, t, false);
        }
    }

    public void ElephantHammerSlam(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantMeleeGroundSlam, t, false);
    }

    public void HasiramaFlareAttack(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaFlareAttack01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaFlareAttack02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.HasiramaFlareAttack03, t, false);
        }
    }

    /// <summary>
    /// Six-way pick over the flyby clips, passed with the Transform rather than a position.
    /// </summary>
    public void ElephantBossJump(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 6);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFlyby01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFlyby02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFlyby03, t, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFlyby04, t, false);
        } else if (num == 5) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFlyby05, t, false);
        } else if (num == 6) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFlyby06, t, false);
        }
    }

    public void NagaBossSlash(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossSlash, t, false);
    }

    /// <summary>
    /// Picks from three spin-attack clips. NagaBossSlash above plays a single fixed clip.
    /// </summary>
    public void NagaBossSpinAttack(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossSpinAttack01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossSpinAttack02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossSpinAttack03, t, false);
        }
    }

    /// <summary>
    /// Teleport plays at t.position, unlike the neighbouring Naga boss methods, which pass t.
    /// </summary>
    public void Teleport(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossTeleport, t.position, false);
    }

    public void HealChargeLoop(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossHealChargeLooped, t.position, false);
    }

    public void NagaBossGlaiveCharge(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossGlaiveCharge01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossGlaiveCharge01, t, false);
        }
    }

    /// <summary>
    /// Four-way pick over the glaive attack clips, passed with the Transform.
    /// </summary>
    public void NagaBossGlaiveAttack(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossGlaiveAttack01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossGlaiveAttack02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossGlaiveAttack03, t, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaBossGlaiveAttack04, t, false);
        }
    }

    /// <summary>
    /// The dive attack and its anticipation use separate sets, four clips and three clips.
    /// </summary>
    public void MokeyMeleeBossDiveAttack(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAttack01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAttack02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAttack03, t, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAttack04, t, false);
        }
    }

    public void MokeyMeleeBossDiveAnticipation(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAnticipation01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAnticipation02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MokeyMeleeBossDiveAnticipation03, t, false);
        }
    }

    /// <summary>
    /// MouseRun and MouseSqueak each roll within their own set, four run clips and three squeak
    /// clips, and pass the Transform.
    /// </summary>
    public void MouseRun(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseRun01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseRun02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseRun03, t, false);
        } else if (num == 4) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseRun04, t, false);
        }
    }

    public void MouseSqueak(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseSqueak01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseSqueak02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.MouseSqueak03, t, false);
        }
    }

    /// <summary>
    /// The wall bang plays at t.position, while the dash footsteps and axe thump methods below pass
    /// t itself.
    /// </summary>
    public void ElephantBossDashBangOnWall(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossDashBangOnWall, t.position, false);
    }

    public void ElephantBossDashFootsteps(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossDashFootsteps01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossDashFootsteps02, t, false);
        }
    }

    public void ElephantBossDashAxeThump(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossDashAxeThump01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossDashAxeThump02, t, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossDashAxeThump03, t, false);
        }
    }

    public void ElephantBossStompGround(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossStompGround01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossStompGround02, t, false);

        }
    }

    /// <summary>
    /// The mine explode methods play at t.position, while ElephantRangeBossMineLaunch below passes
    /// t itself.
    /// </summary>
    public void ElephantRangeBossMineColdExplode(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantRangeBossMineColdExplode01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantRangeBossMineColdExplode02, t.position, false);
        }
    }

    public void ElephantRangeBossMineLaunch(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantRangeBossMineLaunch01, t, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantRangeBossMineLaunch02, t, false);
        }
    }

    public void ElephantRangeBossMineFireExplode(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantRangeBossMineFireExplode, t.position, false);
    }

    public void ElephantRangeBossMineHit(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantRangeBossMineHit, t.position, false);
    }

    public void ElephantBossFearAttackAsuraHit(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFearAttackAsuraHit, t.position, false);
    }

    public void ElephantBossFearAttackElephantSound(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFearAttackElephantSound, t.position, false);
    }

    /// <summary>
    /// In the fear attack, only the energy-release phase passes t. The Asura hit and elephant-sound
    /// phases above pass t.position.
    /// </summary>
    public void ElephantBossFearAttackEnergyRelease(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantBossFearAttackEnergyRelease, t, false);
    }

    public void LomashShieldBreak(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.LomashShieldBreakSound, t.position, false);
    }

    public void SpiritOrbsRelease(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.SpiritOrbsRelease, t.position, false);
    }

    public void SpiritOrbsCharge(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.SpiritOrbsCharge, t.position, false);
    }

    /// <summary>
    /// Returns the Sound for the orbs loop, with true as the third argument. SpiritOrbsTravelLoop
    /// below also passes true but returns void and passes t instead of t.position.
    /// </summary>
    public Sound SpiritOrbsLoop(Transform t) {
        return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.SpiritOrbsLoop, t.position, true);
    }

    public void SpiritOrbsTravelLoop(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.SpiritOrbsTravelLoop, t, true);
    }


    public void NagaMageBossBloodLustHit(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaMageBossBloodLustHit, t.position, false);
    }

    public void NagaMageBossBloodLustRelease(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.NagaMageBossBloodLustRelease, t.position, false);
    }

    /// <summary>
    /// The Vanara boss methods from here each either pick between two numbered clips with a 1–2
    /// roll or play a single fixed clip.
    /// </summary>
    public void VanaraMainBossGroundSlam(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossGroundSlam01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossGroundSlam02, t.position, false);
        }
    }

    public void VanaraMainBossPunch(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossPunch01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossPunch02, t.position, false);
        }
    }

    public void VanaraMainBossStoneHit(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossStoneHit01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossStoneHit02, t.position, false);
        }
    }

    public void VanaraMainBossSummonMonkeyBodyThud(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossSummonMonkeyBodyThud01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossSummonMonkeyBodyThud02, t.position, false);
        }
    }
    
    public void VanaraRangeBossSummonMonkeyChestThud(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraRangeBossSummonMonkeyChestThud01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraRangeBossSummonMonkeyChestThud02, t.position, false);
        }
    }

    public void VanaraMainbossTransformationGroundHit(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainbossTransformationGroundHit01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainbossTransformationGroundHit02, t.position, false);
        }
    }

    /// <summary>
    /// Three-way pick: a roll of 3 plays DevaMainBossMeteorStrike03.
    /// </summary>
    public void DevaMainBossMeteorStrike(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.DevaMainBossMeteorStrike01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.DevaMainBossMeteorStrike02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.DevaMainBossMeteorStrike03, t.position, false);
        }
    }

    public void VanaraMainBossStoneThrow(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossStoneThrow, t.position, false);
    }

    public void VanaraMainBossSummonMonkeyMonkeyCry(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossSummonMonkeyMonkeyCry, t.position, false);
    }

    public void VanaraRangeBossSummonMonkeyMonkeyCry(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraRangeBossSummonMonkeyMonkeyCry, t.position, false);
    }

    public void VanaraMainBossTransformationMonkeyScream(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossTransformationMonkeyScream, t.position, false);
    }

    public void VanaraMainBossTransformationTransform(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossTransformationTransform, t.position, false);
    }

    public void VanaraMainBossSoulFlying(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossSoulFlying, t, false);
    }

    public void VanaraMainBossSoulHit(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMainBossSoulHit, t.position, false);
    }

    public void VanaraMeleeBossDeathStomp(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMeleeBossDeathStomp, t.position, false);
    }

    public void VanaraMeleeBossDeathJump(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.VanaraMeleeBossDeathJump, t.position, false);
    }

    public void DevaMainBossFlareAttackCharge(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.DevaMainBossFlareAttackCharge, t.position, false);
    }

    public void DevaMainBossFlareAttackRelease(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.DevaMainBossFlareAttackRelease, t.position, false);
    }

    /// <summary>
    /// Passes 0.5F as the fourth argument, the same value used by MonkeyFire, Electrocute and most
    /// voice methods below.
    /// </summary>
    public void BahadurSoulLeavingEnemiesBody(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.BahadurSoulLeavingEnemiesBody, t.position, false, 0.5F);
    }

    public void ElephantTornadoSpinAttackCharge(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantTornadoSpinAttackCharge, t.position, false);
    }

    /// <summary>
    /// The charge above plays one fixed clip. The spin itself picks one of three clips on each
    /// call.
    /// </summary>
    public void ElephantTornadoSpinAttackSpin(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantTornadoSpinAttackSpin01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantTornadoSpinAttackSpin02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.ElephantTornadoSpinAttackSpin03, t.position, false);
        }
    }

    /// <summary>
    /// Shares the hammer_impact_01–03 set with InfantryHammerHit and the Hammer branch of
    /// EnemyMeleeImpact, so changes to those clips affect all three.
    /// </summary>
    public void ElephantHammerImpact(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_02, t.position, false);
        } else if (num == 3) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hammer_impact_03, t.position, false);
        }
    }


    /// <summary>
    /// The boss death and anticipation methods call SFXHandler.sfx.Play with only the clip name.
    /// They take no arguments and pass no position or Transform, so they can be invoked without a
    /// scene object.
    /// </summary>
    public void DevaBossDeath() {
        SFXHandler.sfx.Play(SoundLibrary.SFX.Name.DevaBossDeath);
    }
    public void HathiraBossDeath() {
        SFXHandler.sfx.Play(SoundLibrary.SFX.Name.HathiraBossDeath);
    }
    public void NagaBossDeath() {
        SFXHandler.sfx.Play(SoundLibrary.SFX.Name.NagaBossDeath);
    }
    public void VanaraBossDeath() {
        SFXHandler.sfx.Play(SoundLibrary.SFX.Name.VanaraBossDeath);
    }

    public void VanaraBossDeathAnticipation() {
        SFXHandler.sfx.Play(SoundLibrary.SFX.Name.VanaraBossDeathAnticipation);
    }
    public void HathiraBossDeathAnticipation() {
        SFXHandler.sfx.Play(SoundLibrary.SFX.Name.HathiraBossDeathAnticipation);
    }

    /// <summary>
    /// Two-way pick over the poison clips at t.position.
    /// </summary>
    public void PoisonEffect(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.PoisonEffect01, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.PoisonEffect02, t.position, false);
        }
    }

    /// <summary>
    /// Both rolls pass 0.25F as the fourth argument: a roll of 1 plays Pot_Break3 and a roll of 2
    /// plays Pot_Break2.
    /// </summary>
    public void PotBreak(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Pot_Break3, t.position, false, 0.25F);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Pot_Break2, t.position, false, 0.25F);
        }
    }

    public void BonFireBreak(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.BonFireBreak, t.position, false);
    }
    /// <summary>
    /// A hit picks between two clips, while BonFireBreak above always plays its single clip.
    /// </summary>
    public void BonFireHit(Transform t) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        if (num == 1) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.BonFireHit1, t.position, false);
        } else if (num == 2) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.BonFireHit2, t.position, false);
        }
    }

    /// <summary>
    /// Plays two clips in one call, the crackling and then the thunderclap. Both go through
    /// PlayOnlyOneSound instead of PlaySound, and both pass 0.5F as the fourth argument.
    /// </summary>
    public void Electrocute(Transform t) {
        SFXHandler.sfx.PlayOnlyOneSound(SoundLibrary.SFX.Name.asura_electrocute_crackling, t.position, false, 0.5F);
        SFXHandler.sfx.PlayOnlyOneSound(SoundLibrary.SFX.Name.asura_electrocute_thunderclap, t.position, false, 0.5F);

    }

    /// <summary>
    /// Starts SpiritOrbsReleaseWindEffect with true as the third argument and keeps no Sound.
    /// LomashHoverStop ends it by passing the same clip name to StopChannel, so the two methods
    /// must name the same SFX.Name member.
    /// </summary>
    public void LomashHover(Transform t) {
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.SpiritOrbsReleaseWindEffect, t.position, true);
    }

    public void LomashHoverStop() {
        SFXHandler.sfx.StopChannel(SoundLibrary.SFX.Name.SpiritOrbsReleaseWindEffect);
    }

    /// <summary>
    /// Plays the same three clips as the overload above, but takes the surface from global player
    /// state: IsShieldActive() first, then IsArmorEquipped(), otherwise flesh. This overload is
    /// chosen whenever only a Transform is passed.
    /// </summary>
    public void ArrowImpact(Transform t) {
        if (Player.player.IsShieldActive()) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_shield, t.position, false);
        } else if (ArmoryManager.aManager.IsArmorEquipped()) {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_metal, t.position, false);
        } else {
            SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.range_missile_impact_flesh, t.position, false);
        }
    }



    /// <summary>
    /// Builds the clip key as text. The enum member's ToString() gives its name, and appending the
    /// roll gives, for example, Deva_Attack_3 for a roll of 3; this is passed to the string
    /// overload of PlaySound. The fifth argument is drawn by SystemRandFloat with bounds 0.1F and
    /// _pitch, so the default _pitch of 1 gives bounds 0.1F and 1. The voice methods below follow
    /// this shape.
    /// </summary>
    public void DevaAttack(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Deva_Attack_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    /// <summary>
    /// This is the only Deva voice method that returns its Sound. The key is built the same way,
    /// for example Deva_Chant_5 for a roll of 5.
    /// </summary>
    public Sound DevaChant(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        return SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Deva_Chant_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void DevaDeath(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Deva_Death_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void DevaHit(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Deva_Hit_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void DevaTaunt(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Deva_Angry_Taunt_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    /// <summary>
    /// The Hathira voice methods use 0.2F as the lower bound of the random fifth argument, where
    /// the Deva, Naga and Vanara methods use 0.1F.
    /// </summary>
    public void HathiraTaunt(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Alert_Taunt_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.2F, _pitch));
    }
    public void HathiraAttack(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Attack_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.2F, _pitch));
    }
    public void HathiraDeath(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Death_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.2F, _pitch));
    }
    public void HathiraHit(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Hit_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.2F, _pitch));
    }
    /// <summary>
    /// The idle sets are smaller, three clips here and four for Vanara, and pass 0.25F instead of
    /// 0.5F as the fourth argument.
    /// </summary>
    public void HathiraIdle(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Hathira_Idle_.ToString() + num, t.position, false, 0.25F, OgreUltis.SystemRandFloat(0.2F, _pitch));
    }
    public void NagaTaunt(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Angry_Taunt_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void NagaAttack(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Attack_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    /// <summary>
    /// Rolls only 1 to 2, so the key is Naga_Chant_1 or Naga_Chant_2.
    /// </summary>
    public void NagaSupportChant(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 2);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Chant_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void NagaDeath(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Death_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void NagaHit(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Naga_Hit_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void VanaraTaunt(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Vanara_Alert_Taunt_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void VanaraDeath(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Vanara_Death_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void VanaraAttack(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Vanara_Attack_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void VanaraHit(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 5);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Vanara_Hit_.ToString() + num, t.position, false, 0.5F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    public void VanaraIdle(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 4);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.Vanara_Idle_.ToString() + num, t.position, false, 0.25F, OgreUltis.SystemRandFloat(0.1F, _pitch));
    }
    /// <summary>
    /// The Hasirama methods pass _pitch straight through as the fifth argument instead of a random
    /// value, so with the default every call gets exactly 1. Taunt passes 0.5F as the fourth
    /// argument, while attack, chant, death and hit pass 1. Each of these sets rolls 1 to 10 except
    /// chant.
    /// </summary>
    public void HasiramaTaunt(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 10);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hasirama_angry_taunt_.ToString() + num, t.position, false, 0.5F, _pitch);
    }
    public void HasiramaAttack(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 10);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hasirama_attack_.ToString() + num, t.position, false, 1, _pitch);
    }
    /// <summary>
    /// Rolls 1 to 14, so the keys run from hasirama_chant_1 to hasirama_chant_14.
    /// </summary>
    public void HasiramaChant(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 14);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hasirama_chant_.ToString() + num, t.position, false, 1, _pitch);
    }
    public void HasiramaDeath(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 10);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hasirama_death_.ToString() + num, t.position, false, 1, _pitch);
    }
    public void HasiramaHit(Transform t, float _pitch = 1) {
        int num = OgreUltis.SystemRandValueMaxInclusive(1, 10);
        SFXHandler.sfx.PlaySound(SoundLibrary.SFX.Name.hasirama_hit_.ToString() + num, t.position, false, 1, _pitch);
    }
}
