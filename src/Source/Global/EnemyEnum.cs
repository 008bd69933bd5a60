/*
 * Groups the enemy-side enumerations: the four races, every enemy kind, two resistance types, hero
 * buffs and hero kinds. None of them sets explicit member values. Each member's number is
 * therefore its position, so inserting or reordering members renumbers everything after it.
 */
namespace EnemyEnums 
{ 
	/// <summary>
	/// The base type is int, so the values run from Deva at 0 to Naga at 3.
	/// </summary>
	public enum Race: int
	{
		Deva,
		Hathira,
		Vanara,
		Naga
	}

	/// <summary>
	/// Bosses come first, so ArcherBoss is 0 and Hasirama is 12. The race groups follow, then a run
	/// of mixed members from Rat onward that sits outside those groups.
	/// </summary>
	public enum EnemyEnum
	{
		// Bosses
		ArcherBoss,
		InfantryBoss,
		Lomash,
		MonkeyBoss,
		MonkeyRangeBoss,
		MonkeyMeleeBossGreen,
		MonkeyMeleeBossRed,
		ElephantBoss,
		ElephantRangedBoss,
		ElephantInfantryBoss,
		NagaBoss,	
		NagaSupportBoss,
		Hasirama,

		// Deva
		DevaMilitia,
		DevaBlazeInfantry,
		DevaEliteSpearmen,
		DevaFlameInfantry,
		DevaGabbarChamp,
		DevaHammerInfantry,
		DevaInfantry,
		DevaMace,
		DevaInfantryPoison,
		DevaSpearmen,
		Pagla,
		RajVirodhi,
		Thar,
		Avatar1,
		Avatar2,
		Avatar3,

		DevaArcher,
		DevaArcherChamp,
		DevaCrossBow,
		DevaEliteCrossBow,
		DevaEliteJavelin,
		DevaForestBowman,
		DevaArcherPoison,
		DevaJavelin,
		DevaJavelinChamp,
		DevaElectric,
		DevaFlyPyro,
		DevaFrostWraith,
		DevaHealer,
		DevaPyro,
		DevaSpreadPyro,
		DevaStoneMage,
	
		//Elephant
		ElephantEliteWarrior,
		ElephantInfantry,
		ElephantInfantryChamp,
		ElephantShieldInfantry,
		ElephantTornadoInfantry,
		ElephantWarrior,

		ElephantBeamRanged,
		ElephantRangedChamp,
		ElephantRangedFrost,
		ElephantRangedPyro,
		ElephantRapidRanged,

		//Naga
		NagaGlaiver,
		NagaGlaiverChamp,
		NagaInfantry,
		NagaInfantryChamp,
		NagaWraith,

		NagaFrostSupport,
		NagaPyroSupport,

		//Monkey
		MonkeyBaller,
		MonkeyClaw,
		MonkeyBasher,
		MonkeyClawChamp,
		MonkeyFire,
		MonkeyClawElite,
		MonkeyTrapper,
		MonkeyDemon,

		MonkeyEliteRange,
		MonkeyRange,
		MonkeySpear,
		Rat,
		/// <summary>
		/// None falls mid-list rather than at 0, unlike HeroBuff.None and HeroType.None.
		/// </summary>
		None,
		MonkeyMeleeBoss,
		MonkeyClawPoison,
		MonkeyPoisonRange,
		NagaPoisonInfantry,
		DevaInfantryHero,
		DevaArcherHero,
		DevaMageHero,
		ElephantHero,
		NagaHero,
		MonkeyHero,
	}

	public enum ResistanceType
	{
		Fire,
		Poison
	}

	public enum HeroBuff
	{
		None,
		Inspire,
		Protector,
		Dancer,
		Venomancer,
		Pyromancer,
		Might
	}
	
	/// <summary>
	/// Shares its name with PlayerEnums.HeroType but has different members, and its names after
	/// None match the hero members of EnemyEnum.
	/// </summary>
	public enum HeroType{
		None,
		
		DevaInfantryHero,
		DevaArcherHero,
		DevaMageHero,
		ElephantHero,
		NagaHero,
		MonkeyHero
	}
}
