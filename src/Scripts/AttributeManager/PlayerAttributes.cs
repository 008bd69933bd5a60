/*
 * Holds the player's combat attributes. Getters combine run-time amounts with AsuraStats' starting
 * stat, and some also use ArmoryManager, PlayerProgression and Player state. Many setters add the
 * assigned value instead of replacing it, so `X = 5` raises X by 5. Others overwrite, and a few
 * scale, clamp or ignore the value. Sums such as BuffDamage, Health and QuiverCap read several
 * other properties, so they can change without any setter running. Chance effects are CountStat
 * counters created by Init* methods; their roll methods return false until the matching Init* has
 * run.
 */
using UnityEngine;

public class PlayerAttributes
{
	/// <summary>
	/// Starting agility before any Agility writes. Reads go through the Agility getter's clamp, so
	/// the value seen can differ from 6 depending on MinMS and MaxMS.
	/// </summary>
	private float agility = 6;

	/// <summary>
	/// Hold only the extra poison and burn amounts gained during play. GetPoison and GetBurn add
	/// the starting stat on top when read.
	/// </summary>
	private Stat poison, burn;

	/// <summary>
	/// Both Stat objects must exist before any Get or Set call, because those methods read and
	/// write their fields directly.
	/// </summary>
	public PlayerAttributes()
	{
		poison = new Stat();
		burn = new Stat();
	}
	
	public Stat GetPoison()
	{
		// A new Stat is built on every call, so a caller can change the returned object without
		// touching the stored poison accumulator.
		Stat stat = new Stat();
		// Each field is the starting poison value plus the accumulated extra. For example,
		// starting damage 3 plus accumulated 2 gives 5.
		stat.damage = AsuraStats.stats.GetStartingStat().GetPoison().damage + poison.damage;
		stat.duration = AsuraStats.stats.GetStartingStat().GetPoison().duration + poison.duration;
		return stat;
	}
	
	public Stat GetBurn()
	{
		// Works like GetPoison, using the starting burn values and the burn accumulator.
		Stat stat = new Stat();
		stat.damage = AsuraStats.stats.GetStartingStat().GetBurn().damage + burn.damage;
		stat.duration = AsuraStats.stats.GetStartingStat().GetBurn().duration + burn.duration;
		return stat;
	}
	
	/// <summary>
	/// Adds rather than replaces: each field grows by the given value times addStat. For example,
	/// damage 4 with addStat 2 adds 8, and addStat -1 removes a Stat added earlier.
	/// </summary>
	public void SetPoison(Stat _stat, int addStat=1)
	{
		poison.damage += _stat.damage*addStat;
		poison.duration += _stat.duration*addStat;
	}
	
	/// <summary>
	/// Works like SetPoison, with the same additive behavior, on the burn accumulator.
	/// </summary>
	public void SetBurn(Stat _stat, int addStat=1)
	{
		burn.damage += _stat.damage*addStat;
		burn.duration += _stat.duration*addStat;
	}

	private float meleeAttackSpeed;

	public float MeleeAttackSpeed
	{
		get
		{
			return meleeAttackSpeed;
		}
		
		set
		{
			meleeAttackSpeed = value;
		}
	}

	/// <summary>
	/// Raw melee speed plus the melee bonus, clamped to [1, 2]. For example, 0.8 + 0.5 gives 1.3,
	/// 1.7 + 0.6 = 2.3 becomes 2, and 0.5 + 0 becomes 1.
	/// </summary>
	public float GetMeleeAS
	{
		get
		{
			float AS = Mathf.Clamp((float)(MeleeAttackSpeed+MeleeAttackSpeedBonus),1,2);
			return AS;
		}
	}
	
	private float rangeAttackSpeed;

	public float RangeAttackSpeed
	{
		get
		{
			return rangeAttackSpeed;
		}
		
		set
		{
			rangeAttackSpeed = value;
		}
	}
	
	/// <summary>
	/// Subtracts the ranged bonus from the raw speed with no clamp, so a larger bonus gives a
	/// smaller result. For example, 1.5 - 0.3 gives 1.2.
	/// </summary>
	public float GetRangeAS
	{
		get
		{
			return RangeAttackSpeed - RangeAttackSpeedBonus;
		}
	}
	
	private float attackSpeedBonus;
	
	/// <summary>
	/// The setter accumulates: assigning 0.2 twice leaves 0.4. To bring the field back to zero,
	/// assign the negative of its current value.
	/// </summary>
	public float AttackSpeedBonus
	{
		get 
		{
			return attackSpeedBonus;
		}
		set
		{
			attackSpeedBonus += value;
		}
	}
	
	private float meleeAttackSpeedBonus;
	
	/// <summary>
	/// Feeds GetMeleeAS. Writes add to the stored bonus.
	/// </summary>
	public float MeleeAttackSpeedBonus
	{
		get 
		{
			return meleeAttackSpeedBonus;
		}
		set
		{
			meleeAttackSpeedBonus += value;
		}
	}
	
	private float rangeAttackSpeedBonus;
	
	/// <summary>
	/// Feeds GetRangeAS, where it is subtracted. Writes add to the stored bonus.
	/// </summary>
	public float RangeAttackSpeedBonus
	{
		get 
		{
			return rangeAttackSpeedBonus;
		}
		set
		{
			rangeAttackSpeedBonus += value;
		}
	}

