/*
 * Keeps ten lists of armory enum values, one per category, and turns them into a save string,
 * filtered name lists, or one random drop. SaveList writes every stored name followed by ':' in a
 * fixed category order. InitList reads such a string back, sending each name to the first enum
 * type that defines it. GetMelee, GetRange, GetMage and GetArmors each group some categories and
 * skip names that ItemDropManager.idManager.IgnoreItem rejects. GetDropList applies the same
 * filter across all ten categories and picks one name, which GetItem then parses as an
 * ItemEnums.ItemName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor;
using UnityEngine;

/**
 * This class manages the collection of droppable items.
 **/
[Serializable]
public class ItemList 
{
	/* Available item types */
	[Header("Item List")]
	public List<ArmoryEnums.Swords> swords;
	public List<ArmoryEnums.Claws> claws;
	public List<ArmoryEnums.Hammers> hammers;
	public List<ArmoryEnums.Bows> bows;
	public List<ArmoryEnums.Boomerangs> boomerangs;
	public List<ArmoryEnums.Javelins> javelins;
	public List<ArmoryEnums.Mage> mages;
	public List<ArmoryEnums.HandArmorType> handArmors;
	public List<ArmoryEnums.LegArmorType> legArmors;
	/// <summary>
	/// Shoulder entries use the general ArmorType enum, while hands and legs have their own enum
	/// types.
	/// </summary>
	public List<ArmoryEnums.ArmorType> shoulderArmors;

	/**
	 * Constructor
	 **/
	public ItemList()
	{
		// Every list starts empty rather than null, so Clear and the loops below can run on a new
		// instance.
		swords = new List<ArmoryEnums.Swords>();
		claws = new List<ArmoryEnums.Claws>();
		hammers = new List<ArmoryEnums.Hammers>();
		bows = new List<ArmoryEnums.Bows>();
		boomerangs = new List<ArmoryEnums.Boomerangs>();
		javelins = new List<ArmoryEnums.Javelins>();
		mages = new List<ArmoryEnums.Mage>();
		handArmors = new List<ArmoryEnums.HandArmorType>();
		legArmors = new List<ArmoryEnums.LegArmorType>();
		shoulderArmors = new List<ArmoryEnums.ArmorType>();
	}
	
	/**
	 * Clears the list.
	 **/
	public void Clear()
	{
		// Empties all ten categories but keeps the same list objects.
		swords.Clear();
		claws.Clear();
		hammers.Clear();
		bows.Clear();
		boomerangs.Clear();
		javelins.Clear();
		mages.Clear();
		handArmors.Clear();
		legArmors.Clear();
		shoulderArmors.Clear();
	}

	/**
	 * Retreives a random item from the list.
	 **/
	public ItemEnums.ItemName GetItem()
	{
		// Because the name comes from GetDropList, ignored items are left out, and an empty or
		// fully ignored list gives ItemName.Empty. Enum.Parse throws if the drawn name is not an
		// ItemEnums.ItemName member.
		return (ItemEnums.ItemName)Enum.Parse(typeof(ItemEnums.ItemName), GetDropList());
	}

	/* Used to save the drop list */
	public string SaveList()
	{
		// Every entry ends with ':', so empty lists give an empty string. For example, two swords
		// and one bow give "<sword>:<sword>:<bow>:".
		string val = string.Empty;

		foreach(ArmoryEnums.Swords i in swords)
			val += i + ":";

		foreach(ArmoryEnums.Claws i in claws)
			val += i + ":";

		foreach(ArmoryEnums.Hammers i in hammers)
			val += i + ":";

		foreach(ArmoryEnums.Bows i in bows)
			val += i + ":";

		foreach(ArmoryEnums.Boomerangs i in boomerangs)
			val += i + ":";
		
		foreach(ArmoryEnums.Javelins i in javelins)
			val += i + ":";
		
		foreach(ArmoryEnums.Mage i in mages)
			val += i + ":";
		
		foreach(ArmoryEnums.HandArmorType i in handArmors)
			val += i + ":";
		
		foreach(ArmoryEnums.LegArmorType i in legArmors)
			val += i + ":";
		
		foreach(ArmoryEnums.ArmorType i in shoulderArmors)
			val += i + ":";

		return val;
	}

