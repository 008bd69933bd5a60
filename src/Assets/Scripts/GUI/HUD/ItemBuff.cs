/*
 * Accumulates the stat bonuses granted by one item and exposes them to the rest of the game.
 * SetBuff wipes the previous state through ResetAll, reads eight buff strings for the item from
 * ArmoryManager and wraps them as Buff objects. Rune-type buffs then go back to ArmoryManager as
 * unlocked specials, and the rest go through AssignBuff into the fields below. Most property
 * setters add to the stored value instead of replacing it, so the zeroing in ResetAll has to come
 * before any assignment. Proc chances are held as CountStat counters, and each chance method
 * returns the result of incrementing its counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBuff
{
	#region Variables
	float spellDMG;
	float bleed;
	float bleedDmg;
	float ricochet;
	float returnBack;
	float returnRang;
	float rotateRang;
	float trapEscape;
	int bonusGold;
	float trueStrike;
	int returnDamage;
	float meleeUnitBonusDamage;
	int quivers;
	int meteorStrikeDmg;
	int lightningDamage;
	int lightningStormChance;
	int lightningStormDamage;
	int wallBounce;
	int marked;
	int markedMax;
	int arrowResistance;
	int meleeResistance;
	int mageResistance;
	float staminaRequired;
	CountStat meteorStrikeChance;
	CountStat miniStun;
	CountStat lightningChance;
	CountStat thunderClapChance;
	int chanceBonusGold;
	CountStat bonusGoldRoll;
	#endregion

	/// <summary>
	/// Buffs of the currently applied item; ResetAll walks this list to revoke rune specials before
	/// clearing it, so it holds what SetBuff last granted until the next reset.
	/// </summary>
	List<Buff> buffList = new List<Buff>();

	#region Body
	/// <summary>
	/// Starts from a zeroed state with fresh CountStat counters, so the chance methods have an
	/// instance to increment before any item is applied.
	/// </summary>
	public ItemBuff()
	{
		ResetAll();
	}

	/// <summary>
	/// The setter accumulates: after a reset, SpellBonus = 5 then SpellBonus = 3 reads back 8. The
	/// same += pattern holds for every property here except TrueStrike, ReturnDamage, Quivers and
	/// StaminaRequired, which overwrite.
	/// </summary>
	public float SpellBonus
	{
		get
		{
			return spellDMG;
		}

		set
		{
			spellDMG += value;
		}
	}
	public float BleedDuration
	{
		get
		{
			return bleed;
		}
		
		set
		{
			bleed += value;
		}
	}
	public float BleedDmg
	{
		get
		{
			return bleedDmg;
		}
		
		set
		{
			bleedDmg += value;
		}
	}
	public float Ricochet
	{
		get
		{
			return ricochet;
		}
		
		set
		{
			ricochet += value;
		}
	}
	public float ReturnBack
	{
		get
		{
			return returnBack;
		}
		
		set
		{
			returnBack += value;
		}
	}
	public float ReturnRang
	{
		get
		{
			return returnRang;
		}
		
		set
		{
			returnRang += value;
		}
	}
	public float RotateRang
	{
		get
		{
			return rotateRang;
		}
		
		set
		{
			rotateRang += value;
		}
	}
	public float TrapEscape
	{
		get
		{
			return trapEscape;
		}
		
		set
		{
			trapEscape += value;
		}
	}
	public int BonusGold
	{
		get
		{
			return bonusGold;
		}
		
		set
		{
			bonusGold += value;
		}
	}
	/// <summary>
	/// Unlike the accumulating setters, this one replaces the value, so with two TrueStrike buffs
	/// on one item only the later one counts.
	/// </summary>
	public float TrueStrike
	{
		get
		{
			return trueStrike;
		}
		
		set
		{
			trueStrike = value;
		}
	}
	public int ReturnDamage
	{
		get
		{
			return returnDamage;
		}
		
		set
		{
			returnDamage = value;
		}
	}
	public float MeleeUnitBonusDamage
	{
		get
		{
			return meleeUnitBonusDamage;
		}
		set
		{
			meleeUnitBonusDamage += value;
		}
	}
	public int Quivers
	{
		get
		{
			return quivers;
		}
		set
		{
			quivers = value;
		}
	}
	public int MeteorStrikeDmg
	{
		get
		{
			return meteorStrikeDmg;
		}
		set
		{
			meteorStrikeDmg += value;
		}
	}
	public int LightningDamage
	{
		get
		{
			return lightningDamage;
		}
		set
		{
			lightningDamage += value;
		}
	}

	public int LightningStormChance
	{
		get
		{
			return lightningStormChance;
		}
		set
		{
			lightningStormChance += value;
		}
	}

	public int LightningStormDamage
	{
		get
		{
			return lightningStormDamage;
		}
		set
		{
			lightningStormDamage += value;
		}
	}

	public int WallBounce
	{
		get
		{
			return wallBounce;
		}
		set
		{
			wallBounce += value;
		}
	}

	public int Marked
	{
		get
		{
			return marked;
		}
		set
		{
			marked += value;
		}
	}
	public int MarkedMax
	{
		get
		{
			return markedMax;
		}
		set
		{
			markedMax += value;
		}
	}
	public int ArrowResistance
	{
		get
		{
			return arrowResistance;
		}
		set
		{
			arrowResistance += value;
		}
	}

	public int MeleeResistance
	{
		get
		{
			return meleeResistance;
		}
		set
		{
			meleeResistance += value;
		}
	}

	public int MageResistance
	{
		get
		{
			return mageResistance;
		}
		set
		{
			mageResistance += value;
		}
	}

	public float StaminaRequired
	{
		get
		{
			return staminaRequired;
		}

		set
		{
			staminaRequired = value;
		}
	}
	/// <summary>
	/// Replaces any earlier meteor counter rather than combining ranges, so a second
	/// MeteorStrikeChance buff on the same item discards the first.
	/// </summary>
	public void InitMeteor(int min, int max)
	{
		meteorStrikeChance = new CountStat(min, max);
	}
	/// <summary>
	/// Each call advances the meteor counter once and returns its Increment result, so every call
	/// counts as one roll.
	/// </summary>
	public bool MeteorChance()
	{
		if (meteorStrikeChance != null) 
		{
			return meteorStrikeChance.Increment();
		}
		return false;
	}

	public void InitMiniStun(int min, int max)
	{
		miniStun = new CountStat(min, max);
	}

	public bool MiniStun()
	{
		if (miniStun != null) 
		{
			return miniStun.Increment();
		}
		return false;
	}

	public void InitLightningChance(int min, int max)
	{
		lightningChance = new CountStat(min, max);
	}

	public bool LightningChance()
	{
		if (lightningChance != null) 
		{
			return lightningChance.Increment();
		}
		return false;
	}

	public void InitThunderClapChance(int min, int max)
	{
		thunderClapChance = new CountStat(min, max);
	}

	public bool ThunderClap()
	{
		if (thunderClapChance != null) 
		{
			return thunderClapChance.Increment();
		}
		return false;
	}

	public int ChanceBonusGold
	{
		get
		{
			return chanceBonusGold;
		}
		set
		{
			chanceBonusGold += value;
		}
	}

	/// <summary>
	/// ChanceBonusGold buffs set this roll's range from their first two values; BonusGoldChance
	/// then advances it like the other chance counters.
	/// </summary>
	public void InitBonusGold(int min, int max)
	{
		bonusGoldRoll = new CountStat(min, max);
	}

	public bool BonusGoldChance()
	{
		if (bonusGoldRoll != null)
		{
			return bonusGoldRoll.Increment();
		}
		return false;
	}

	/// <summary>
	/// Zeroes every stat and replaces each counter with CountStat(0, 0). It then revokes the rune
	/// specials granted by the current buffs by calling UnlockItemSpecial with -1, mirroring the 1
	/// passed in SetBuff, and empties the list so the next reset has nothing left to revoke.
	/// </summary>
	public void ResetAll(bool isSwap = false)
	{
		meteorStrikeChance = new CountStat(0, 0);
		miniStun = new CountStat(0, 0);
		lightningChance = new CountStat(0, 0);
		thunderClapChance = new CountStat(0, 0);
		bonusGoldRoll = new CountStat(0, 0);
		staminaRequired = 0;
		meleeResistance = 0;
		mageResistance = 0;
		arrowResistance = 0;
		marked = 0;
		markedMax = 0;
		meteorStrikeDmg = 0;
		lightningStormDamage = 0;
		lightningStormChance = 0;
		lightningDamage = 0;
		quivers = 0;
		meleeUnitBonusDamage = 0;
		returnDamage = 0;
		spellDMG = 0;
		bleed = 0;
		bleedDmg = 0;
		ricochet = 0;
		returnBack = 0;
		returnRang = 0;
		rotateRang = 0;
		trapEscape = 0;
		bonusGold = 0;
		trueStrike = 0;
		wallBounce = 0;
		chanceBonusGold = 0;
		foreach (Buff buff in buffList) 
		{
			// Buffs whose rune type is None are skipped, so only rune-linked buffs are revoked.
			if (buff.runeBuff != RuneManager.RuneType.None)
			{
				ArmoryManager.aManager.UnlockItemSpecial (buff.runeBuff, buff.buffVal, -1, isSwap);
			}
		}
		buffList.Clear ();
	}
	#endregion

	#region Actions
	/// <summary>
	/// Wraps one raw buff string for the item. With basicOnly set, a string is kept only when
	/// ArmoryManager reports the text before its first ':' as a basic stat; all other strings are
	/// dropped.
	/// </summary>
	void AddBuff(string _b, string _item, bool basicOnly = false)
	{
		if (basicOnly)
		{
			var separator = new char[] {':'};
			var value = _b.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
			if (ArmoryManager.aManager.IsBasicStat(value[0]))
			{
				Buff basicBuff = new Buff (_b, _item);
				buffList.Add (basicBuff);
			}
		}
		else
		{
			Buff buff = new Buff (_b, _item);
			buffList.Add (buff);
		}
	}

	/// <summary>
	/// ResetAll runs first with its isSwap left false, so the previous item's specials are revoked
	/// without the swap flag even when this call passes one. All eight slots are fetched and added
	/// in order. Because most setters accumulate, two slots with the same stat name add together.
	/// </summary>
	public void SetBuff(string itemName, bool isSwap = false, bool basicOnly = false)
	{
		ResetAll ();
		string buff1 = string.Empty, buff2 = string.Empty, buff3 = string.Empty, 
		buff4 = string.Empty, buff5 = string.Empty, buff6 = string.Empty, 
		buff7 = string.Empty, buff8 = string.Empty;
		
		buff1 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff1);
		buff2 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff2);
		buff3 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff3);
		buff4 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff4);
		buff5 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff5);
		buff6 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff6);
		buff7 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff7);
		buff8 = ArmoryManager.aManager.FetchItemData (itemName, ArmoryManager.FetchType.buff8);

		AddBuff (buff1, itemName, basicOnly);
		AddBuff (buff2, itemName, basicOnly);
		AddBuff (buff3, itemName, basicOnly);
		AddBuff (buff4, itemName, basicOnly);
		AddBuff (buff5, itemName, basicOnly);
		AddBuff (buff6, itemName, basicOnly);
		AddBuff (buff7, itemName, basicOnly);
		AddBuff (buff8, itemName, basicOnly);

		foreach (Buff buff in buffList) 
		{
			// A buff whose name is a RuneManager.RuneType member is granted as an item special
			// with 1; every other name is treated as a stat and applied through AssignBuff.
			if (System.Enum.IsDefined (typeof(RuneManager.RuneType), buff.buffName)) 
			{
				ArmoryManager.aManager.UnlockItemSpecial(buff.runeBuff, buff.buffVal, 1, isSwap);
			}
			else
			{
				AssignBuff(buff.buffName, buff.buffVal);
			}
		}
	}

	/// <summary>
	/// Maps a stat name, compared against BuffNames.BuffName member names, to its field; names that
	/// match none are ignored. Most values are cast to int, which truncates toward zero so 2.7
	/// becomes 2. SpellBonus, MeleeUnitBonusDamage and StaminaRequired keep the fraction.
	/// </summary>
	void AssignBuff(string bName, List<float> bVal)
	{
		if (bName == BuffNames.BuffName.SpellBonus.ToString ()) 
		{
			SpellBonus = bVal [0];
		} else if (bName == BuffNames.BuffName.Bleed.ToString ()) 
		{
			// Bleed reads two values: the first is damage and the second is duration.
			BleedDmg = (int)bVal [0];
			BleedDuration = (int)bVal [1];
		} else if (bName == BuffNames.BuffName.Ricochet.ToString ()) 
		{
			Ricochet = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.ReturnBack.ToString ()) 
		{
			ReturnBack = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.ReturnRang.ToString ()) 
		{
			ReturnRang = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.RotateRang.ToString ()) 
		{
			RotateRang = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.TrapEscape.ToString ()) 
		{
			TrapEscape = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.BonusGold.ToString ()) 
		{
			BonusGold = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.TrueStrike.ToString ()) 
		{
			TrueStrike = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.ReturnDamage.ToString ()) 
		{
			ReturnDamage = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.MeleeUnitBonusDamage.ToString ()) 
		{
			MeleeUnitBonusDamage = bVal [0];
		} else if (bName == BuffNames.BuffName.BonusQuivers.ToString ()) 
		{
			Quivers = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.MeteorStrikeChance.ToString ()) 
		{
			// Chance buffs read two values and pass them as the counter's min and max.
			InitMeteor ((int)bVal [0], (int)bVal[1]);
		} else if (bName == BuffNames.BuffName.MiniStun.ToString ()) 
		{
			InitMiniStun ((int)bVal [0], (int)bVal[1]);
		} else if (bName == BuffNames.BuffName.LightningChance.ToString ()) 
		{
			InitLightningChance ((int)bVal [0], (int)bVal[1]);
		} else if (bName == BuffNames.BuffName.ThunderClapChance.ToString ()) 
		{
			InitThunderClapChance((int)bVal [0], (int)bVal[1]);
		} else if (bName == BuffNames.BuffName.LightningDamage.ToString ()) 
		{
			LightningDamage = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.LightningStormChance.ToString ()) 
		{
			LightningStormChance = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.LightningStormDamage.ToString ()) 
		{
			LightningStormDamage = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.MeteorStrikeDmg.ToString ()) 
		{
			MeteorStrikeDmg = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.WallBounce.ToString ()) 
		{
			WallBounce = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.Marked.ToString ()) 
		{
			// The first value feeds Marked and the second feeds MarkedMax.
			Marked = (int)bVal [0];
			MarkedMax = (int)bVal [1];
		} else if (bName == BuffNames.BuffName.ArrowResistance.ToString ()) 
		{
			ArrowResistance = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.MeleeResistance.ToString ()) 
		{
			MeleeResistance = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.MageResistance.ToString ()) 
		{
			MageResistance = (int)bVal [0];
		} else if (bName == BuffNames.BuffName.StaminaRequired.ToString ()) 
		{
			StaminaRequired = bVal [0];
		} else if (bName == BuffNames.BuffName.ChanceBonusGold.ToString ()) 
		{
			// The only three-value buff: the first two values set the bonus-gold roll range and
			// the third is added to ChanceBonusGold.
			InitBonusGold ((int)bVal [0], (int)bVal [1]);
			ChanceBonusGold = (int)bVal [2];
		}
	}
	#endregion
}