	/// <summary>
	/// Sums eleven buffs into one flat damage bonus. Several terms are computed when read:
	/// MagicBlade's cap, BAHpDamage from lost HP, per-armor and per-level scaling, and stamina
	/// scaling.
	/// </summary>
	public float BuffDamage()
	{
		return MagicBlade+Tyaag+BAHpDamage+BonusDmgPerArmor+UnfairAdvantage+Ardhar+AnkhDmgBoost+DamageSteal+LevelDamage+(StaminaDmg)+DmgGainFromWeaponDestroyed;
	}

	private float rangeDamage;

	/// <summary>
	/// The getter adds the starting ranged damage and the setter accumulates into the extra, so the
	/// stored field never contains the starting amount.
	/// </summary>
	public float RangeDamage
	{
		get
		{
			return rangeDamage + AsuraStats.stats.GetStartingStat().rangeDamage;
		}
		set
		{
			rangeDamage += value;
		}
	}

	private float mageDamage;

	public float MageDamage
	{
		get
		{
			return mageDamage + AsuraStats.stats.GetStartingStat().magicDamage;
		}
		set
		{
			mageDamage += value;
		}
	}

	private float meleeDamage;

	public float MeleeDamage
	{
		get
		{
			return meleeDamage + AsuraStats.stats.GetStartingStat().meleeDamage;
		}
		set
		{
			meleeDamage += value;
		}
	}
	/// <summary>
	/// Adds the starting melee damage, the same base MeleeDamage uses, to its own separately
	/// accumulated value.
	/// </summary>
	private float meleeDmgRange;

	public float MeleeDmgRange
	{
		get
		{
			return meleeDmgRange + AsuraStats.stats.GetStartingStat().meleeDamage;
		}
		set
		{
			meleeDmgRange += value;
		}
	}
	/// <summary>
	/// Uses the starting ranged damage as its base, like RangeDamage, on its own accumulated field.
	/// </summary>
	private float rangeDmgRange;

	public float RangeDmgRange
	{
		get
		{
			return rangeDmgRange + AsuraStats.stats.GetStartingStat().rangeDamage;
		}
		set
		{
			rangeDmgRange += value;
		}
	}

	private float mageDmgRange;

	public float MageDmgRange
	{
		get
		{
			return mageDmgRange + AsuraStats.stats.GetStartingStat().magicDamage;
		}
		set
		{
			mageDmgRange += value;
		}
	}
	
	private float health;

	/// <summary>
	/// Total health is the accumulated base plus per-armour bonus, starting health, Mastiksh boost,
	/// BonusHealth and per-level health. The setter only adds to the first of these terms.
	/// </summary>
	public float Health
	{
		get
		{
			return health + BonusHPPerArmour + AsuraStats.stats.GetStartingStat().health + MastikshHealthBoost + BonusHealth + LevelHealth;
		}
		set
		{
			health += value;
		}
	}
	
	private float bonusHealth;
	
	public float BonusHealth
	{
		get
		{
			return bonusHealth;
		}
		set
		{
			bonusHealth = value;
		}
	}
	
	/// <summary>
	/// Reads clamp the stored agility between AsuraStats' MinMS and MaxMS, but the stored value
	/// itself is never clamped.
	/// </summary>
	public float Agility
	{
		get
		{
			return Mathf.Clamp(agility, AsuraStats.stats.MinMS, AsuraStats.stats.MaxMS);
		}
		set
		{
			// The value is treated as a percentage of MSDiff and added. For example, 50 with
			// MSDiff 4 adds 2. Because storage is unclamped, gains past MaxMS must be undone
			// before a decrease shows up in reads.
			agility += (value/100)*AsuraStats.stats.MSDiff;
		}
	}
	
	private int spellBonus;
	
	public int SpellBonus
	{
		get
		{
			return spellBonus;
		}
		set
		{
			spellBonus += value;
		}
	}
	
	private float boostHP;
	
	public float BoostHP
	{
		get
		{
			return boostHP;
		}
		set
		{
			boostHP = value;
		}
	}
	
	private float piercingDamage;
	
	/// <summary>
	/// Backed by the piercingDamage field. Writes accumulate.
	/// </summary>
	public float BonusDmgToMelee
	{
		get
		{
			return piercingDamage;
		}
		set
		{
			piercingDamage += value;
		}
	}

	private float critical;

	public float Critical
	{
		get
		{
			return critical;
		}
		set
		{
			critical += value;
		}
	}
	
	
	private float luck;
	
	public float Luck
	{
		get
		{
			return luck;
		}
		set
		{
			luck += value;
		}
	}
	
	private int quiverCap;
	
	public int QuiverCap
	{
		get
		{
			// Sum of the accumulated extra, RangeQuivers, starting quivers and ArmoryManager's
			// quivers. The result follows ArmoryManager.GetQuivers whenever that changes.
			return quiverCap+RangeQuivers+AsuraStats.stats.GetStartingStat().quivers+ArmoryManager.aManager.GetQuivers();
		}
		set
		{
			quiverCap += value;
		}
	}
	
	/// <summary>
	/// Direct access to the same quiverCap field. Unlike QuiverCap, reads return only the extra and
	/// writes overwrite, which is how the accumulated amount is cleared.
	/// </summary>
	public int ResetQuiverCap
	{
		get
		{
			return quiverCap;
		}
		set
		{
			quiverCap = value;
		}
	}
	
	/// <summary>
	/// The setter ignores the assigned value and zeroes magicBlade. Within this class it is the
	/// only way to clear it, since MagicBlade's setter adds.
	/// </summary>
	public float ResetMagicBlade
	{
		set
		{
			magicBlade = 0;
		}
	}
	
	private float magicBlade;
	