	/* Initializes the list from data */
	public void InitList(string _strData)
	{
		// RemoveEmptyEntries drops the empty piece after the trailing ':' that SaveList writes.
		// Entries are added to the existing lists, so call Clear first to replace the contents
		// instead of merging into them.
		List<string> data = _strData.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();

		foreach(string d in data)
		{
			// The checks run in a fixed order. A name defined in more than one enum goes only to
			// the first matching category, and a name no enum defines is skipped.
			if(Enum.IsDefined(typeof(ArmoryEnums.Swords), d))
				swords.Add((ArmoryEnums.Swords)Enum.Parse(typeof(ArmoryEnums.Swords), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.Claws), d))
				claws.Add((ArmoryEnums.Claws)Enum.Parse(typeof(ArmoryEnums.Claws), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.Hammers), d))
				hammers.Add((ArmoryEnums.Hammers)Enum.Parse(typeof(ArmoryEnums.Hammers), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.Bows), d))
				bows.Add((ArmoryEnums.Bows)Enum.Parse(typeof(ArmoryEnums.Bows), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.Boomerangs), d))
				boomerangs.Add((ArmoryEnums.Boomerangs)Enum.Parse(typeof(ArmoryEnums.Boomerangs), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.Javelins), d))
				javelins.Add((ArmoryEnums.Javelins)Enum.Parse(typeof(ArmoryEnums.Javelins), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.Mage), d))
				mages.Add((ArmoryEnums.Mage)Enum.Parse(typeof(ArmoryEnums.Mage), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.HandArmorType), d))
				handArmors.Add((ArmoryEnums.HandArmorType)Enum.Parse(typeof(ArmoryEnums.HandArmorType), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.LegArmorType), d))
				legArmors.Add((ArmoryEnums.LegArmorType)Enum.Parse(typeof(ArmoryEnums.LegArmorType), d));
			else if(Enum.IsDefined(typeof(ArmoryEnums.ArmorType), d))
				shoulderArmors.Add((ArmoryEnums.ArmorType)Enum.Parse(typeof(ArmoryEnums.ArmorType), d));
		}
	}

	/* Returns all melee in the list as a string list */
	public List<string> GetMelee()
	{
		// Each melee name passes through IgnoreItem, so the result can be shorter than the three
		// lists combined.
		List<string> val = new List<string>();
		
		foreach(ArmoryEnums.Swords i in swords)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Claws i in claws)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Hammers i in hammers)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}

		return val;
	}

	/* Returns all range in the list as a string list */
	public List<string> GetRange()
	{
		List<string> val = new List<string>();

		foreach(ArmoryEnums.Bows i in bows)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Boomerangs i in boomerangs)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Javelins i in javelins)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}

		return val;
	}
	
	/* Returns all mage in the list as a string list */
	public List<string> GetMage()
	{
		List<string> val = new List<string>();
		
		foreach(ArmoryEnums.Mage i in mages)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		return val;
	}

	/* Returns all shoulder, hand and leg armor types as a string list */
	public List<string> GetArmors()
	{
		// The order here is shoulder, hand, then leg, which differs from the order in SaveList.
		List<string> val = new List<string>();

		foreach(ArmoryEnums.ArmorType i in shoulderArmors)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.HandArmorType i in handArmors)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.LegArmorType i in legArmors)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				val.Add(i.ToString());
		}
		
		return val;
	}

	/* Returns a random item from the user's drop list */
	public string GetDropList()
	{
		// Duplicate entries are kept, so a name stored twice takes two of the indices that can be
		// drawn.
		List<string> itms = new List<string>();

		foreach(ArmoryEnums.Swords i in swords)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Claws i in claws)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Hammers i in hammers)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Bows i in bows)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Boomerangs i in boomerangs)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Javelins i in javelins)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.Mage i in mages)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.HandArmorType i in handArmors)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.LegArmorType i in legArmors)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}
		
		foreach(ArmoryEnums.ArmorType i in shoulderArmors)
		{
			if(!ItemDropManager.idManager.IgnoreItem(i.ToString()))
				itms.Add(i.ToString());
		}

		// With nothing left after filtering, the Empty item name stands in as the result.
		if(itms.Count == 0)
			return ItemEnums.ItemName.Empty.ToString();

		// The index comes from OgreUltis.OgreRandValue called with 0 and the count of filtered
		// names.
		return itms[OgreUltis.OgreRandValue(0, itms.Count)];
	}
}
