// The names of the buffs that items give. An item's data lists its buffs as "Name:value[:value]" (buff1..buff8);
// the armoury, the item tab and the consumables read them by these names.
namespace BuffNames
{
	public enum BuffName
	{
		None,

		// base stats of weapons and armours
		Melee,
		Range,
		Mage,
		Armor,
		Health,
		Agility,
		Stamina,
		StaminaRequired,
		AttackSpeedBonus,
		MeleeAttackSpeed,
		RangeAttackSpeed,
		ArmorRepair,
		BonusQuivers,

		// item abilities
		SpellBonus,
		Bleed,
		Ricochet,
		ReturnBack,
		ReturnRang,
		RotateRang,
		TrapEscape,
		BonusGold,
		ChanceBonusGold,
		TrueStrike,
		ReturnDamage,
		MeleeUnitBonusDamage,
		MeteorStrikeChance,
		MeteorStrikeDmg,
		MiniStun,
		LightningChance,
		LightningDamage,
		ThunderClapChance,
		LightningStormChance,
		LightningStormDamage,
		WallBounce,
		Marked,
		ArrowResistance,
		MeleeResistance,
		MageResistance,

		// consumables
		Heal,
		AntiDote,
		Extinguish,
		SpellRecharge,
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
