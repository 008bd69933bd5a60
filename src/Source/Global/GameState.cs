namespace GameStates
{
	/// <summary>
	/// States are numbered by position. Code that compares or stores the numeric value depends on
	/// this order.
	/// </summary>
	public enum GameState		// The current running state of the game
	{
        		MainMenu, 				// Indicates the user is on the main menu
        		InGameMenu, 			// User is in game menu
        		Spell,					// User is in pause state since the spell dial is selected
        		CutScene,				// User is view some in game cut scene which determines the flow of the level
        		Pause,					// User is in pause mode due to various reasons (manual pause, lost focus of game etc)
        		Running,				// User in level and game is running
        		GameOver,				// Game over is displayed. Either user is an elimination challenge or the game of the campagin is lost
        		Loading,				// Game is in progress but loading is done async
        		WaitPlease,				// Spell state material change has to be applied. don't allow user to do stuff while the wait is on.
        		SpellDial,				// User is in pause state since the spell dial is selected
        		UITransit,				// UI is shown and user is in pause state
        		GameWon,				// Game won is displayed
		RuneScreenOut
	};

	public enum GameType	// The kind of game being played
	{
		None,
		Campaign,		// Campaign - the game play is not randomized so same set of levels in a given sequence
		Challenge		// Challenge - the game play is randomized and mostly elimination based
	}

	public enum Difficulty
	{
		NoobLike,
		RogueLike,
		DemonLike
	}

	public enum Quality
	{
		/// <summary>
		/// Off is 0, so an unset Quality field reads as Off.
		/// </summary>
		Off,
		Low,
		Medium,
		High
	}
	
	/// <summary>
	/// Names match EnemyEnum bosses but numbers differ (ArcherBoss is 2 here, 0 in EnemyEnum). Map
	/// by name.
	/// </summary>
	public enum BossType
	{
		None,
		InfantryBoss,
		ArcherBoss,
		Lomash,
		Hasirama,
		NagaSupportBoss,
		NagaBoss,
		ElephantInfantryBoss,
		ElephantRangedBoss,
		ElephantBoss,
		MonkeyMeleeBoss,
		MonkeyRangeBoss,
		MonkeyBoss
	};
}
