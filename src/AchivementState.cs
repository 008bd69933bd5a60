// What the game reports to SteamStatsAndAchievements.AchivementTracker: the first ones count up a Steam stat,
// the others unlock their achievement once. ResetState follows a reset of the stats and unlocks nothing.
public enum AchivementState
{
	// counted stats
	Absorb,
	Scavenge,
	Pots,
	Meat,
	Gold,
	Boss,
	Champ,
	Enemy,
	UnlockShastra,

	// endings and game modes
	True,
	Default,
	Shaitan,
	Rakshas,
	Asura,
	Tutorial,

	// rooms and chests
	Room,
	Arena,
	Guardian,
	DemonChest,
	EnemyChest,

	// the player's deeds
	EquipAll,
	Lazy,
	NoDamage,
	Hundred,
	PurchaseAll,
	DiscountBuy,
	Gold500,
	Reincarnate,
	CastSpell,
	CastShield,
	Reach10,
	Veggie,
	ForgeItem,
	ForgeAll,
	ForgeAllRun,
	WarriorRun,
	RangerRun,
	MageRun,
	PaladinRun,

	// bosses killed
	ArcherBoss,
	InfantryBoss,
	MageBoss,
	MonkeyBoss,
	MonkeyMeleeBoss,
	MonkeyRangeBoss,
	ElephantBoss,
	ElephantInfantryBoss,
	ElephantRangeBoss,
	NagaBoss,
	NagaSupportBoss,
	Hasirama,

	ResetState
}
