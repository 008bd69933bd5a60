/*
 * Tracks gameplay counters and one-off events for a Unity game and mirrors them to Steam stats and
 * achievements through Steamworks.NET. OnEnable registers three Steam callbacks, and Update keeps
 * asking Steam for the user's current stats until the request is accepted. When the reply for this
 * app arrives, OnUserStatsReceived marks the data valid and copies Steam's achievement flags and
 * counters into local state. Game code reports progress through AchivementTracker, which either
 * bumps a counter in steamData or unlocks one achievement via OnlyOnceCheck, and both paths set
 * m_bStoreStats. Each Update then checks counter thresholds and, while that flag is set, pushes
 * every counter with SetStat and calls StoreStats; Render and StatsRender draw a debug view with a
 * reset button.
 */
using UnityEngine;

using Steamworks;

//-----------------------------------------------------------------------------
// Purpose: Main of the SteamStatsAndAchievements
//-----------------------------------------------------------------------------
internal class SteamStatsAndAchievements : MonoBehaviour
{
	// Our GameID
	private CGameID m_GameID;

    // Did we get the stats from Steam?
    private bool m_bRequestedStats;
    /// <summary>
    /// Set true only by OnUserStatsReceived after a successful reply for this app. Until then
    /// AchivementTracker, OnlyOnceCheck and the threshold checks in Update all do nothing, so
    /// progress reported before the reply is discarded rather than queued.
    /// </summary>
    private bool m_bStatsValid;

    // Should we store stats this frame?
    private bool m_bStoreStats;

	/// <summary>
	/// Local copy of every counter sent to Steam. OnEnable creates it only when Steam is
	/// initialized, and each successful OnUserStatsReceived overwrites it with Steam's values.
	/// </summary>
	SteamStatData steamData;

    /// <summary>
    /// Held in fields so each registration made in OnEnable stays referenced while the component
    /// lives.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    /// <summary>
    /// Each member's name, through ToString, is the API name passed to SetAchievement and
    /// GetAchievement. Renaming a member therefore changes which Steam achievement it refers to,
    /// and a name Steam does not know makes GetAchievement fail and log a warning.
    /// </summary>
    enum Achievement
    {
	    KILL_ALL_BOSS,
	    DEFAULT_ONLY,
	    TRUE_ENDING,
	    COMPLETE_SHAITAN,
	    COMPLETE_RAKSHAS,
	    COMPLETE_ASURA,
	    CLEAR_A_ROOM,
	    COMPLETE_TUTORIAL,
	    ABSORB_25,
	    ABSORB_100,
	    ABSORB_1000,
	    EAT_MEAT,
	    GOLD_15000,
	    SCAVENGE_25,
	    SCAVENGE_100,
	    SCAVENGE_1000, 
	    DESTROY_POTS_25,
	    DESTROY_POTS_100,
	    DESTROY_POTS_1000,
	    EQUIP_ALL,
	    LAZY_BUM,
	    NO_DAMAGE,
	    HUNDRED_PERCENT,
	    DISCOUNT_PURCHASE, 
	    PURCHASE_ALL_ITEMS,
	    GOLD_500, 
	    KILL_ARCHER_BOSS, 
	    KILL_INFANTRY_BOSS, 
	    KILL_MAGE_BOSS, 
	    KILL_MONKEYMELEE_BOSS, 
	    KILL_MONKEYRANGE_BOSS, 
	    KILL_MONKEY_BOSS, 
	    KILL_ELEPHANTINFANTRY_BOSS, 
	    KILL_ELEPHANTRANGE_BOSS,
	    KILL_ELEPHANT_BOSS, 
	    KILL_NAGASUPPORT_BOSS, 
	    KILL_NAGA_BOSS, 
	    KILL_HASIRAMA, 
	    REINCARNATE, 
	    CAST_SPELL,
	    CAST_SHEILD, 
	    REACH_10, 
	    VEGGIE,
	    UNLOCK_10_SHASTRAS,
	    UNLOCK_50_SHASTRAS,
	    UNLOCK_ALL_SHASTRAS, 
	    FORGE_ITEM,
	    FORGE_ALL_ITEM, 
	    FORGE_ALL_ITEM_SINGLE_RUN,
	    WARRIOR_RUN, 
	    RANGER_RUN, 
	    PALADIN_RUN, 
	    MAGE_RUN,
	    KILL_ALL_ENEMIES,
	    CLEAR_ARENA,
	    OPEN_DEMON_CHEST,
	    OPEN_ENEMY_CHEST,
	    CLEAR_GUARDIAN,
	    KILL_ALL_CHAMPS
    };