	public float MagicBlade
	{
		get
		{
			float a  = magicBlade;
			float b = MagicBladeMaxDamage;
			// Returns the cap once the stored value reaches it. For example, stored 12 with max 10
			// reads 10, while the stored value can keep growing past the cap.
			if(a>=b) return b;
			
			return a;
		}
		set
		{
			magicBlade += value;
		}
	}
	
	private float magicBladeIncrease;
	
	public float MagicBladeIncrease
	{
		get
		{
			return magicBladeIncrease;
		}
		set
		{
			magicBladeIncrease = value;
		}
	}
	
	private float magicBladeMaxDmg;
	
	public float MagicBladeMaxDamage
	{
		get
		{
			return magicBladeMaxDmg;
		}
		set
		{
			magicBladeMaxDmg = value;
		}
	}
	
	private float magicBladeDuration;
	
	public float MagicBladeDuration
	{
		get
		{
			return magicBladeDuration;
		}
		set
		{
			magicBladeDuration = value;
		}
	}
	
	private float ardharIncrease;
	
	public float ArdharIncrease
	{
		get
		{
			return ardharIncrease;
		}
		set
		{
			ardharIncrease = value;
		}
	}
	
	private float ardharDuration;
	
	public float ArdharDuration
	{
		get
		{
			return ardharDuration;
		}
		set
		{
			ardharDuration = value;
		}
	}
	
	private float lifeSteal;
	
	public float LifeSteal
	{
		get
		{
			return lifeSteal;
		}
		set
		{
			lifeSteal = value;
		}
	}
	
	private float healAfterKillHP;
	
	/// <summary>
	/// Writes accumulate, unlike the neighbouring plain setters.
	/// </summary>
	public float HealAfterKillHP
	{
		get
		{
			return healAfterKillHP;
		}
		set
		{
			healAfterKillHP += value;
		}
	}
	
	private bool canUseShield;
	
	public bool CanUseShield
	{
		get
		{
			return canUseShield;
		}
		set
		{
			canUseShield = value;
		}
	}
	
	private float splitShotVal;
	
	/// <summary>
	/// SplitShotVal accumulates on write, while SplitShot below overwrites.
	/// </summary>
	public float SplitShotVal
	{
		get
		{
			return splitShotVal;
		}
		set
		{
			splitShotVal += value;
		}
	}
	
	private float splitShot;
	
	public float SplitShot
	{
		get
		{
			return splitShot;
		}
		set
		{
			splitShot = value;
		}
	}
	
	private float magicPiercing;
	
	/// <summary>
	/// Both MagicPiercing and MagicPiercingUpgrade accumulate on write.
	/// </summary>
	public float MagicPiercing
	{
		get
		{
			return magicPiercing;
		}
		set
		{
			magicPiercing += value;
		}
	}
	
	private float magicPiercingUpgrade;
	
	public float MagicPiercingUpgrade
	{
		get
		{
			return magicPiercingUpgrade;
		}
		set
		{
			magicPiercingUpgrade += value;
		}
	}
	
	private float piercing;
	
	/// <summary>
	/// Backed by the piercing field. Writes accumulate, as does PenetratingShotUpgrade.
	/// </summary>
	public float PenetratingShot
	{
		get
		{
			return piercing;
		}
		set
		{
			piercing += value;
		}
	}
	private float penetratingShotUpgrade;
	
	public float PenetratingShotUpgrade
	{
		get
		{
			return penetratingShotUpgrade;
		}
		set
		{
			penetratingShotUpgrade += value;
		}
	}
	
	private float decreasesEnemyHP;
	
	public float DecreasesEnemyHpSpell
	{
		get
		{
			return decreasesEnemyHP;
		}
		set
		{
			// Stores the assigned value divided by 100, turning a percentage into a fraction. For
			// example, 25 is stored as 0.25. It overwrites rather than adds.
			decreasesEnemyHP = value/100;
		}
	}
	
	private float decreasesBossHP;
	
	public float DecreasesBossHpSpell
	{
		get
		{
			return decreasesBossHP;
		}
		set
		{
			// Uses the same percentage-to-fraction conversion as DecreasesEnemyHpSpell, for
			// bosses.
			decreasesBossHP = value/100;
		}
	}
	
	
	private float bhasmaDuration;
	
	public float BhasmaDuration
	{
		get
		{
			return bhasmaDuration;
		}
		set
		{
			bhasmaDuration = value;
		}
	}
	
	private float meteorStrike;
	
	public float MeteorStrike
	{
		get
		{
			return meteorStrike;
		}
		set
		{
			meteorStrike = value;
		}
	}
	
	private float lingeringSpherule;
	
	public float LingeringSpherule
	{
		get
		{
			return lingeringSpherule;
		}
		set
		{
			lingeringSpherule = value;
		}
	}
	
	private float lingeringSpheruleBoss;
	
	public float LingeringSpheruleBoss
	{
		get
		{
			return lingeringSpheruleBoss;
		}
		set
		{
			lingeringSpheruleBoss = value;
		}
	}
	
	private int lingeringSpheruleDur;
	
	public int LingeringSpheruleDur
	{
		get
		{
			return lingeringSpheruleDur;
		}
		set
		{
			lingeringSpheruleDur = value;
		}
	}
	
	private float anathema;
	
	public float Anathema
	{
		get
		{
			return anathema;
		}
		set
		{
			anathema = value;
		}
	}
	
	private float agniPranaDmg;
	
