/*
 * Picks and tracks rune drops. Awake registers the instance as rManager, and Start creates the
 * RuneRNG ignore-list builder and the RuneUpgrades helper, so GetRune and GetUpgrade need Start to
 * have run. GetRune returns a tutorial or per-class HackManager rune when one applies. Otherwise
 * it filters fullDropList, draws one rune at random and records it in generatedRunes so later
 * draws exclude it. Rune attributes come from XML nodes through the Fetch methods, and unlock, new
 * and codex flags come from colon-separated save strings.
 */
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using TelriTor;
using UnityEngine;


public class RuneManager : MonoBehaviour {

	public const float RuneCount = 82f;
	/// <summary>
	/// Holds whichever instance ran Awake last.
	/// </summary>
	public static RuneManager rManager;

	/// <summary>
	/// The candidate pool for random drops; LoadAllRunes replaces it with the list from RunesXML.
	/// </summary>
	[SerializeField]
	private List<RuneType> fullDropList;
	private RuneRNG runeRNG;
	private RuneUpgrades runeUpgrade;
	[SerializeField]
	private List<RuneType> generatedRunes;

	public struct Rune{
		public RuneType drop;
	}

	public enum RuneType{
		None = 0,
		Hatred,
		Vengeance,
		Resilience,
		Cunning,
		Mantra,
		Melee,
		Range,
		Mage,
		Health,
		Agility,
		AttackSpeed,
		Luck,
		DamageRange,
		Stamina,
		MaxDmg,
		AnkhDmgBoost,
		AnkhNeverMiss,
		MaxStamina,
		MastikshHealthBoost,
		BonusHealth,
		AttackSpeedBonus,
		Armor,
		SlashingDamage,
		Fire,
		Stone,
		Cold,
		Electric,
		Stun,
		HealAfterKill,
		DecreasesEnemyHpPassive,
		IncreaseMeleeDmg,
		SpellIncreasesDmg,
		DmgBuffSpell,
		BonusDmgToRangeUnits,
		EveryKillIncreasesDmg,
		Critical,
		ChanceToDoAddDmg,
		InsaneDmgHpLoss,
		Execute,
		GainDmgPerEnemyInRoom,
		Poison,
		DmgIncreaseForMissingHP,
		BonusDmgPerArmor,
		ChanceHealOnScavenge,
		BonusDmgBasedOnDistance,
		Quivers,
		InfiniteArrows,
		BonusDmgToMeleeUnits,
		PenetratingShot,
		SplitShot,
		GoldHeal,
		GoldRefillQuiver,
		SpellGold,
		Evasion,
		KillXp,
		Discount,
		BonusDmgOnLowHP,
		CheatDeath,
		BonusDmgAgainstBossAndChamp,
		EveryRangeUnitKilledWillGiveArrows,
		Vidyut,
		GroundStomp,
		DecreasesEnemyHpSpell,
		ElectricWard,
		MeteorStrike,
		LightningStrike,
		AgniPrana,
		FreezeWard,
		RevolvingOrbs,
		Twister,
		DeathJump,
		OneShotOneKill,
		Hex,
		BurnAll,
		SpellCostReduce,
		EnemyOnDeathShootsFireBalls,
		Heal,
		WindShield,
		FireShield,
		HealOnLevelUp,
		DamageShield,
		HealPerEnemyInRoom,
		BlastShield,
		FullHeal,
		StunShield,
		BonusHPPerArmour,
		BoostHpDuringBoss,
		HealAfterRoomEnd,
		StrongerShields,
		ShrapitRekha,
		LifeSteal,
		MeleeAttackSpeed,
		RangeAttackSpeed,
		MeleeAttackSpeedBonus,
		RangeAttackSpeedBonus,
		ReduceStaminaRequirement,
		ElementalResistance,
		OneStamina,
		StaminaIncrease,
		HealthBoost,
		MeleeBonus,
		RangeBonus,
		IncreaseMeleeDmgUpgrade,
		SpellIncreasesDmgUpgrade,
		DmgBuffSpellUpgrade,
		BonusDmgToRangeUnitsUpgrade,
		EveryKillIncreasesDmgUpgrade,
		CriticalUpgrade,
		InsaneDmgHpLossUpgrade,
		ExecuteUpgrade,
		GainDmgPerEnemyInRoomUpgrade,
		DmgIncreaseForMissingHPUpgrade,
		BonusDmgPerArmorUpgrade,
		DamageShieldUpgrade,
		BonusDmgOnLowHPUpgrade,
		QuiversUpgrade,
		BonusDmgToMeleeUnitsUpgrade,
		PenetratingShotUpgrade,
		SplitShotUpgrade,
		GoldHealUpgrade,
		GoldRefillQuiverUpgrade,
		SpellGoldUpgrade,
		KillXpUpgrade,
		DiscountUpgrade,
		CheatDeathUpgrade,
		BonusDmgAgainstBossAndChampUpgrade,
		EveryRangeUnitKilledWillGiveArrowsUpgrade,
		EvasionUpgrade,
		VengeanceUpgrade,
		InfiniteArrowsUpgrade,
		BonusDmgBasedOnDistanceUpgrade,
		PoisonUpgrade,
		ChanceHealOnScavengeUpgrade,
		TwisterUpgrade,
		AgniPranaUpgrade,
		OneShotOneKillUpgrade,
		BurnAllUpgrade,
		VidyutUpgrade,
		GroundStompUpgrade,
		DecreasesEnemyHpSpellUpgrade,
		ElectricWardUpgrade,
		MeteorStrikeUpgrade,
		LightningStrikeUpgrade,
		FreezeWardUpgrade,
		RevolvingOrbsUpgrade,
		DeathJumpUpgrade,
		HexUpgrade,
		SpellCostReduceUpgrade,
		EnemyOnDeathShootsFireBallsUpgrade,
		BonusHPPerArmourUpgrade,
		HealUpgrade,
		LifeStealUpgrade,
		BoostHpDuringBossUpgrade,
		WindShieldUpgrade,
		FireShieldUpgrade,
		HealOnLevelUpUpgrade,
		HealPerEnemyInRoomUpgrade,
		BlastShieldUpgrade,
		FullHealUpgrade,
		StunShieldUpgrade,
		HealAfterRoomEndUpgrade,
		StrongerShieldsUpgrade,
		ShrapitRekhaUpgrade,
		BonusHealthUpgrade,
		StaminaBonus,
		ThickSkin,
		ThickSkinUpgrade,
		RangeInvul,
		RangeInvulUpgrade,
		BurnActive,
		BurnActiveUpgrade,
		DamageSteal,
		DamageStealUpgrade,
		ElementalResistanceUpgrade,
		ElementalHeal,
		ElementalHealUpgrade,
		StaminaSteal,
		StaminaStealUpgrade,
		BlinkStrike,
		BlinkStrikeUpgrade,
		DecreaseDamageOnHit,
		XpBoost,
		ElementalImmunity,
		MSBoost,
		MSBoostRune,
		MSBoostRuneUpgrade,
		TaveezXPBoost,
		CDReduce,
		CDReduceUpgrade,
		MagicPiercing,
		MagicStaminaChance,
		RandomMagic,
		IncreasesHammerDamage,
		ForgeHeal,
		LevelHealth,
		BossAndChampKillHeal,
		StaminaDamage,
		LevelDamage,
		DestroyMeleeWeaponForDmg,
		MagicPiercingUpgrade,
		MagicStaminaChanceUpgrade,
		RandomMagicUpgrade,
		IncreasesHammerDamageUpgrade,
		ForgeHealUpgrade,
		LevelHealthUpgrade,
		BossAndChampKillHealUpgrade,
		StaminaDamageUpgrade,
		LevelDamageUpgrade,
		DestroyMeleeWeaponForDmgUpgrade,
	}

