/*
 * Applies the effects of used inventory items to the player, and looks up item text from whichever
 * data source owns the item. ItemUsed is the entry point. It handles tutorial gating, arrow
 * refills and non-consumable items itself, and passes everything else to ConsumeItem, which reads
 * up to four buff strings through FetchBuffData and hands each one to ApplyBuff. Timed buffs run
 * as coroutines on this component: each sets a player attribute, waits through
 * WaitForSecondsPausable, then undoes it. Because of this, ResetBehaviour and MainMenuBehaviour
 * stopping all coroutines also cancels those undo steps.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using TelriTor;

public class ConsumableBuff : OgreBehaviour 
{
	/// <summary>
	/// Points at the most recent instance to run Awake, giving other scripts static access.
	/// </summary>
	public static ConsumableBuff buff;
	
	#region Builtin
	public void Awake()
	{
		buff = this;
	}
	#endregion

	#region Behaviour
	public override void ResetBehaviour()
	{
		StopAllCoroutines();
	}
	public override void MainMenuBehaviour()
	{
		StopAllCoroutines();
	}
	#endregion

	#region Data
	/// <summary>
	/// Chooses the data source by which enum or manager recognises the item name, checked in this
	/// order: shop XML for ShopExclusive and BlackSmith, dropling XML for MiscDrops, ArmoryManager
	/// for items and Taaviz, RuneManager for rune types. A name matching none of these falls back
	/// to the dropling XML; if that lookup throws, the item and attribute are logged and null is
	/// returned.
	/// </summary>
	public string FetchBuffData(string item, string data)
	{
		XmlNode node = null;
		if (System.Enum.IsDefined(typeof(ItemEnums.ShopExclusive), item))
		{
			node = XMLManager.xmlManager.FetchShopData(item);
			return node.Attributes[data].Value.ToString();
		}
		else if (System.Enum.IsDefined(typeof(ItemEnums.BlackSmith), item))
		{
			node = XMLManager.xmlManager.FetchShopData(item);
			return node.Attributes[data].Value.ToString();
		}
		else if (System.Enum.IsDefined(typeof(ItemEnums.MiscDrops), item))
		{
			node = XMLManager.xmlManager.FetchDroplingData(item);
			return node.Attributes[data].Value.ToString();
		}
		else if (ArmoryManager.aManager.IsItem(item) || ArmoryManager.aManager.IsTaaviz(item))
		{
			return ArmoryManager.aManager.FetchItemData(item, data);
		}
		else if (System.Enum.IsDefined(typeof(RuneManager.RuneType), item))
		{
			return RuneManager.rManager.FetchRuneDataStr(item, data);
		}
		try
		{
			node = XMLManager.xmlManager.FetchDroplingData(item);
			return node.Attributes[data].Value.ToString();
		}
		catch
		{
			Debug.LogError(item+"_"+data);
		}
		return null;
	}

	public XmlNode FetchDroplingData(string ItemName)
	{
		XmlNode node = null;
		node = XMLManager.xmlManager.FetchDroplingData(ItemName);
		return node;
	}

	public string GetDespText(string item)
	{
		return FetchBuffData(item, "desp");
	}

	public string GetNameText(string item)
	{
		return FetchBuffData(item, "name");
	}
	#endregion

	#region Consumables
	/// <summary>
	/// Reads attributes buff1 to buff4, where "-1" marks an empty slot, and applies each filled
	/// slot in order, stopping at the first ApplyBuff that returns false. If every slot is "-1",
	/// the result is false. For example, buff1 "Heal:25" with the rest "-1" returns whatever the
	/// heal reports.
	/// </summary>
	bool ConsumeItem(ItemEnums.ItemName itemName)
	{
		bool canExecute = false;
		for (int i = 1; i <= 4; i++)
		{
			string str = FetchBuffData(itemName.ToString(), "buff"+i);
			if (!str.Equals("-1") ) 
			{
				canExecute = ApplyBuff (str);
				if (!canExecute) 
				{
					return canExecute;
				}
			}
		}
		return canExecute;
	}
	/// <summary>
	/// Returns whether the use went through. The meat achievement is counted before any check
	/// below, so it is counted even when the tutorial refuses the item.
	/// </summary>
	public bool ItemUsed(Invent interaction)
	{
		if (interaction.item == ItemEnums.ItemName.SmallMeat || interaction.item == ItemEnums.ItemName.BigMeat)
        {
            if (SteamManager.Instance != null)
            {
                SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Meat, 1);
            }
        }

		// During the tutorial, uses are refused while text is still typing, small meat is refused
		// before the EatMeat step, and Arrows5 is refused before the RefillQuiver step. At the
		// RefillQuiver step, any item that gets past these checks advances the tutorial to
		// CloseInventory.
		if (TutorialManager.tManager.IsTutorial())
		{
			if (!TutorialManager.tManager.IsTypingComplete())
			{
				return false;
			}

			if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.EatMeat) &&
			    interaction.item == ItemEnums.ItemName.SmallMeat) 
			{
				return false;
			}

			if (TutorialManager.tManager.IsStateLessThan(TutorialManager.TutorialState.RefillQuiver) && 
			    interaction.item == ItemEnums.ItemName.Arrows5) 
			{
				return false;
			}

			if (TutorialManager.tManager.GetState() == TutorialManager.TutorialState.RefillQuiver)
			{
				TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.CloseInventory, -1);
			}
		}

		// Arrow items bypass the buff data and succeed only if the ammo pickup accepts the given
		// count; ArrowsFull asks for 1000.
		if (interaction.item == ItemEnums.ItemName.Arrows5) 
		{
			if (Player.player.GetPlayerAmmo ().ArrowPickUp (5)) {
				return true;
			} else {
				return false;
			}
		}

        if (interaction.item == ItemEnums.ItemName.Arrows15)
        {
            if (Player.player.GetPlayerAmmo().ArrowPickUp(15)) {
                return true;
            } else {
                return false;
            }
        }

        if (interaction.item == ItemEnums.ItemName.ShopQuiver) {
			if (Player.player.GetPlayerAmmo ().ArrowPickUp (20)) { 
				return true;
			} else {
				return false;
			}
		}

		if (interaction.item == ItemEnums.ItemName.ArrowsFull) {
			if (Player.player.GetPlayerAmmo ().ArrowPickUp (1000)) 
			{
				return true;
			} else 
			{
				return false;
			}
		}

		// Gold and Key are never consumed here.
		if (interaction.item == ItemEnums.ItemName.Gold)
		{
			return false;
		}

		if (interaction.item == ItemEnums.ItemName.Key)
		{
			return false;
		}

		// Event text is posted only on success, and only when the item's eventText attribute is
		// non-empty.
		if (ConsumeItem (interaction.item)) 
		{
			string eventText = FetchBuffData(interaction.item.ToString(), "eventText");
			if(eventText != string.Empty)
			{
				EventList.eventList.Consumed (eventText, FetchBuffData(interaction.item.ToString(), "name") );
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Parses a buff string of the form name:amount with an optional third field, splitting on ':'
	/// and dropping empty pieces; amount is read with the invariant culture. For timed buffs,
	/// amount is the duration, so "AnkhDmgBoost:30:1.5" sets the damage boost to 1.5 for 30
	/// seconds. Only Heal can return false, through BloodHeal; every other name, including
	/// unrecognised ones, returns true.
	/// </summary>
	bool ApplyBuff(string buff)
	{
		var separator = new char[] {':'};
		var value = buff.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
		string st = value [0]; 
		float amount = float.Parse (value [1], System.Globalization.CultureInfo.InvariantCulture);
		
		if (st.Equals (BuffNames.BuffName.Heal.ToString ())) 
		{
			// Writes the saved Veggie flag before the heal result is known, so it is written even
			// when the heal fails.
			GameSave.SaveData(GameSave.DataType.Veggie, "1");
			return Player.player.BloodHeal (amount, true);
		} else if (st.Equals (BuffNames.BuffName.AntiDote.ToString ())) 
		{
			Player.player.GetSFX().AsuraUseItem();
			Player.player.GetPlayerEffects ().AntiDote(true);
		}
		else if (st.Equals (BuffNames.BuffName.Extinguish.ToString ())) 
		{
			Player.player.GetSFX().AsuraUseItem();
			Player.player.GetPlayerEffects ().Extinguish(true);
		} 
		else if (st.Equals (BuffNames.BuffName.SpellRecharge.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.MastikshOfDeva, 0.5f, true);
			Player.player.GetSpell ().ChakraIncrease ((int)amount);
		} else if (st.Equals (BuffNames.BuffName.MaxDmg.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (MaxDmg (amount));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.AnkhOfDeva, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.MaxDmg, amount, false);
		} else if (st.Equals (BuffNames.BuffName.AnkhDmgBoost.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine(DmgBoost (amount, float.Parse (value [2])));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.AnkhOfHathira, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.AnkhDmgBoost, amount, false);
		} else if (st.Equals (BuffNames.BuffName.AnkhNeverMiss.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (NeverMiss (amount));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.AnkhOfVanara, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.AnkhNeverMiss, amount, false);
		} else if (st.Equals (BuffNames.BuffName.MaxStamina.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (MaxStamina (amount));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.AnkhOfNaga, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.MaxStamina, amount, false);
		} else if (st.Equals (BuffNames.BuffName.MastikshHealthBoost.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (MastikshHealthBoost (amount, float.Parse (value [2])));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.MastikshOfVanara, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.MastikshHealthBoost, amount, false);
		} else if (st.Equals (BuffNames.BuffName.XpBoost.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (XPBoost (amount, int.Parse (value [2])));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.MastikshOfHathira, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.XpBoost, amount, false);
		} else if (st.Equals (BuffNames.BuffName.ElementalImmunity.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (ElementalImmunity (amount));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.MastikshOfNaga, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.ElementalImmunity, amount, false);
		} else if (st.Equals (BuffNames.BuffName.MSBoost.ToString ())) 
		{
			Player.player.GetSFX().AsuraEatMeat();
			StartCoroutine (MSBoost (amount, float.Parse (value [2])));
			Player.player.GetPlayerGUI ().SetLabel (Statuses.Status.Mirchi, 0.5f, true);
			Player.player.GetSkills().ConsumeBuff(RuneManager.RuneType.MSBoost, amount, false);
		}
		return true;
	}

	/// <summary>
	/// Boolean buffs are set and cleared outright, so when two uses overlap, the first to expire
	/// clears the flag for both.
	/// </summary>
	IEnumerator MaxDmg(float dur)
	{
		Player.player.GetAttribute().MaxDmg = true;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().MaxDmg = false;
	}

	IEnumerator DmgBoost(float dur, float value)
	{
		Player.player.GetAttribute().AnkhDmgBoost = value;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().AnkhDmgBoost = 0;
	}

	IEnumerator NeverMiss(float dur)
	{
		Player.player.GetAttribute().AnkhNeverMiss = true;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().AnkhNeverMiss = false;
	}

	IEnumerator MaxStamina(float dur)
	{
		Player.player.GetAttribute().MaxStamina = true;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().MaxStamina = false;
	}

	/// <summary>
	/// Raises base attributes by value for the duration, then reverses the change by passing the
	/// negated value.
	/// </summary>
	IEnumerator MastikshHealthBoost(float dur, float value)
	{
		Player.player.GetAttribute().MastikshHealthBoost = value;
		Player.player.SetBaseAttributes(value);
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().MastikshHealthBoost = 0;
		Player.player.SetBaseAttributes(-1 * value);
	}
	

	/// <summary>
	/// XP boosts are added and subtracted, so overlapping uses stack and each one removes only its
	/// own share.
	/// </summary>
	IEnumerator XPBoost(float dur, int value)
	{
		Player.player.GetAttribute().XpBoost += value;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().XpBoost -= value;
	}
	
	IEnumerator ElementalImmunity(float dur)
	{
		Player.player.GetAttribute().ElementalImmunity = true;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().ElementalImmunity = false;
	}

	IEnumerator MSBoost(float dur, float value)
	{
		Player.player.GetAttribute().Agility = value;
		yield return StartCoroutine (WaitForSecondsPausable (dur));
		Player.player.GetAttribute().Agility = -value;
	}
	#endregion
}
