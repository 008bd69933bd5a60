/*
 * Extends CharStats with boss-only tuning: attack animation speeds 3 to 7, timing and damage
 * values, a summon interval range and four attack speed boosts. The two overridden getters map a
 * 1-based index to these fields, and RandomSummon draws a summon delay between minSummonTime and
 * maxSummonTime.
 */
using UnityEngine;

public class BossCharStats : CharStats {
	[Tooltip("Mahabala: Move Attack Swing \nLomash: Ulti Cast \nYodimba: LeapAttack \nZelnad: Boomerang \nRokLar: DemonAttack1 \nHeramba: Attack \nGanza: Attack \nGhorayak: IceShot \nJagdamba: Attack3 \nBadra: Summon \nHasirama: Blink Strike")]
	//Attack3
	public float attackAnimSpeed3 = -1;
	[Tooltip("Mahabala: Hammer Throw \nRokLar: DemonAttack2 \nHeramba: Attack \nGanza: Shout \nGhorayak: MultiShot \nJagdamba: FurySpin \nBadra: BloodLust \nHasirama: Mage Attack")]
	//Attack4
	public float attackAnimSpeed4 = -1;
	[Tooltip("Mahabala: Shockwave \nRokLar: Throw \nHeramba: Tremour \nGanza: RatSummon \nJagdamba: LifeLeech \nHasirama: Mage Attack2")]
	//Attack5
	public float attackAnimSpeed5 = -1;
	[Tooltip("Mahabala: Sword Dash \nRokLar: BolderShower \nHeramba: BossJump \nGanza: Charge \nJagdamba: ChakraAttack \nHasirama: Beam Cannon")]
	//Attack6
	public float attackAnimSpeed6 = -1;
	[Tooltip("Heramba: HammerTime \nGanza: Jump \nHasirama: Fire Rain")]
	//Attack7
	public float attackAnimSpeed7 = -1;


	[Header("Boss Stats")]
	public float lockDelay = -1;
	public float dropDelay = -1;
	public float damageRange1 = -1;
	public float damageRange2 = -1;
	public float damageRange3 = -1;
	public float chargeDuration = -1;

    [Header("Summon Time")]
    public int minSummonTime = 15;
    public int maxSummonTime = 30;

    [Header("Attack Speed Boost")]
    public float attack1SpeedBoost = -1;
    public float attack2SpeedBoost = -1;
    public float attack3SpeedBoost = -1;
    public float attack4SpeedBoost = -1;

    /// <summary>
    /// Each call draws a fresh random value rather than reusing an earlier one.
    /// </summary>
    public int RandomSummon()
    {
        return TelriTor.OgreUltis.SystemRandValue(minSummonTime, maxSummonTime);
    }

    /// <summary>
    /// Indices 1 to 4 select a boost field; any other index, such as 0 or 5, returns 1.
    /// </summary>
    public override float GetAttackAnimSpeedBoost(int index)
    {
        if (index == 1)
            return attack1SpeedBoost;
        if (index == 2)
            return attack2SpeedBoost;
        if (index == 3)
            return attack3SpeedBoost;
        if (index == 4)
            return attack4SpeedBoost;
        return 1;
    }

	//Get attack speed
	public override float GetAttackAnimSpeed(int index = 1){
		// Indices 1 and 2 read fields inherited from CharStats; 7 and every value outside 1 to 6,
		// such as 0 or 8, fall through to attackAnimSpeed7.
		if (index == 1)
			return attackAnimSpeed1;
		else if (index == 2)
			return attackAnimSpeed2;
		else if (index == 3)
			return attackAnimSpeed3;
		else if (index == 4)
			return attackAnimSpeed4;
		else if (index == 5)
			return attackAnimSpeed5;
		else if (index == 6)
			return attackAnimSpeed6;
		return attackAnimSpeed7;
	}
}