	private void Awake(){
		rManager = this;
		generatedRunes = new List<RuneType>();
	}

	private void Start () {
	    runeRNG = new RuneRNG ();
		runeUpgrade = new RuneUpgrades ();
	}

	/// <summary>
	/// Upgrade variants are first mapped to their base type, so GoldHealUpgrade and
	/// GoldRefillQuiverUpgrade also return true.
	/// </summary>
	public bool IsGoldSpell(RuneType r){
		r = GetUpgrade ().DefaultRune (r);
		if (r == RuneType.GoldHeal || r == RuneType.GoldRefillQuiver)
			return true;
		return false;
	}

	public void ClearRunes(){
		generatedRunes.Clear ();
	}

	/// <summary>
	/// Clears the current list, then keeps the caller's list object itself, so later picks are
	/// added to that same list.
	/// </summary>
	public void ResetGenRunes(List<RuneType> genRunes){
		generatedRunes.Clear ();
		generatedRunes = genRunes;
	}

	public RuneUpgrades GetUpgrade(){return runeUpgrade;}

	/// <summary>
	/// Precedence is the tutorial rune, then the HackManager rune for the slot's class, then a
	/// random draw. Only random draws are added to generatedRunes.
	/// </summary>
	public RuneType GetRune(RuneTween rt){
		string slotRare = rt.GetSlotRarity();
		string classType = rt.GetClassType().ToString();
		string lastRune = rt.GetLastRune();
		string savedRune = rt.GetSavedRune();
        
		if (TutorialManager.tManager.IsTutorial () && rt.IsTutorialRune())
			return RuneType.Vidyut;

		if (classType == RuneEnums.ClassType.Warrior.ToString () && HackManager.hack.GetWarriorRune () != RuneType.None)
			return HackManager.hack.GetWarriorRune ();
		else if (classType == RuneEnums.ClassType.Ranger.ToString () && HackManager.hack.GetRangeRune() != RuneType.None)
			return HackManager.hack.GetRangeRune ();
		else if (classType == RuneEnums.ClassType.Mage.ToString () && HackManager.hack.GetMageRune() != RuneType.None)
			return HackManager.hack.GetMageRune ();
		else if (classType == RuneEnums.ClassType.Paladin.ToString () && HackManager.hack.GetPaladinRune () != RuneType.None)
			return HackManager.hack.GetPaladinRune ();

		// The ignore list from RuneRNG is built fresh for this slot. The drawn rune is recorded
		// even when AllDrop returns None.
		RuneType g = AllDrop (classType, slotRare, string.Empty, savedRune, runeRNG.RNG(rt),rt.GetVariant().ToString());
		generatedRunes.Add (g);
		return g;
	}