	public float AgniPranaDamage
	{
		get
		{
			return agniPranaDmg;
		}
		set
		{
			agniPranaDmg = value;
		}
	}
	
	private float agniPranaDur;
	
	public float AgniPranaDuration
	{
		get
		{
			return agniPranaDur;
		}
		set
		{
			agniPranaDur = value;
		}
	}
	
	private float vidyut;
	public float Vidyut
	{
		get{
			return vidyut;
		}
		set{
			vidyut = value;
		}
	}
	
	private float groundSlamDur;
	
	public float GroundSlamDuration
	{
		get
		{
			return groundSlamDur;
		}
		set
		{
			groundSlamDur = value;
		}
	}
	
	private float lightningDamage;
	
	public float LightningStrike
	{
		get
		{
			return lightningDamage;
		}
		set
		{
			lightningDamage = value;
		}
	}
	
	private float lightningCount;
	
	public float LightningCount
	{
		get
		{
			return lightningCount;
		}
		set
		{
			lightningCount = value;
		}
	}
	
	private float whirlwindDamage;
	
	public float WhirlwindDamage
	{
		get
		{
			return whirlwindDamage;
		}
		set
		{
			whirlwindDamage = value;
		}
	}
	
	private float staticWardDamage;
	
	public float ElectricWardDmg
	{
		get
		{
			return staticWardDamage;
		}
		set
		{
			staticWardDamage = value;
		}
	}
	
	private float stunShield;
	
	public float StunShield
	{
		get
		{
			return stunShield;
		}
		set
		{
			stunShield = value;
		}
	}
	
	private float windshield;
	
	public float WindShield
	{
		get
		{
			return windshield;
		}
		set
		{
			windshield = value;
		}
	}
	
	private float fireShield;
	
	public float FireShield
	{
		get
		{
			return fireShield;
		}
		set
		{
			fireShield = value;
		}
	}
	
	private float windshieldVal;
	
	public float WindShieldValue
	{
		get
		{
			return windshieldVal;
		}
		set
		{
			windshieldVal = value;
		}
	}
	
	private int spellGold;
	
	public int SpellGold
	{
		get
		{
			return spellGold;
		}
		set
		{
			spellGold = value;
		}
	}
	
	private float goldHeal;
	
	public float GoldHeal
	{
		get
		{
			return goldHeal;
		}
		set
		{
			goldHeal = value;
		}
	}
	
	private float levelupHeal;
	
	public float LevelupHeal
	{
		get
		{
			return levelupHeal;
		}
		set
		{
			levelupHeal = value;
		}
	}
	
	private int chindi;
	
	public int Chindi
	{
		get
		{
			int cur = chindi;
			// Caps reads at 75, while the stored value may be higher. For example, 80 reads as 75
			// and 40 reads as 40.
			if(cur>=75)	return 75;
			else return cur;
		}
		set
		{
			chindi = value;
		}
	}
	
	private int trueStrike;
	
	public int TrueStrike
	{
		get
		{
			return trueStrike;
		}
		set
		{
			trueStrike = value;
		}
	}
	private int oneShotOneKill;
	
	public int OneShotOneKill
	{
		get
		{
			return oneShotOneKill;
		}
		set
		{
			oneShotOneKill = value;
		}
	}
	
	private float shieldBearer;
	
	public float BlastShield
	{
		get
		{
			return shieldBearer;
		}
		set
		{
			shieldBearer = value;
		}
	}
	
	private float blastShieldVal;
	
	public float BlastShieldValue
	{
		get
		{
			return blastShieldVal;
		}
		set
		{
			blastShieldVal = value;
		}
	}
	
	private int shieldDamage;
	
	public int ShieldDamage
	{
		get
		{
			return shieldDamage;
		}
		set
		{
			shieldDamage = value;
		}
	}
	
	private int bonusDmgAgainstBossAndChamp;
	
	public int BonusAgainstBossAndChamp
	{
		get
		{
			return bonusDmgAgainstBossAndChamp;
		}
		set
		{
			bonusDmgAgainstBossAndChamp = value;
		}
	}
	
	private float healPerEnemyPerRoom;
	
	public float HealPerEnemyInRoom
	{
		get
		{
			return healPerEnemyPerRoom;
		}
		set
		{
			healPerEnemyPerRoom = value;
		}
	}
	
	private int ascharay;
	
	public int Ashchray
	{
		get
		{
			return ascharay;
		}
		set
		{
			ascharay = value;
		}
	}
	
	private bool ascharayActive;

	public bool AshchrayActive
	{
		get
		{
			return ascharayActive;
		}
		set
		{
			ascharayActive = value;
		}
	}
	
	private int ascharayCD;
	
	public int AscharayCD
	{
		get
		{
			return ascharayCD;
		}
		set
		{
			ascharayCD = value;
		}
	}
	
	private float unfairAdvantage;
	
	public float UnfairAdvantage
	{
		get
		{
			return unfairAdvantage;
		}
		set
		{
			// Stores the value scaled by UnfairAdvantageVal as it stands at write time, so set
			// UnfairAdvantageVal first. For example, 3 with 1.5 stores 4.5. Later changes to
			// UnfairAdvantageVal do not update the stored value.
			unfairAdvantage = value*UnfairAdvantageVal;
		}
	}
	
	private float unfairAdvantageVal;
	
	public float UnfairAdvantageVal
	{
		get
		{
			return unfairAdvantageVal;
		}
		set
		{
			unfairAdvantageVal = value;
		}
	}
	
	private int cheatDeath;
	
