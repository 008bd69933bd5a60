/*
 * Holds per-class settings for the player character and exposes them through a static instance set
 * in Awake. The stored skin selects the starting stats, display name and default melee and ranged
 * weapons. Skins other than Ranger, Mage or Paladin fall back to the warrior choices, and for
 * ranged weapons Paladin also gets the fallback RW_Dhanush. Agility read from Player is turned
 * into a normalized movement value and a speed label, and two helpers label attack-speed values.
 */
using UnityEngine;

public class AsuraStats : MonoBehaviour
{
	public static AsuraStats stats;
	
	[Header("Asura Class")]
	[SerializeField]PlayerEnums.SkinType skin;
	#region Start
	[Header("Starting Stats")]
	[SerializeField]StartingStats warrior;
	[SerializeField]StartingStats ranger;
	[SerializeField]StartingStats mage;
	[SerializeField]StartingStats paladin;
	#endregion
	#region Stamina
	[Header("Stamina Stats")]
	#region MovementSpeed
	[SerializeField]float rollStamina = 2.5f;
	#endregion
	#region Stamina Regeneration
	[SerializeField]float staminaDelay = 1f;
	[SerializeField]float fullStaminaRechargeTime = 5f;
	#endregion
	#endregion

	/// <summary>
	/// The last instance to wake holds the static reference; code reading stats before any Awake
	/// runs sees null.
	/// </summary>
	public void Awake()
	{
		stats = this;
	}

	#region Stamina Regeneration
	public float StaminaDelay
	{
		get
		{
			return staminaDelay;
		}
	}

	public float StaminaRechargeTime
	{
		get
		{
			return fullStaminaRechargeTime;
		}
	}
	#endregion

	#region MovementSpeed
	public float RollStamina
	{
		get
		{
			return rollStamina;
		}
	}
	public float MinMS
	{
		get
		{
			return 5f;
		}
	}

	public float MaxMS
	{
		get
		{
			return 7.5f;
		}
	}

	public float MSDiff
	{
		get
		{
			return MaxMS - MinMS;
		}
	}

	/// <summary>
	/// Maps agility onto the 5 to 7.5 movement range: agility 6.25 gives (6.25 - 5) / 2.5 = 0.5.
	/// The result is not clamped, so agility 8 yields 1.2 and agility 4 yields -0.4.
	/// </summary>
	public float GetMSValue()
	{
		float val = Player.player.GetAttribute().Agility - MinMS;
		return val / MSDiff;
	}
	#endregion

	#region Attributes
	/// <summary>
	/// Enum.Parse is case-sensitive here and throws for a name that is not a SkinType member.
	/// </summary>
	public void SetSkin(string _str)
	{
		SetSkin((PlayerEnums.SkinType)System.Enum.Parse(typeof(PlayerEnums.SkinType), _str));
	}

	public void SetSkin(PlayerEnums.SkinType _skin)
	{
		skin = _skin;
	}

	public StartingStats GetStartingStat()
	{
		if (GetSkin() == PlayerEnums.SkinType.Ranger)
		{
			return ranger;
		}
		else if (GetSkin() == PlayerEnums.SkinType.Mage)
		{
			return mage;
		}
		else if (GetSkin() == PlayerEnums.SkinType.Paladin)
		{
			return paladin;
		}
		else
		{
			return warrior;
		}
	}

	public StartingStats GetStartingStat(PlayerEnums.SkinType _skin)
	{
		if (_skin == PlayerEnums.SkinType.Ranger)
		{
			return ranger;
		}
		else if (_skin == PlayerEnums.SkinType.Mage)
		{
			return mage;
		}
		else if (_skin == PlayerEnums.SkinType.Paladin)
		{
			return paladin;
		}
		else
		{
			return warrior;
		}
	}

	public string GetCharName()
	{
		if (GetSkin() == PlayerEnums.SkinType.Ranger)
		{
			return "Rakshasa Of Chalak";
		}
		else if (GetSkin() == PlayerEnums.SkinType.Mage)
		{
			return "Rakshasa Of Mantra";
		}
		else if (GetSkin() == PlayerEnums.SkinType.Paladin)
		{
			return "Rakshasa Of Bal";
		}
		return "Rakshasa Of Yodha";
	}

	public PlayerEnums.SkinType GetSkin()
	{
		return skin;
	}

	/// <summary>
	/// Bands agility by lower bounds checked from the highest down: 6.7 is Fast, 6 is Normal and
	/// 5.4 is V.Slow.
	/// </summary>
	public string MSConverteredStr()
	{
		float val = Player.player.GetAttribute().Agility;
		if (val >= 7f)
		{
			return "V.Fast";
		}
		else if (val >= 6.5f)
		{
			return "Fast";
		}
		else if (val >= 6)
		{
			return "Normal";
		}
		else if (val >= 5.5f)
		{
			return "Slow";
		}
		else
		{
			return "V.Slow";
		}
	}

	/// <summary>
	/// Lower values read as faster here, so 0.2 gives Normal; this is the reverse of GetASStr.
	/// </summary>
	public string GetRangeASStr(float val)
	{
		if (val <= 0)
		{
			return "V.Fast";
		}
		else if (val <= 0.1f)
		{
			return "Fast";
		}
		else if (val <= 0.25f)
		{
			return "Normal";
		}
		else
		{
			return "Slow";
		}
	}

	/// <summary>
	/// Higher values read as faster: 1.6 gives Fast, and anything below 1 gives None.
	/// </summary>
	public string GetASStr(float val)
	{
		if (val >= 2f)
		{
			return "V.Fast";
		}
		else if (val >= 1.5f)
		{
			return "Fast";
		}
		else if (val >= 1.15f)
		{
			return "Normal";
		}
		else if (val >= 1f)
		{
			return "Slow";
		}
		return "None";
	}

	public ArmoryEnums.WeaponType GetMeleeWeapon()
	{
		if (GetSkin() == PlayerEnums.SkinType.Ranger)
		{
			return ArmoryEnums.WeaponType.W_RakshasaRangerClaws;
		}
		else if (GetSkin() == PlayerEnums.SkinType.Mage)
		{
			return ArmoryEnums.WeaponType.W_RakshasaMageClaws;
		}
		else if (GetSkin() == PlayerEnums.SkinType.Paladin)
		{
			return ArmoryEnums.WeaponType.W_PaladinHammer;
		}
		else
		{
			return ArmoryEnums.WeaponType.W_WarriorMace;
		}
	}

	/// <summary>
	/// Paladin has no ranged entry of its own and gets RW_Dhanush like the fallback.
	/// </summary>
	public ArmoryEnums.WeaponType GetRangeWeapon()
	{
		if (GetSkin() == PlayerEnums.SkinType.Ranger)
		{
			return ArmoryEnums.WeaponType.RW_RangerDhanush;
		}
		else if (GetSkin() == PlayerEnums.SkinType.Mage)
		{
			return ArmoryEnums.WeaponType.MW_MageDefault;
		}	
		else
		{
			return ArmoryEnums.WeaponType.RW_Dhanush;
		}
	}
	#endregion
}