	public bool PickedRunes(RuneType r){
		foreach (RuneType re in generatedRunes) {
			if (re == r)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Builds the eligible list from fullDropList and skips ignored runes first. If savedRune is
	/// non-empty, each remaining entry adds that parsed rune instead, so the draw can only return
	/// it. Otherwise it drops runes already generated, the last rune, and Vidyut during the
	/// tutorial. The rest must match the class and pass IsSlotApplicable.
	/// </summary>
	private RuneType AllDrop (string stat,string slotRare,string lastRune,string savedRune,List<RuneType> ignoreList,string variant){
		List<RuneType> dropList = new List<RuneType>();
		foreach (RuneType r in fullDropList) {
			if (ignoreList.Contains(r))
				continue;
			else if(savedRune != null && savedRune.Length > 0){
				// Enum.Parse throws ArgumentException if savedRune is not a RuneType name.
				RuneType ri1 = (RuneType)System.Enum.Parse (typeof(RuneType), savedRune.ToString());
				dropList.Add(ri1);
				continue;
			}
			if (generatedRunes.Contains (r) || r.ToString().Equals(lastRune))
				continue;
			if (TutorialManager.tManager.IsTutorial () && r == RuneType.Vidyut)
				continue;
			string rStat = FetchRuneDataStr (r.ToString (), "classType");
			string rRare = FetchRuneDataStr (r.ToString (), "rarity");
			if (stat == rStat && IsSlotApplicable(slotRare,rRare)){
				dropList.Add(r);
			}
		}
		// The index is drawn before the empty check. When the list is empty the index is unused,
		// and None is returned after logging.
		int id = OgreUltis.SystemRandValue(dropList.Count);
		if (dropList.Count == 0) {
			Debug.LogError (savedRune);
			Debug.LogError (stat + " Rune Error! " + slotRare);
			return RuneType.None;
		}
		RuneType rs = dropList [id];
		return rs;
	}

	/// <summary>
	/// A Common slot accepts only runes whose rarity is Common, a Rare slot accepts any rarity, and
	/// any other slot string accepts none. For example, a Common slot with a Rare rune gives false.
	/// </summary>
	private bool IsSlotApplicable(string slot, string runeRare){
		if (slot == RuneEnums.SlotRarity.Common.ToString () && runeRare == slot) {
			return true;
		}else if (slot == RuneEnums.SlotRarity.Rare.ToString ()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes the save file whenever this manager is destroyed, which in Unity includes scene
	/// unload.
	/// </summary>
	public void OnDestroy(){
		GameSave.SaveFile ();
	}

	public void LoadAllRunes(){
		fullDropList.Clear ();
		fullDropList = RunesXML.GetInstance().GetAllRunes ();
	}

	#region Acessing Runes
	/// <summary>
	/// Looks up the rune's XML node by name and parses the named attribute. A missing node or
	/// attribute, or a non-integer value, is caught, logged and returned as 0, which callers cannot
	/// tell apart from a stored 0.
	/// </summary>
	public int FetchRuneDataInt(string name, string type){
		try
		{
			XmlNode child = null;
			child = XMLManager.xmlManager.FetchRunesData(name);
			return int.Parse(child.Attributes[type].Value.ToString());
		}
		catch
		{
			Debug.LogError (name + "_" + type);
		}
		return 0;
	}

	public float FetchRuneData(string name, string type){
		try
		{
			XmlNode child = null;
			child = XMLManager.xmlManager.FetchRunesData(name);
			return float.Parse(child.Attributes[type].Value.ToString());
		}
		catch
		{
			Debug.LogError ("ERROR! "+name + "  " + type + " not found!!");
		}
		return 0;
	}

	/// <summary>
	/// Uses the same lookup but returns the raw attribute text. Any failure is logged and yields an
	/// empty string, which callers such as IncrementStat then compare against class names.
	/// </summary>
	public string FetchRuneDataStr(string name, string type){
		try
		{
			XmlNode child = null;
			child = XMLManager.xmlManager.FetchRunesData(name);
			return child.Attributes[type].Value.ToString();
		}
		catch
		{
			Debug.LogError (name + "_" + type);
		}
		return string.Empty;
	}

	/// <summary>
	/// A failed lookup leaves returnStr empty, and only non-empty text is passed to SpliceText with
	/// charCount.
	/// </summary>
	public string FetchRuneDataStrAligned(string name, string type,int charCount = 20){
		string returnStr = string.Empty;
		try
		{
			XmlNode child = null;
			child = XMLManager.xmlManager.FetchRunesData(name);
			returnStr = child.Attributes[type].Value.ToString();
		}
		catch
		{
			Debug.LogError (name + "_" + type);
		}

		if (returnStr != string.Empty)
			returnStr = OgreUltis.SpliceText (returnStr, charCount);

		return returnStr;
	}
	#endregion
	/// <summary>
	/// The save string holds colon-separated rune names. Whole entries are compared, so "Heal" does
	/// not match a stored "HealUpgrade"; IsNewRune and IsCodexNew follow the same pattern with
	/// their own save keys.
	/// </summary>
	public bool IsRuneUnlocked(RuneType r){
		string str = GameSave.LoadStrData (GameSave.DataType.RuneProgress);
		List<string> unlocks = str.Split (':').ToList ();
		return unlocks.Contains (r.ToString ());
	}

	public bool IsNewRune(RuneType r){
		string str = GameSave.LoadStrData (GameSave.DataType.NewRunes);
		List<string> unlocks = str.Split (':').ToList ();
		return unlocks.Contains (r.ToString ());
	}

	public bool IsCodexNew(RuneType r){
		string str = GameSave.LoadStrData (GameSave.DataType.RuneCodex);
		List<string> unlocks = str.Split (':').ToList ();
		return unlocks.Contains (r.ToString ());
	}

}
