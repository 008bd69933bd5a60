/*
 * Plain enums for runes, classes, stat kinds and slot rarity; ClassType.None is 5, so
 * default(ClassType) is Ranger.
 */
using UnityEngine;

namespace RuneEnums 
{
	public enum Variant{
		One,
		Two,
		Three,
		Four
	}

	public enum RuneType{
		Normal,
		Upgrade
	}

	public enum ClassType
	{
		Ranger, 
		Warrior, 
		Mage, 
		Paladin, 
		Theif,
		None,
		Misc
	}

	public enum RuneClassType
	{
		Ranger, 
		Warrior,
		Mage, 
		Paladin
	}

	public enum StatType
	{
		stat, 
		passive, 
		spell
	}

	public enum SlotRarity{
		Common,
		Rare,
		None
	}
}