	public int CheatDeath
	{
		get
		{
			return cheatDeath;
		}
		set
		{
			cheatDeath = value;
		}
	}
	
	private float decreasesEnemyHPPassive;
	
	public float DecreasesEnemyHpPassive
	{
		get
		{
			return decreasesEnemyHPPassive;
		}
		set
		{
			decreasesEnemyHPPassive = value;
		}
	}

	private float bonusDmgToRangeEnemies;
	
	public float BonusDmgToRangeEnemies
	{
		get
		{
			return bonusDmgToRangeEnemies;
		}
		set
		{
			bonusDmgToRangeEnemies = value;
		}
	}
	
	private float sacrificicalBarrierValue;
	
	public float SacrificicalBarrierValue
	{
		get
		{
			return sacrificicalBarrierValue;
		}
		set
		{
			sacrificicalBarrierValue = value;
		}
	}
	
	private float shrapitRekha;
	
	public float ShrapitRekha
	{
		get
		{
			return shrapitRekha;
		}
		set
		{
			shrapitRekha = value;
		}
	}
	
	private float shrapitRekhaDamage;
	
	public float ShrapitRekhaDamage
	{
		get
		{
			return shrapitRekhaDamage;
		}
		set
		{
			shrapitRekhaDamage = value;
		}
	}

	//////////Shield owned values
	private int shieldHP;
	
	public int ShieldHP
	{
		get
		{
			return shieldHP + BonusShieldHP;
		}
		set
		{
			shieldHP = value;
		}
	}
	
	/// <summary>
	/// Each of the six shield HP getters adds this bonus to its own base, so one change here raises
	/// all of them. Their setters overwrite only the base.
	/// </summary>
	private int bonusShieldHP;
	
	public int BonusShieldHP
	{
		get
		{
			return bonusShieldHP;
		}
		set
		{
			bonusShieldHP = value;
		}
	}
	
	private int fireShieldHP;
	
	public int FireShieldHP
	{
		get
		{
			return fireShieldHP + BonusShieldHP;
		}
		set
		{
			fireShieldHP = value;
		}
	}

	private int windShieldHP;
	
	public int WindShieldHP
	{
		get
		{
			return windShieldHP + BonusShieldHP;
		}
		set
		{
			windShieldHP = value;
		}
	}
	
	private int stunShieldHP;
	
	public int StunShieldHP
	{
		get
		{
			return stunShieldHP + BonusShieldHP;
		}
		set
		{
			stunShieldHP = value;
		}
	}
	
	private int damageShieldHP;
	
	public int DamageShieldHP
	{
		get
		{
			return damageShieldHP + BonusShieldHP;
		}
		set
		{
			damageShieldHP = value;
		}
	}
	
	private int blastShieldHP;
	
	public int BlastShieldHP
	{
		get
		{
			return blastShieldHP + BonusShieldHP;
		}
		set
		{
			blastShieldHP = value;
		}
	}
	
	private float meleeDamageGain;
	
	public float DamageGain
	{
		get{return meleeDamageGain;}
		set{meleeDamageGain = value;}
	}
	
	private float meleeDamageGainMax;
	
	public float DamageGainMax
	{
		get{return meleeDamageGainMax;}
		set{meleeDamageGainMax = value;}
	}
	
	private float damageGainDur;
	public float DamageGainDuration
	{
		get{return damageGainDur;}
		set{damageGainDur = value;}
	}
	
	
	private float whistlingArrow;
	
	public float WhistlingArrow
	{
		get{return whistlingArrow;}
		set{whistlingArrow = value;}
	}
	
	/// <summary>
	/// Read-only alias over whistlingArrow; returns the same value as WhistlingArrow.
	/// </summary>
	public float WhistlingArrowDamage
	{
		get{return whistlingArrow;}
	}
	
	
	private float maxWhistlingArrow;
	
	public float MaxWhistlingArrow
	{
		get{return maxWhistlingArrow;}
		set{maxWhistlingArrow = value;}
	}
	
	/// <summary>
	/// Read-only alias over maxWhistlingArrow; returns the same value as MaxWhistlingArrow.
	/// </summary>
	public float WhistlingArrowMaxDamage
	{
		get{return maxWhistlingArrow;}
	}
	
	private int killXP;
	
	public int KillXP
	{
		get{return killXP;}
		set{killXP = value;}
	}
	
	private int taveezXPBoost;
	
	public int TaveezXPBoost
	{
		get{return taveezXPBoost;}
		// Writes accumulate.
		set{taveezXPBoost += value;}
	}
	
	private float healAfterRoomEnd;
	
	public float HealAfterRoomEnd
	{
		get{return healAfterRoomEnd;}
		set{healAfterRoomEnd = value;}
	}
	
	private float ardhar;
	
	public float Ardhar
	{
		get{return ardhar;}
		set{ardhar = value;}
	}
	
	private int stamina;
	
	public int Stamina
	{
		// Adds the starting stamina on read, and writes accumulate. StaminaDmg reads this total.
		get{  return stamina + AsuraStats.stats.GetStartingStat().stamina; }
		set{stamina += value;}
	}
	
	private int staminaReduction;
	public int StaminaReduction
	{
		get{return staminaReduction;}
		// StaminaReduction and the arrows-per-range-kill value below both accumulate on write.
		set{staminaReduction += value;}
	}
	
	private int rangeUnitArrow;
	public int EveryRangeUnitKilledWillGiveArrows
	{
		get{return rangeUnitArrow;}
		set{rangeUnitArrow += value;}
	}
	