    /// <summary>
    /// One tracked achievement: its enum ID, its display text, and a local unlocked flag that
    /// OnUserStatsReceived overwrites with Steam's state and UnlockAchievement sets to true.
    /// </summary>
    private class Achievement_t
    {
	    public Achievement m_eAchievementID;
	    public string m_strName;
	    public string m_strDescription;
	    public bool m_bAchieved;
 
	    /// <summary>
	    /// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
	    /// </summary>
	    /// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
	    /// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
	    /// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
	    public Achievement_t(Achievement achievementID, string name, string desc)
	    {
		    // Every entry starts locked; the real state only arrives from Steam in
		    // OnUserStatsReceived.
		    m_eAchievementID = achievementID;
		    m_strName = name;
		    m_strDescription = desc;
		    m_bAchieved = false;
	    }
    }

    /// <summary>
    /// Update, OnlyOnceCheck and Render all loop over this table, so an achievement that is in the
    /// enum but missing here can never be unlocked or shown. The names given here are replaced by
    /// Steam's display name and description once those load successfully, and the description stays
    /// empty until then.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[] {
	    new Achievement_t(Achievement.KILL_ALL_BOSS, "Executioner", ""),
	    new Achievement_t(Achievement.DEFAULT_ONLY, "Dare-devil", ""),
	    new Achievement_t(Achievement.TRUE_ENDING, "Vengeance", ""),
	    new Achievement_t(Achievement.COMPLETE_SHAITAN, "666", ""),
	    new Achievement_t(Achievement.COMPLETE_RAKSHAS, "Evil Incarnate", ""),
	    new Achievement_t(Achievement.COMPLETE_ASURA, "Envy", ""),
	    new Achievement_t(Achievement.CLEAR_A_ROOM, "First Blood", ""),
	    new Achievement_t(Achievement.COMPLETE_TUTORIAL, "The Wise", ""),
	    new Achievement_t(Achievement.ABSORB_25, "Collector", ""),
	    new Achievement_t(Achievement.ABSORB_100, "Reaper", ""),
	    new Achievement_t(Achievement.ABSORB_1000, "Soul-Reaver", ""),
	    new Achievement_t(Achievement.EAT_MEAT, "Gluttony", ""),
	    new Achievement_t(Achievement.GOLD_15000, "Greed", ""),
	    new Achievement_t(Achievement.SCAVENGE_25, "Blood Lust", ""),
	    new Achievement_t(Achievement.SCAVENGE_100, "Devourer", ""),
	    new Achievement_t(Achievement.SCAVENGE_1000, "Blasphemy", ""),
	    new Achievement_t(Achievement.DESTROY_POTS_25, "Breaking Bad", ""),
	    new Achievement_t(Achievement.DESTROY_POTS_100, "Anger Issues", ""),
	    new Achievement_t(Achievement.DESTROY_POTS_1000, "…like a Wrecking ball!", ""),
	    new Achievement_t(Achievement.EQUIP_ALL, "Vanity", ""),
	    new Achievement_t(Achievement.LAZY_BUM, "Sloth", ""),
	    new Achievement_t(Achievement.NO_DAMAGE, "Pride", ""),
	    new Achievement_t(Achievement.HUNDRED_PERCENT, "Lust", ""),
	    new Achievement_t(Achievement.DISCOUNT_PURCHASE, "Deal with the devil", ""),
	    new Achievement_t(Achievement.PURCHASE_ALL_ITEMS, "Demonic Investment", ""),
	    new Achievement_t(Achievement.GOLD_500, "Rags to Riches", ""),
	    new Achievement_t(Achievement.KILL_ARCHER_BOSS, "Fall of Varjuna", ""),
	    new Achievement_t(Achievement.KILL_INFANTRY_BOSS, "Fall of Mahabhala", ""), 
	    new Achievement_t(Achievement.KILL_MAGE_BOSS, "Fall of Lomash", ""), 
	    new Achievement_t(Achievement.KILL_MONKEYMELEE_BOSS, "Fall of Yartiga", ""), 
	    new Achievement_t(Achievement.KILL_MONKEYRANGE_BOSS, "Fall of Jorandha", ""), 
	    new Achievement_t(Achievement.KILL_MONKEY_BOSS, "Fall of King Ragasur", ""), 
	    new Achievement_t(Achievement.KILL_ELEPHANTINFANTRY_BOSS, "Fall of Lord Heramba", ""), 
	    new Achievement_t(Achievement.KILL_ELEPHANTRANGE_BOSS, "Fall of Lord Ghorayak", ""),
	    new Achievement_t(Achievement.KILL_ELEPHANT_BOSS, "Fall of King Ganza", ""), 
	    new Achievement_t(Achievement.KILL_NAGASUPPORT_BOSS, "Fall of Lord Bhadra", ""), 
	    new Achievement_t(Achievement.KILL_NAGA_BOSS, "Fall of King Augard", ""), 
	    new Achievement_t(Achievement.KILL_HASIRAMA, "Fall of Emperor Hasirama", ""), 
	    new Achievement_t(Achievement.REINCARNATE, "From hell and back!", ""), 
	    new Achievement_t(Achievement.CAST_SPELL, "Conjurer", ""),
	    new Achievement_t(Achievement.CAST_SHEILD, "Can’t touch this", ""), 
	    new Achievement_t(Achievement.REACH_10, "The Ascended", ""), 
	    new Achievement_t(Achievement.VEGGIE, "Vegetarian", ""),
	    new Achievement_t(Achievement.UNLOCK_10_SHASTRAS, "Apprentice of Shastra", ""),
	    new Achievement_t(Achievement.UNLOCK_50_SHASTRAS, "Veteran of Shastra", ""),
	    new Achievement_t(Achievement.UNLOCK_ALL_SHASTRAS, "Master of Shastra", ""), 
	    new Achievement_t(Achievement.FORGE_ITEM, "Apprentice Lohaar", ""),
	    new Achievement_t(Achievement.FORGE_ALL_ITEM, "Master of Lohaar", ""), 
	    new Achievement_t(Achievement.FORGE_ALL_ITEM_SINGLE_RUN, "Legendary Lohaar", ""),
	    new Achievement_t(Achievement.WARRIOR_RUN, "Wrath of the Yodha", ""), 
	    new Achievement_t(Achievement.RANGER_RUN, "The Invincible Dhanushyavan", ""), 
	    new Achievement_t(Achievement.PALADIN_RUN, "Immortals of Bal", ""), 
	    new Achievement_t(Achievement.MAGE_RUN, "Master of Elementals", ""),
	    new Achievement_t(Achievement.KILL_ALL_ENEMIES, "Kill every enemy and boss in the game.", ""),
	    new Achievement_t(Achievement.CLEAR_ARENA, "Clear an Arena room.", ""),
	    new Achievement_t(Achievement.OPEN_DEMON_CHEST, "Open a Demon chest.", ""),
	    new Achievement_t(Achievement.OPEN_ENEMY_CHEST, "Open an enemy chest.", ""),
	    new Achievement_t(Achievement.CLEAR_GUARDIAN, "Clear a guardian room.", ""),
	    new Achievement_t(Achievement.KILL_ALL_CHAMPS, "Kill all champs!", "")
    };

    private void OnEnable()
    {
		// Without Steam the method exits before steamData, the game ID and the callbacks exist;
		// Update and Render return early on the same check.
		if (!SteamManager.Initialized)
		    return;

	    // Cache the GameID for use in the Callbacks
	    steamData = new SteamStatData ();
	    // Wrapped in a CGameID so its ulong form can be compared against m_nGameID in each
	    // callback, which filters out results that belong to other games.
	    m_GameID = new CGameID(SteamUtils.GetAppID());

	    // Registering here, before Update first calls RequestCurrentStats, gives the reply a
	    // handler to land in.
	    m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
	    m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
	    m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

	    // These need to be reset to get the stats upon an Assembly reload in the Editor.
	    m_bRequestedStats = false;
	    m_bStatsValid = false;
    }

    private void Update()
    {
        if (!SteamManager.Initialized)
            return;

        // The request is retried every frame until RequestCurrentStats returns true. The stats
        // themselves arrive later through OnUserStatsReceived, not here.
        if (!m_bRequestedStats)
        {
            // Is Steam loaded? If not we can't get stats.
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }
            
            // Request user stats.
            bool bSuccess = SteamUserStats.RequestCurrentStats();
            
            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        // Until that reply arrives, the thresholds below would compare against unloaded counters.
        // So the rest of the frame is skipped, including the store step.
        if (!m_bStatsValid)
            return;

        // Evaluate achievements
        foreach (Achievement_t achievement in m_Achievements)
        {
            // Already unlocked entries are skipped, so SetAchievement is not called again for them
            // unless a reload from Steam clears the flag.
            if (achievement.m_bAchieved)
                continue;
            // Only counter-based achievements have cases here. Every other ID falls through with
            // no effect and is unlocked by OnlyOnceCheck instead.
            switch(achievement.m_eAchievementID)
            {
            // Each tier is checked on its own, so a counter that jumps past several thresholds
            // unlocks all of them in the same frame. For example, NumPots going from 20 to 150
            // unlocks the 25 and 100 tiers but not 1000.
            case Achievement.DESTROY_POTS_25:
                if (steamData.NumPots >= 25)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.DESTROY_POTS_100:
                if (steamData.NumPots >= 100)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.DESTROY_POTS_1000:
                if (steamData.NumPots >= 1000)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.EAT_MEAT:
                // The comparison is >=, so reaching exactly 10000 is enough.
                if (steamData.NumMeat >= 10000)
                {
                    UnlockAchievement(achievement);
                }
                break;
            // NumGold rises by whatever value callers pass, so one large Gold report can unlock
            // this at once; 14900 plus a report of 200 gives 15100 and passes.
            case Achievement.GOLD_15000:
                if (steamData.NumGold >= 15000)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.ABSORB_25:
                if (steamData.NumAbsorb >= 25)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.ABSORB_100:
                if (steamData.NumAbsorb >= 100)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.ABSORB_1000:
                if (steamData.NumAbsorb >= 1000)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.SCAVENGE_25:
                if (steamData.NumScavenge >= 25)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.SCAVENGE_100:
                if (steamData.NumScavenge >= 100)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.SCAVENGE_1000:
                if (steamData.NumScavenge >= 1000)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.KILL_ALL_BOSS:
                // NumBoss only ever rises by one per AchivementTracker call, so this unlocks on
                // the call that brings it to 12.
                if (steamData.NumBoss >= 12)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.KILL_ALL_CHAMPS:
                // Champs and enemies count the same way, one per call: this unlocks when NumChamps
                // reaches 9, and KILL_ALL_ENEMIES unlocks when NumEnemies reaches 79.
                if (steamData.NumChamps >= 9)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.KILL_ALL_ENEMIES:
                if (steamData.NumEnemies >= 79)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.UNLOCK_10_SHASTRAS:
                if (steamData.NumShastras >= 10)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.UNLOCK_50_SHASTRAS:
                if (steamData.NumShastras >= 50)
                {
                    UnlockAchievement(achievement);
                }
                break;
            case Achievement.UNLOCK_ALL_SHASTRAS:
                // NumShastras is compared against the float literal 82f. Every whole count below
                // 82 still fails and 82 or more passes.
                if (steamData.NumShastras >= 82f)
                {
                    UnlockAchievement(achievement);
                }
                break;
            }
        }
        // Unlocks from the loop above set this flag, so they go out in the same frame. Progress
        // reported by AchivementTracker is sent here on the next Update.
        if (m_bStoreStats)
        {
            // All nine counters are written each time, whichever one changed, so Steam always
            // receives the full current steamData.
            SteamUserStats.SetStat("NumAbsorb", steamData.NumAbsorb);
            SteamUserStats.SetStat("NumPots", steamData.NumPots);
            SteamUserStats.SetStat("NumScavenge", steamData.NumScavenge);
            SteamUserStats.SetStat("NumGold", steamData.NumGold);
            SteamUserStats.SetStat("NumMeat", steamData.NumMeat);
            SteamUserStats.SetStat("NumBoss", steamData.NumBoss);
            SteamUserStats.SetStat("NumChamps", steamData.NumChamps);
            SteamUserStats.SetStat("NumEnemies", steamData.NumEnemies);
            SteamUserStats.SetStat("NumShastras", steamData.NumShastras);
            // StoreStats sends the stats together with any achievements set through SetAchievement
            // since the last store. Its return value only says whether the request was sent; the
            // server's answer comes back through OnUserStatsStored.
            bool bSuccess = SteamUserStats.StoreStats();
            // If this failed, we never sent anything to the server, try
            // again later.
            m_bStoreStats = !bSuccess;
        }
    }

    public void AchivementTracker(AchivementState _achieve, int value = 1){
	    // Calls made before stats load are dropped rather than queued, so nothing reported then
	    // reaches steamData or Steam.
	    if(!m_bStatsValid)
		    return;
	    // Absorb, Scavenge, Pots, Meat and Gold add the caller's value, which defaults to 1;
	    // AchivementTracker(AchivementState.Gold, 250) raises NumGold by 250. The value is added
	    // as given, with no range check.
	    if(_achieve == AchivementState.Absorb){
		    steamData.NumAbsorb += value;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Scavenge){
		    steamData.NumScavenge += value;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Pots){
		    steamData.NumPots += value;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Meat){
		    steamData.NumMeat += value;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Gold){
		    steamData.NumGold += value;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Boss){
		    // Boss, Champ, Enemy and UnlockShastra ignore value and always add exactly one per
		    // call.
		    steamData.NumBoss ++;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Champ){
		    steamData.NumChamps ++;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.Enemy){
		    steamData.NumEnemies ++;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.UnlockShastra){
		    steamData.NumShastras ++;
		    m_bStoreStats = true;
	    }
	    else if(_achieve == AchivementState.True || _achieve == AchivementState.Default){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.Shaitan || _achieve == AchivementState.Rakshas || _achieve == AchivementState.Asura){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.Room || _achieve == AchivementState.Tutorial){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.EquipAll || _achieve == AchivementState.Lazy || _achieve == AchivementState.NoDamage){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.Hundred || _achieve == AchivementState.PurchaseAll || _achieve == AchivementState.DiscountBuy || _achieve == AchivementState.Gold500){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.InfantryBoss || _achieve == AchivementState.ArcherBoss || _achieve == AchivementState.MageBoss){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.MonkeyBoss || _achieve == AchivementState.MonkeyMeleeBoss || _achieve == AchivementState.MonkeyRangeBoss){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.ElephantBoss || _achieve == AchivementState.ElephantInfantryBoss || _achieve == AchivementState.ElephantRangeBoss){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.NagaBoss || _achieve == AchivementState.NagaSupportBoss || _achieve == AchivementState.Hasirama){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.Reincarnate || _achieve == AchivementState.CastSpell || _achieve == AchivementState.CastShield){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.Reach10 || _achieve == AchivementState.Veggie){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.ForgeItem || _achieve == AchivementState.ForgeAll || _achieve == AchivementState.ForgeAllRun){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.WarriorRun || _achieve == AchivementState.RangerRun || _achieve == AchivementState.MageRun || _achieve == AchivementState.PaladinRun){
		    OnlyOnceCheck(_achieve);
	    }
	    else if(_achieve == AchivementState.Arena || _achieve == AchivementState.DemonChest || _achieve == AchivementState.Guardian || _achieve == AchivementState.EnemyChest){
		    OnlyOnceCheck(_achieve);
	    }
    }

    private void OnlyOnceCheck(AchivementState _state){
	    // Repeated here so this method also refuses to unlock anything before Steam's achievement
	    // flags have been loaded.
	    if(!m_bStatsValid)
		    return;

	    // Looks for the single table entry paired with _state and stops at the first match. If
	    // that achievement is already unlocked, the check below skips it and the loop ends without
	    // calling Steam, so reporting the same event twice is harmless.
	    foreach (Achievement_t achievement in m_Achievements)
	    {
		    if (achievement.m_bAchieved)
			    continue;
		    // Each branch pairs one AchivementState with one Achievement. A new one-time
		    // achievement needs an enum member, a table entry, a branch here and a matching state
		    // in AchivementTracker.
		    if (_state == AchivementState.Room && achievement.m_eAchievementID == Achievement.CLEAR_A_ROOM)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Tutorial && achievement.m_eAchievementID == Achievement.COMPLETE_TUTORIAL)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Default && achievement.m_eAchievementID == Achievement.DEFAULT_ONLY)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.True && achievement.m_eAchievementID == Achievement.TRUE_ENDING)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Shaitan && achievement.m_eAchievementID == Achievement.COMPLETE_SHAITAN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Rakshas && achievement.m_eAchievementID == Achievement.COMPLETE_RAKSHAS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Asura && achievement.m_eAchievementID == Achievement.COMPLETE_ASURA)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.EquipAll && achievement.m_eAchievementID == Achievement.EQUIP_ALL)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Lazy && achievement.m_eAchievementID == Achievement.LAZY_BUM)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.NoDamage && achievement.m_eAchievementID == Achievement.NO_DAMAGE)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Hundred && achievement.m_eAchievementID == Achievement.HUNDRED_PERCENT)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.DiscountBuy && achievement.m_eAchievementID == Achievement.DISCOUNT_PURCHASE)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.PurchaseAll && achievement.m_eAchievementID == Achievement.PURCHASE_ALL_ITEMS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Gold500 && achievement.m_eAchievementID == Achievement.GOLD_500)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ArcherBoss && achievement.m_eAchievementID == Achievement.KILL_ARCHER_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.InfantryBoss && achievement.m_eAchievementID == Achievement.KILL_INFANTRY_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.MageBoss && achievement.m_eAchievementID == Achievement.KILL_MAGE_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.MonkeyBoss && achievement.m_eAchievementID == Achievement.KILL_MONKEY_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.MonkeyMeleeBoss && achievement.m_eAchievementID == Achievement.KILL_MONKEYMELEE_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.MonkeyRangeBoss && achievement.m_eAchievementID == Achievement.KILL_MONKEYRANGE_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ElephantBoss && achievement.m_eAchievementID == Achievement.KILL_ELEPHANT_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ElephantInfantryBoss && achievement.m_eAchievementID == Achievement.KILL_ELEPHANTINFANTRY_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ElephantRangeBoss && achievement.m_eAchievementID == Achievement.KILL_ELEPHANTRANGE_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.NagaBoss && achievement.m_eAchievementID == Achievement.KILL_NAGA_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.NagaSupportBoss && achievement.m_eAchievementID == Achievement.KILL_NAGASUPPORT_BOSS)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Hasirama && achievement.m_eAchievementID == Achievement.KILL_HASIRAMA)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Reincarnate && achievement.m_eAchievementID == Achievement.REINCARNATE)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.CastSpell && achievement.m_eAchievementID == Achievement.CAST_SPELL)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.CastShield && achievement.m_eAchievementID == Achievement.CAST_SHEILD)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Reach10 && achievement.m_eAchievementID == Achievement.REACH_10)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Veggie && achievement.m_eAchievementID == Achievement.VEGGIE)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ForgeItem && achievement.m_eAchievementID == Achievement.FORGE_ITEM)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ForgeAll && achievement.m_eAchievementID == Achievement.FORGE_ALL_ITEM)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.ForgeAllRun && achievement.m_eAchievementID == Achievement.FORGE_ALL_ITEM_SINGLE_RUN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.WarriorRun && achievement.m_eAchievementID == Achievement.WARRIOR_RUN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.RangerRun && achievement.m_eAchievementID == Achievement.RANGER_RUN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.MageRun && achievement.m_eAchievementID == Achievement.MAGE_RUN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.PaladinRun && achievement.m_eAchievementID == Achievement.PALADIN_RUN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Arena && achievement.m_eAchievementID == Achievement.CLEAR_ARENA)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.Guardian && achievement.m_eAchievementID == Achievement.CLEAR_GUARDIAN)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.DemonChest && achievement.m_eAchievementID == Achievement.OPEN_DEMON_CHEST)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
		    else if (_state == AchivementState.EnemyChest && achievement.m_eAchievementID == Achievement.OPEN_ENEMY_CHEST)
		    {
			    UnlockAchievement(achievement);
			    break;
		    }
	    }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Unlock this achievement
    //-----------------------------------------------------------------------------
    private void UnlockAchievement(Achievement_t achievement)
    {
	    // Setting the local flag first stops Update and OnlyOnceCheck from unlocking this entry
	    // again in later frames. SetAchievement records the unlock with Steam, and it is sent to
	    // the server when the next Update sees m_bStoreStats and calls StoreStats.
	    achievement.m_bAchieved = true;

	    // mark it down
	    SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

	    // Store stats end of frame
	    m_bStoreStats = true;
    }

    //-----------------------------------------------------------------------------
    // Purpose: We have stats data from Steam. It is authoritative, so update
    //			our data with those results now.
    //-----------------------------------------------------------------------------
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // Also reached directly from OnUserStatsStored with a synthesized callback whose game ID
        // is this app's, so the game ID check below passes.
        if (!SteamManager.Initialized)
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // On a failed result nothing is loaded and m_bStatsValid keeps its value. Update will
            // not request again on its own, since m_bRequestedStats is already true.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");
					
                // From here on, Update, AchivementTracker and OnlyOnceCheck start acting on their
                // next call.
                m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements)
                {
                    // The out argument writes Steam's unlocked flag straight into the entry,
                    // replacing any local flag. An achievement unlocked on Steam is then skipped
                    // by later checks, and one reset there becomes available again.
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret)
                    {
                        // The display name and description are fetched only when Steam knows the
                        // API name; otherwise the entry keeps the text from the table.
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }

                // load stats
                SteamUserStats.GetStat("NumPots", out steamData.NumPots);
                // Every counter in steamData is replaced by Steam's value, discarding local
                // increments not yet stored. The stat names must match those used with SetStat in
                // Update.
                SteamUserStats.GetStat("NumAbsorb", out steamData.NumAbsorb);
                SteamUserStats.GetStat("NumScavenge", out steamData.NumScavenge);
                SteamUserStats.GetStat("NumGold", out steamData.NumGold);
                SteamUserStats.GetStat("NumMeat", out steamData.NumMeat);
                SteamUserStats.GetStat("NumBoss", out steamData.NumBoss);
                SteamUserStats.GetStat("NumChamps", out steamData.NumChamps);
                SteamUserStats.GetStat("NumEnemies", out steamData.NumEnemies);
                SteamUserStats.GetStat("NumShastras", out steamData.NumShastras);
		
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: Our stats data was stored!
    //-----------------------------------------------------------------------------
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // Reports on the StoreStats request sent from Update. Failures other than InvalidParam
            // are only logged, and Update does not resend, because m_bStoreStats was already
            // cleared when StoreStats returned true.
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                // OnUserStatsReceived reads only m_eResult and m_nGameID from its argument, so
                // setting these two lets the reload pass both of its checks.
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    //-----------------------------------------------------------------------------
    // Purpose: An achievement was stored
    //-----------------------------------------------------------------------------
    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // Steam reports a plain unlock with m_nMaxProgress of 0 and a progress notification
            // with a non-zero maximum; both are only logged.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }
    
    //-----------------------------------------------------------------------------
    // Purpose: Render stats
    //-----------------------------------------------------------------------------
    public void StatsRender()
    {
	    // GUILayout calls are valid only during an OnGUI pass, so this must be called from there.
	    // Render calls it only after its SteamManager.Initialized check.
	    GUILayout.Space(10);
	    GUILayout.Label("NumAbsorb: "+steamData.NumAbsorb);
	    GUILayout.Label("NumPots: "+steamData.NumPots);
	    GUILayout.Label("NumScavenge: "+steamData.NumScavenge);
	    GUILayout.Label("NumMeat: "+steamData.NumMeat);
	    GUILayout.Label("NumGold: "+steamData.NumGold);
	    GUILayout.Label("NumBoss: "+steamData.NumBoss);
	    GUILayout.Label("NumChamps: "+steamData.NumChamps);
	    GUILayout.Label("NumEnemies: "+steamData.NumEnemies);
	    GUILayout.Label("NumShastras: "+steamData.NumShastras);
	    GUILayout.Space(10);
    }
    /// <summary>
    /// Kept between GUI passes because BeginScrollView returns the updated offset, which has to be
    /// passed back on the next pass for the view to stay scrolled.
    /// </summary>
    public Vector2 scrollPosition = Vector2.zero;
    //-----------------------------------------------------------------------------
    // Purpose: Render the window
    //-----------------------------------------------------------------------------
    public void Render()
    {
	    // Without Steam only a notice is drawn. This also avoids reading steamData, which OnEnable
	    // leaves unset in that case.
	    if (!SteamManager.Initialized)
	    {
		    GUILayout.Label("Steamworks not Initialized");
		    return;
	    }
	    StatsRender();
	    // ResetAllStats(true) clears achievements as well as stats. The following
	    // RequestCurrentStats brings a fresh UserStatsReceived that reloads steamData and the
	    // unlocked flags through OnUserStatsReceived.
	    if (GUILayout.Button("RESET STATS AND ACHIEVEMENTS"))
	    {
		    SteamUserStats.ResetAllStats(true);
		    SteamUserStats.RequestCurrentStats();
            AchivementTracker(AchivementState.ResetState, 1);
	    }
	    GUILayout.Space(10);
	    // The achievement list is drawn inside a fixed 400 by 350 scroll area so a long table does
	    // not stretch the window.
	    scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(400),GUILayout.Height(350));
	    // Achievements
	    foreach (Achievement_t ach in m_Achievements)
	    {
		    // Shows the enum name, which is also the Steam API name, with the local flag, not the
		    // display name loaded from Steam.
		    GUILayout.Label(ach.m_eAchievementID.ToString() + ": " + ach.m_bAchieved);
		    GUILayout.Space(5);
	    }
	    GUILayout.EndScrollView();
    }

}
