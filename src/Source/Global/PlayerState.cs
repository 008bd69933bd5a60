/*
 * Enums for player hero class, skin and spell cast result; HeroType.None here is 2.
 */
using System;

namespace PlayerEnums
{
	public enum HeroType
	{
		Melee,
		Range,
		None
	};
	
	public enum SkinType
	{
		Warrior,
		Ranger,
		Paladin,
		Mage
	}

	public enum SpellCastResponse
	{
		True,
		False,
		HealthIsFull
	}
}