	private float tyaag;
	public float Tyaag
	{
		get
		{
			return tyaag; 
		}
		set{tyaag = value;}
	}
	
	private float bAHpLost;
	public float BAHpLost
	{
		get{return bAHpLost;}
		set{bAHpLost = value;}
	}
	
	private float bAHpMax;
	public float BAHpMax
	{
		get{return bAHpMax;}
		set{bAHpMax = value;}
	}
	
	private float bAHpDamage;
	public float BAHpDamage
	{
		get
		{
			// A zero cap turns the bonus off and also skips the division and the Player lookup
			// below.
			if(BAHpMax==0) return 0;
			
			// Counts whole BAHpLost steps in the player's HP difference, truncating toward zero.
			// For example, a difference of 45 with a step of 10 gives 4.
			int times = (int)(Player.player.GetHpDiff()/BAHpLost);
			float damage = bAHpDamage*times;
			// For example, 4 steps at 2.5 give 10, which is cut to 8 when BAHpMax is 8.
			if(damage > BAHpMax) damage = BAHpMax;
			return damage;
		}
		set{bAHpDamage = value;}
	}
	
	/// <summary>
	/// Raw per-step damage, without the HP-lost scaling or the cap. Multiplying by 1 leaves it as
	/// stored.
	/// </summary>
	public float BAHpDamageValue
	{
		get
		{
			float val = bAHpDamage*1;
			return val;
		}
	}

	private float armouredHunger;
	public float BonusDmgPerArmor
	{
		// Multiplied by ArmoryManager's armor count on every read. For example, 1.5 per armor with
		// 4 armors gives 6.
		get{return armouredHunger * ArmoryManager.aManager.ArmorCount();}
		set{armouredHunger = value;}
	}
	
	private float bloodBathValue;
	public float BloodBathValue
	{
		get{return bloodBathValue;}
		// Writes accumulate.
		set{bloodBathValue += value;}
	}
	
	private float rangeQuivers;
	public int RangeQuivers
	{
		// The int setter stores whole numbers in a float field, and the getter converts back with
		// Mathf.RoundToInt.
		get{return Mathf.RoundToInt(rangeQuivers);}
		set{rangeQuivers = value;}
	}
	
	private float arogya;
	public float Arogya
	{
		get{return arogya;}
		set{arogya = value;}
	}
	
	private float corruptedSmithing;
	public float CorruptedSmithingValue
	{
		get{return corruptedSmithing;}
		set{corruptedSmithing = value;}
	}
	
	public float BonusHPPerArmour
	{
		// Shares corruptedSmithing with CorruptedSmithingValue. This setter doubles the value
		// while that one stores it as given, so setting 3 here gives 6 per armor, or 24 with 4
		// armors.
		get{ return corruptedSmithing * ArmoryManager.aManager.ArmorCount();}
		set{ corruptedSmithing = (value*2);}
	}
	
	///Critical code
	private CountStat criticalStrike;
	public void InitCrit(int min, int max, bool _isRune = false)
	{
		// Replaces the counter when none exists, when the new one is a rune, or when the current
		// one is not a rune. A rune counter therefore survives later non-rune calls. Any
		// replacement starts a new CountStat.
		if(criticalStrike==null || _isRune || !criticalStrike.isRune)
		{
			criticalStrike = new CountStat(min, max, false, _isRune);
		}
	}
	
	public bool GetCritical()
	{
		// Returns true only when a counter exists and its Increment returns true. Each call runs
		// Increment once.
		if(criticalStrike!=null && criticalStrike.Increment()) return true;
		return false;
	}
	
	public bool IsCriticalOn()
	{
		// Reports only whether InitCrit has run; it does not call Increment.
		if(criticalStrike!=null) return true;
		return false;
	}
	
	//////////BloodBath code
	private CountStat bloodBathChance;
	public void InitBloodBath(int min, int max)
	{
		// Unlike InitCrit, this always replaces the counter and drops the previous one.
		bloodBathChance = new CountStat(min, max, false, false);
	}
	
	public bool GetBloodBath()
	{
		if(bloodBathChance!=null && bloodBathChance.Increment()) return true;
		return false;
	}
	
	public bool GetKhooni()
	{
		// Reports whether InitBloodBath has run, without calling Increment.
		if(bloodBathChance!=null) return true;
		return false;
	}
	
	///Evasion code
	private CountStat evasion;
	public void InitEvasion(int min, int max)
	{
		// Always replaces any previous evasion counter.
		evasion = new CountStat(min, max, false, false);
	}
	
	public bool IsEvasionActive()
	{
		if(evasion!=null) return true;
		return false;
	}
	
	public bool GetEvasion()
	{
		if(evasion!=null && evasion.Increment()) return true;
		return false;
	}
	
	private CountStat elementalResistance;
	public void InitElementalResistance(int min, int max)
	{
		elementalResistance = new CountStat(min, max, false, false);
	}
	
	public bool GetElementalResistance()
	{
		if(elementalResistance!=null && elementalResistance.Increment()) return true;
		return false;
	}
	
	///Stam Steal code
	private CountStat staminaSteal;
	public void InitStaminaSteal(int min, int max)
	{
		staminaSteal = new CountStat(min, max, false, false);
	}
	
	public bool GetStaminaSteal()
	{
		if(staminaSteal!=null && staminaSteal.Increment()) return true;
		return false;
	}
	
	///LifeSteal code
	private CountStat lifeStealCount;
	public void InitLifeSteal(int min, int max)
	{
		lifeStealCount = new CountStat(min, max, false, false);
	}
	
