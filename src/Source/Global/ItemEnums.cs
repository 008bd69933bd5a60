/*
 * Holds item-related enumerations only: ItemName, shorter lists that mostly reuse its member names
 * for loot, shop, gold, arrow, misc-drop, potion and blacksmith use, and small enums for equip
 * slots, item sources, drop kinds, chest outcomes and buffs. No member in the file has an explicit
 * value, so each integer is just the member's position in its own list. The same name therefore
 * often has different numbers in different lists, and only the name links them.
 */
using UnityEngine;

namespace ItemEnums 
{
	///<summary>
	///	ItemName is the Enumerator which holds all the item names in the project. 
	/// Special Note: Make sure this enumerator is same as the ItemName Enumerator in the
	///	ItemCreator. Any change in the numerator here, requires the same change down there.
	///	Only incremental addition is allowed. Remove the item from this list if it is no longer.
	/// needed. 
	/// </summary>
	public enum ItemName
	{
		/// <summary>
		/// Each member's number is its position: None is 0, Empty 1, Gold 2, Gold1 3 and Key 23, so
		/// inserting anywhere shifts every later number.
		/// </summary>
		None,
		Empty,
		Gold,
		Gold1,
		Gold2,
		Gold3,
		Gold4,
		Gold5,
		Arrows5,
		Arrows15,
		ArrowsFull,
		SmallMeat,
		BigMeat,
		Hrudaya,
		AnkhOfDeva,
		AnkhOfVanara,
		AnkhOfHathira,
		AnkhOfNaga,
		MastikshOfDeva,
		MastikshOfVanara,
		MastikshOfHathira,
		MastikshOfNaga,
		Mirchi,
		Key,
		T_Whetstone,
		T_Teer,
		T_Chal,
		T_Anubhav,
		T_Jadoogar,
		T_Bal,
		T_Raftaar,
		Keys,
		AntiDote,
		Water,
		Aushad,
		Dava,
		Amrut,
		ShopQuiver,
		Nakshatra,
		Tarkash,
		RandWeapon,
		RandBow,
		RandMagic,
		RandArmor,
		W_WarriorMace,
		RW_Dhanush,
		W_RakshasaRangerClaws,
		RW_RangerDhanush,
		W_PaladinHammer,
		W_RakshasaMageClaws,
		MW_MageDefault,
		W_BrokenTalvara,
		W_MautMaul,
		W_Nagin,
		W_AgniMaul,
		W_Vayrakh,
		W_Loharaka,
		W_MaharakshaTalvar,
		W_IronTalvar,
		W_DevTalvar,
		W_Kulhaad,
		W_MahaKulhaad,
		W_ScytheOfNagin,
		W_SaktScythe,
		W_VanarGadha,
		W_Nakhoon,
		W_Panja,
		W_Chalakiya,
		W_Tejbaaz,
		W_KhooniPanja,
		W_HatyaraPanja,
		W_VanarPanja,
		W_VichitraPanja,
		W_Gajodhar,
		W_Balveer,
		W_Rakshasan,
		W_Shurveer,
		W_UlkaHathoda,
		W_Hathoda,
		W_Sarvanash,
		W_Nokeela,
		RW_VanDhanush,
		RW_BhariDhanush,
		RW_TivrDhanush,
		RW_VeeshDhanush,
		RW_SanvegDhanush,
		RW_SaralDhanush,
		RW_PragadDhanush,
		RW_VanarDhanush,
		RW_VichitraDhanush,
		BW_Nagagaami,
		BW_Gustraka,
		BW_Choukana,
		BW_Undadaraya,
		BW_Golmanda,
		BW_Nirdaya,
		JW_Bhala,
		JW_VeeshBhala,
		JW_Naraksur,
		JW_Vinashak,
		JW_Dhrohinaka,
		JW_Bhari,
		JW_VishalBhala,
		MW_Agniraksa,
		MW_VayuRaksa,
		MW_Tusharaka,
		MW_Vidhyutvan,
		MW_Jwala,
		A_IronShoudlers,
		A_SiphaiShoulders,
		A_DevaShoulders,
		A_YodharakaShoulders,
		A_MahaRakshasaShoulders,
		A_DhanushyavanShoulder,
		A_BhalShoulder,
		A_MahabhalShoulder,
		A_BandaarShoulder,
		A_MakratShoulder,
		A_BallersShoulder,
		A_HathiraShoulderGuard,
		A_MahothShoulder,
		A_NagaShoulder,
		H_IronGauntlets,
		H_SiphaiGauntlets,
		H_DevaGauntlets,
		H_YodharakaGauntlets,
		H_MahaRakshasaGauntlets,
		H_DhanushyavanGauntlets,
		H_KrosaboGauntlets,
		H_UndaboGauntlets,
		H_BhalGauntlets,
		H_MahabhalGauntlets,
		H_BandaarGauntlets,
		H_MakratGauntlet,
		H_HathiraHandKavach,
		H_MahothHandKavach,
		H_CannoneerHandGuard,
		H_NagaHandGuard,
		F_IronLegKavach,
		F_SiphaiLegKavach,
		F_DevaLegKavach,
		F_YodharakaLegKavach,
		F_MahaRakshasaLegKavach,
		F_BandaarLeggers,
		F_MakratLegGuard,
		F_TrappersLegProtectors,
		F_HathiraLegProtectors,
		F_MahothLegKavach,
		F_NagaLegKavach

	}

