// The armoury's enums. Weapons and armours are named as their items are (ItemEnums.ItemName), so that an item's name
// parses to its equipment slot and back.
namespace ArmoryEnums
{
	// every weapon by its item name (ItemEnums.ItemName): melee W_, bows RW_, boomerangs BW_, javelins JW_, magic MW_;
	// None is an empty ranged slot
	public enum WeaponType
	{
		None,
		W_WarriorMace,
		W_RakshasaRangerClaws,
		W_PaladinHammer,
		W_RakshasaMageClaws,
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
		RW_Dhanush,
		RW_RangerDhanush,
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
		MW_MageDefault,
		MW_Agniraksa,
		MW_VayuRaksa,
		MW_Tusharaka,
		MW_Vidhyutvan,
		MW_Jwala
	}

	// shoulder armours (A_) by item name; None is an empty slot
	public enum ArmorType
	{
		None,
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
		A_NagaShoulder
	}

	// hand armours (H_) by item name; None is an empty slot
	public enum HandArmorType
	{
		None,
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
		H_NagaHandGuard
	}

	// leg armours (F_) by item name; None is an empty slot
	public enum LegArmorType
	{
		None,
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

	// every armour, for an item of the codex; None shows no armour
	public enum Armors
	{
		None,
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

	// a weapon's class, as the weapon data's weaponClass names it; Default is a class's starting weapon,
	// None the empty ranged slot
	public enum ItemClass
	{
		None,
		Default,
		Sword,
		Claw,
		Hammer,
		Bow,
		Boomerang,
		Spear,
		Mage
	}

	// an item's category, as the item data's category names it
	public enum Category
	{
		SwordWeapon,
		ClawWeapon,
		HammerWeapon,
		BowWeapon,
		BoomerangWeapon,
		SpearWeapon,
		MageWeapon,
		ShoulderArmour,
		HandArmour,
		LegArmour,
		Taveez,
		Consumable
	}

	// the items a floor can drop, by kind (the starting weapons never drop)
	public enum Swords
	{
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
		W_VanarGadha
	}

	public enum Claws
	{
		W_Nakhoon,
		W_Panja,
		W_Chalakiya,
		W_Tejbaaz,
		W_KhooniPanja,
		W_HatyaraPanja,
		W_VanarPanja,
		W_VichitraPanja
	}

	public enum Hammers
	{
		W_Gajodhar,
		W_Balveer,
		W_Rakshasan,
		W_Shurveer,
		W_UlkaHathoda,
		W_Hathoda,
		W_Sarvanash,
		W_Nokeela
	}

	public enum Bows
	{
		RW_VanDhanush,
		RW_BhariDhanush,
		RW_TivrDhanush,
		RW_VeeshDhanush,
		RW_SanvegDhanush,
		RW_SaralDhanush,
		RW_PragadDhanush,
		RW_VanarDhanush,
		RW_VichitraDhanush
	}

	public enum Boomerangs
	{
		BW_Nagagaami,
		BW_Gustraka,
		BW_Choukana,
		BW_Undadaraya,
		BW_Golmanda,
		BW_Nirdaya
	}

	public enum Javelins
	{
		JW_Bhala,
		JW_VeeshBhala,
		JW_Naraksur,
		JW_Vinashak,
		JW_Dhrohinaka,
		JW_Bhari,
		JW_VishalBhala
	}

	public enum Mage
	{
		MW_Agniraksa,
		MW_VayuRaksa,
		MW_Tusharaka,
		MW_Vidhyutvan,
		MW_Jwala
	}
}