	public bool GetLifeSteal()
	{
		if(lifeStealCount!=null && lifeStealCount.Increment()) return true;
		return false;
	}
	
	public bool IsLifeSteal()
	{
		if(lifeStealCount!=null) return true;
		return false;
	}
	
	private CountStat execute;
	public void InitExecute(int min, int max, bool _isRune = false)
	{
		// Uses the same rune-preserving replacement rule as InitCrit.
		if(execute==null || _isRune || !execute.isRune)
		{
			execute = new CountStat(min, max, false, _isRune);
		}
	}
	
	public bool GetExecute()
	{
		if(execute!=null && execute.Increment()) return true;
		return false;
	}
	
	public bool IsExecuteOn()
	{
		if(execute!=null) return true;
		return false;
	}
	
	///HealAfterKill code
	private CountStat healAfterKill;
	public void InitHealAfterKill(int min, int max)
	{
		healAfterKill = new CountStat(min, max, false, false);
	}
	
	public bool HealAfterKill()
	{
		if(healAfterKill!=null && healAfterKill.Increment()) return true;
		return false;
	}
	
	///Stun code
	private CountStat stunChance;
	public void InitStun(int min, int max, bool animate=false)
	{
		// Passes animate as the third CountStat argument; the rune flag is always false.
		stunChance = new CountStat(min, max, animate, false);
	}
	
	public bool StunRoll()
	{
		if(stunChance!=null && stunChance.Increment()) return true;
		return false;
	}

	///cooldown reduce code
	private CountStat cdReduceChance;
	public void InitcdReduceChance(int min, int max, bool animate=false)
	{
		// Always replaces the counter, with animate passed through as in InitStun.
		cdReduceChance = new CountStat(min, max, animate, false);
	}
	
	public bool CDReduceChance()
	{
		if(cdReduceChance!=null && cdReduceChance.Increment()) return true;
		return false;
	}
	
	private int cdReduceValue;
	public int CdReduceValue
	{
		get{
			return cdReduceValue;
		}
		set{
			cdReduceValue = value;
		}
	}

	private int freezeDuration;
		
	public int FreezeDuration
	{
		get{return freezeDuration;}
		// Writes accumulate.
		set{freezeDuration += value;}
	}
	
	///Freeze code
	private CountStat freezeChance;
	public void InitFreeze(int min, int max)
	{
		freezeChance = new CountStat(min, max, false, false);
	}
	
	public bool FreezeChance()
	{
		if(freezeChance!=null && freezeChance.Increment()) return true;
		return false;
	}
	
	///Fire code
	private CountStat fireChance;
	public void InitFire(int min, int max)
	{
		fireChance = new CountStat(min, max, false, false);
	}
	
	public bool FireChance()
	{
		if(fireChance!=null && fireChance.Increment()) return true;
		return false;
	}
	
	///Poison code
	private CountStat poisonChance;
	public void InitPoison(int min, int max, bool isRune = false)
	{
		// Uses the same rule as InitCrit: a rune poison counter is kept when non-rune calls
		// arrive.
		if(poisonChance==null || isRune || !poisonChance.isRune)
		{
			poisonChance = new CountStat(min, max, false, isRune);
		}
	}
	
	public bool PoisonChance()
	{
		if(poisonChance!=null && poisonChance.Increment()) return true;
		return false;
	}
	
	public bool IsPoison()
	{
		if(poisonChance!=null) return true;
		return false;
	}
	
	private float spellCostReduce;
	public float SpellCostReduce
	{
		get{return spellCostReduce;}
		set{spellCostReduce = value;}
	}
	
	private float tyaagDmgVal;
	public float TyaagDmgVal
	{
		get{return tyaagDmgVal;}
		set{tyaagDmgVal = value;}
	}
	
	private float tyaagDuration;
	public float TyaagDuration
	{
		get{return tyaagDuration;}
		set{tyaagDuration = value;}
	}
	
	private float infiteArrowDur;
	public float InfiteArrowDur
	{
		get{return infiteArrowDur;}
		set{infiteArrowDur = value;}
	}
	
	private float oneShotOneKillDur;
	public float OneShotOneKillDur
	{
		get{return oneShotOneKillDur;}
		set{oneShotOneKillDur = value;}
	}
	
	private int freezeWardDuration;
	public int FreezeWardDuration
	{
		get{return freezeWardDuration;}
		set{freezeWardDuration = value;}
	}
	
	private bool maxDmg;
	public bool MaxDmg
	{
		get{return maxDmg;}
		set{maxDmg = value;}
	}
	
	private float ankhDmgBoost;
	public float AnkhDmgBoost
	{
		get{return ankhDmgBoost;}
		set{ankhDmgBoost = value;}
	}
	
	private bool ankhNeverMiss;
	public bool AnkhNeverMiss
	{
		get{return ankhNeverMiss;}
		set{ankhNeverMiss = value;}
	}
	
	private bool maxStamina;
	public bool MaxStamina
	{
		get{return maxStamina;}
		set{maxStamina = value;}
	}
	
	private float mastikshHealthBoost;
	public float MastikshHealthBoost
	{
		get{return mastikshHealthBoost;}
		// Doubles the value before storing it. For example, 15 stores 30, which Health then adds.
		set{mastikshHealthBoost = (value*2);}
	}
	
	private float thickSkin;
	public float ThickSkin
	{
		get{return thickSkin;}
		set{thickSkin = value;}
	}
	
	private float thickSkinDur;
	public float ThickSkinDur
	{
		get{return thickSkinDur;}
		set{thickSkinDur = value;}
	}
	