	/// <summary>
	/// None sits at 5, so default(EquipType) is Hand, not None.
	/// </summary>
	public enum EquipType
	{
		Hand,
		Shoulder,
		Leg,
		Melee,
		Range,
		None,
		Taaviz
	}

	public enum AddDrop
	{
		Meat,
		Gold,
		Quiver
	}

	public enum HealTypes
	{
		None,
		SmallMeat,
		BigMeat
	}

	/// <summary>
	/// Shares names with ItemName but not numbers: LootItem.Gold1 is 1 while ItemName.Gold1 is 3,
	/// and Key here follows MastikshOfVanara, so convert by name.
	/// </summary>
	public enum LootItem
	{	
		None,
		Gold1,
		Gold2,
		Gold3,
		Gold4,
		Gold5,
		Arrows5,
		Arrows15,
		ArrowsFull,
		SmallMeat,
		BigMeat,
		Hrudaya,		
		AnkhOfDeva,
		AnkhOfVanara,
		AnkhOfHathira,	
		AnkhOfNaga,
		MastikshOfDeva,
		MastikshOfVanara,	
		Key,
		MastikshOfHathira,
		MastikshOfNaga,
		Mirchi,
	}

	/// <summary>
	/// T_Jadoogar and T_Bal come before T_Anubhav here, unlike in ItemName, so position and value
	/// both differ from ItemName.
	/// </summary>
	public enum ShopExclusive
	{
		Empty, T_Whetstone, T_Teer, T_Chal, T_Jadoogar, T_Bal, T_Anubhav, T_Raftaar, 
		Keys, AntiDote, Water, Aushad, Dava, Amrut, ShopQuiver, Nakshatra
	}

	/// <summary>
	/// Gold1 is 1 here but 3 in ItemName.
	/// </summary>
	public enum Gold
	{
		Empty, Gold1, Gold2, Gold3, Gold4, Gold5
	}

	public enum Arrows
	{
		Empty, 
		Arrows5, 
		Arrows15, 
		ArrowsFull
	}

	public enum MiscDrops
	{
		Empty,
		Key,
		AnkhOfDeva,
		AnkhOfVanara,
		AnkhOfHathira,
		AnkhOfNaga,
		MastikshOfDeva,
		MastikshOfVanara,
		MastikshOfHathira,
		MastikshOfNaga,
		Mirchi
	}

	/// <summary>
	/// None is 0 and Empty 1, so an unset value is None rather than Empty.
	/// </summary>
	public enum Potions
	{
		None, Empty, SmallMeat, BigMeat, Mastiksh, Hrudaya
	}

	/// <summary>
	/// None is 0, so an unset ItemType is None.
	/// </summary>
	public enum ItemType
	{
		None,
		Equipped,
		Shop,
		Loot,
		BlackSmith,
		Aukaad,
		Inventory
	}

	public enum ChestOpenType
	{
		Item, Gold, Exp
	}	

	/// <summary>
	/// None is 0, so an unset DropType is None.
	/// </summary>
	public enum DropType{
		None,
		Chest,
		Loot,
		Scavenge,
		Throw,
		Gold
	}

	/// <summary>
	/// Names match the ItemName members from Tarkash to RandArmor, in the same order.
	/// </summary>
	public enum BlackSmith{
		Tarkash,
		RandWeapon,
		RandBow,
		RandMagic,
		RandArmor
	}

	/// <summary>
	/// Eight members numbered 0 to 7 with no None, so an unset value reads as MaxDmg.
	/// </summary>
	public enum DroplingBuff
	{
		MaxDmg,
		AnkhDmgBoost,
		AnkhNeverMiss,
		MaxStamina,
		MastikshHealthBoost,
		XpBoost,
		ElementalImmunity,
		MSBoost
	}
}