	private bool rangeInvul;
	public bool RangeInvul
	{
		get{return rangeInvul;}
		set{rangeInvul = value;}
	}
	
	private float rangeInvulDur;
	public float RangeInvulDur
	{
		get{return rangeInvulDur;}
		set{rangeInvulDur = value;}
	}
	
	private bool burnActive;
	public bool BurnActive
	{
		get{return burnActive;}
		set{burnActive = value;}
	}
	
	private float burnActiveDur;
	public float BurnActiveDur
	{
		get{return burnActiveDur;}
		set{burnActiveDur = value;}
	}
	
	private float damageSteal;
	public float DamageSteal
	{
		get{return damageSteal;}
		set{damageSteal = value;}
	}
	
	private float damageStealDMG;
	public float DamageStealDMG
	{
		get{return damageStealDMG;}
		set{damageStealDMG = value;}
	}
	
	private float damageStealDur;
	public float DamageStealDur
	{
		get{return damageStealDur;}
		set{damageStealDur = value;}
	}
	
	private float blinkStrikeDmg;
	public float BlinkStrikeDmg
	{
		get{return blinkStrikeDmg;}
		set{blinkStrikeDmg = value;}
	}
	
	private float decreaseDamageOnHit;
	public float DecreaseDamageOnHit
	{
		get{return decreaseDamageOnHit;}
		set{decreaseDamageOnHit = value;}
	}
	
	private float decreaseDamageDuration;
	public float DecreaseDamageDuration
	{
		get{return decreaseDamageDuration;}
		set{decreaseDamageDuration = value;}
	}
	
	private int xpBoost;
	public int XpBoost
	{
		get{return xpBoost;}
		set{xpBoost = value;}
	}
	
	private bool elementalImmunity;
	public bool ElementalImmunity
	{
		get{return elementalImmunity;}
		set{elementalImmunity = value;}
	}
	
	private int agilityDuration;
	public int AgilityDuration
	{
		get{return agilityDuration;}
		set{agilityDuration = value;}
	}
	
	private float agilityMS;
	public float AgilityMS
	{
		get{return agilityMS;}
		set{agilityMS = value;}
	}
	
	private CountStat magicStaminaChance;
	public void InitMagicStamina(int min, int max)
	{
		magicStaminaChance = new CountStat(min, max, false, false);
	}
	
	public bool GetMagicStaminaChance()
	{
		if(magicStaminaChance != null && magicStaminaChance.Increment())	return true;
		else return false;
	}

	private CountStat randomMagic;
	public void InitRandMagic(int min, int max)
	{
		randomMagic = new CountStat(min, max, false, false);
	}
	
	public bool GetRandMagic()
	{
		if(randomMagic != null && randomMagic.Increment())	return true;
		else return false;
	}
	
	private float randomLightningDmg;
	public float RandomLightningDmg
	{
		get{return randomLightningDmg;}
		set{randomLightningDmg = value;}
	}

	private float meteorDmg;
	public float RandomMeteorDmg
	{
		get{return meteorDmg;}
		set{meteorDmg = value;}
	}
	
	private float randomTwisterDmg;
	public float RandomTwisterDmg
	{
		get{return randomTwisterDmg;}
		set{randomTwisterDmg = value;}
	}
	
	private float randomStunDuration;
	public float RandomStunDuration
	{
		get{return randomStunDuration;}
		set{randomStunDuration = value;}
	}
	
	private float increasesHammerDamage;
	public float IncreasesHammerDamage
	{
		get{return increasesHammerDamage;}
		set{increasesHammerDamage = value;}
	}
	
	private float forgeHeal;
	public float ForgeHeal
	{
		get{return forgeHeal;}
		set{forgeHeal = value;}
	}
	
	private float bossAndChampKillHeal;
	public float BossAndChampKillHeal
	{
		get{return bossAndChampKillHeal;}
		set{bossAndChampKillHeal = value;}
	}

	private float levelHealth;
	public float LevelHealth
	{
		// Per-level health times the levels above PlayerProgression's LevelHealth mark. For
		// example, 5 per level at level 7 with a mark of 3 gives 20. A level below the mark gives
		// a negative result.
		get{return levelHealth*(PlayerProgression.progress.GetAsuraLevel()-PlayerProgression.progress.LevelHealth);}
		set{levelHealth = value;}
	}
	
	private float levelDamage;
	public float LevelDamage
	{
		// Same formula as LevelHealth, using the LevelDamage mark. For example, 2 per level at
		// level 6 with a mark of 1 gives 10.
		get{return levelDamage*(PlayerProgression.progress.GetAsuraLevel()-PlayerProgression.progress.LevelDamage);}
		set{levelDamage = value;}
	}
	
	private float staminaDmg;
	public float StaminaDmg
	{
		// Scales with total Stamina and rounds down. For example, 0.3 with 25 stamina gives 7.5,
		// floored to 7.
		get{return Mathf.Floor(staminaDmg * Stamina);}
		set{staminaDmg = value;}
	}
	
	private float destroyWeaponDamage;
	public float DestroyWeaponDamage
	{
		get{return destroyWeaponDamage;}
		set{destroyWeaponDamage = value;}
	}
	
	private float damageGainFromWeaponDestroyed;
	public float DmgGainFromWeaponDestroyed
	{
		get{return damageGainFromWeaponDestroyed;}
		// Writes accumulate, so each destroyed weapon adds its amount to BuffDamage.
		set{ damageGainFromWeaponDestroyed += value;}
	}
}
