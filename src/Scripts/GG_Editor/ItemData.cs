/*
 * An asset that holds item lists, one per weapon or armour category, each typed by its own enum.
 * SaveList flattens all ten lists into one colon-separated string, and InitList rebuilds them from
 * such a string by matching each name against the enums in turn. GetMelee, GetRange, GetMage and
 * GetArmors return the names of one group, and GetDropList returns one random name from all of
 * them. Every getter skips names for which ItemDropManager.idManager.IgnoreItem returns true, so
 * the result depends on that manager's state when it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class ItemData:ScriptableObject
{
	/// <summary>
	/// Each list holds enum values, not asset references, so SaveList and InitList can convert an
	/// entry to its name and back.
	/// </summary>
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
	public List<ArmoryEnums.ArmorType> shoulderArmors;
	
	/// <summary>
	/// Starts every list empty so that Clear, SaveList, InitList and the getters can use them
	/// without null checks on a new instance.
	/// </summary>
	public ItemData()
	{
		swords =  new List<ArmoryEnums.Swords>();
		claws =  new List<ArmoryEnums.Claws>();
		hammers =  new List<ArmoryEnums.Hammers>();
		
		bows =  new List<ArmoryEnums.Bows>();
		boomerangs =  new List<ArmoryEnums.Boomerangs>();
		javelins =  new List<ArmoryEnums.Javelins>();
		
		mages =  new List<ArmoryEnums.Mage>();
		
		handArmors =  new List<ArmoryEnums.HandArmorType>();
		legArmors =  new List<ArmoryEnums.LegArmorType>();
		shoulderArmors =  new List<ArmoryEnums.ArmorType>();
	}
	
	public void Clear()
	{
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
	
	/// <summary>
	/// GetDropList returns either an item name or ItemName.Empty's name; Enum.Parse throws
	/// ArgumentException if that name is not also defined in ItemEnums.ItemName.
	/// </summary>
	public ItemEnums.ItemName GetItem()
	{
		return (ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), GetDropList());
	}

	/// <summary>
	/// Writes each entry's enum name followed by ':' in a fixed order: melee, range, magic, then
	/// hand, leg and shoulder armour. For example, a sword X and a bow Y give "X:Y:", and empty
	/// lists give an empty string.
	/// </summary>
	public string SaveList()
	{
		string _str = string.Empty;
		
		//melee
		foreach(ArmoryEnums.Swords _item in swords)
			_str += _item + ":";
			
		foreach(ArmoryEnums.Claws _item in claws)
			_str += _item + ":";
			
		foreach(ArmoryEnums.Hammers _item in hammers)
			_str += _item + ":";
			
		
		//range
		foreach(ArmoryEnums.Bows _item in bows)
			_str += _item + ":";
			
		foreach(ArmoryEnums.Boomerangs _item in boomerangs)
			_str += _item + ":";
			
		foreach(ArmoryEnums.Javelins _item in javelins)
			_str += _item + ":";
			
			
		//magic
		foreach(ArmoryEnums.Mage _item in mages)
			_str += _item + ":";


		foreach(ArmoryEnums.HandArmorType _item in handArmors)
			_str += _item + ":";
			
		foreach(ArmoryEnums.LegArmorType _item in legArmors)
			_str += _item + ":";
			
		foreach(ArmoryEnums.ArmorType _item in shoulderArmors)
			_str += _item + ":";
			

		return _str;
	}
	
	/// <summary>
	/// Appends to the current lists without clearing them, so call Clear first, or reloading the
	/// same string duplicates every entry.
	/// </summary>
	public void InitList(string _strData)
	{
		// RemoveEmptyEntries drops the empty piece after the trailing ':' that SaveList writes,
		// and any empty pieces from doubled separators.
		List<string> _list = _strData.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries).ToList<string>();
		
		// Each name goes into the first enum in this chain that defines it, so a name shared by
		// two enums always ends up in the earlier list. IsDefined is case-sensitive, and a name
		// that no enum defines is dropped silently.
		foreach(string _item in _list)
		{
			if(System.Enum.IsDefined(typeof (ArmoryEnums.Swords), _item))
				swords.Add((ArmoryEnums.Swords)System.Enum.Parse(typeof(ArmoryEnums.Swords), _item));
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.Claws), _item))
				claws.Add((ArmoryEnums.Claws)System.Enum.Parse(typeof(ArmoryEnums.Claws), _item));
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.Hammers), _item))
				hammers.Add((ArmoryEnums.Hammers)System.Enum.Parse(typeof(ArmoryEnums.Hammers), _item));
			
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.Bows), _item))
				bows.Add((ArmoryEnums.Bows)System.Enum.Parse(typeof(ArmoryEnums.Bows), _item));
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.Boomerangs), _item))
				boomerangs.Add((ArmoryEnums.Boomerangs)System.Enum.Parse(typeof(ArmoryEnums.Boomerangs), _item));
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.Javelins), _item))
				javelins.Add((ArmoryEnums.Javelins)System.Enum.Parse(typeof(ArmoryEnums.Javelins), _item));
			
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.Mage), _item))
				mages.Add((ArmoryEnums.Mage)System.Enum.Parse(typeof(ArmoryEnums.Mage), _item));
				
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.HandArmorType), _item))
				handArmors.Add((ArmoryEnums.HandArmorType)System.Enum.Parse(typeof(ArmoryEnums.HandArmorType), _item));
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.LegArmorType), _item))
				legArmors.Add((ArmoryEnums.LegArmorType)System.Enum.Parse(typeof(ArmoryEnums.LegArmorType), _item));
			else if(System.Enum.IsDefined(typeof (ArmoryEnums.ArmorType), _item))
				shoulderArmors.Add((ArmoryEnums.ArmorType)System.Enum.Parse(typeof(ArmoryEnums.ArmorType), _item));
		}
		
		
	}

	public List<string> GetMelee()
	{
		List<string> _list = new List<string>();
		
		foreach(ArmoryEnums.Swords _item in swords)
			if(!ItemDropManager.idManager.IgnoreItem(_item .ToString()))
				_list.Add(_item .ToString());
		
		
		foreach(ArmoryEnums.Claws _item in claws)
			if(!ItemDropManager.idManager.IgnoreItem(_item .ToString()))
				_list.Add(_item .ToString());
		
		foreach(ArmoryEnums.Hammers _item in hammers)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());


		return _list;
	}
	
	public List<string> GetRange()
	{
		List<string> _list = new List<string>();
		
		foreach(ArmoryEnums.Bows _item in bows)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
				
		foreach(ArmoryEnums.Boomerangs _item in boomerangs)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
				
		foreach(ArmoryEnums.Javelins _item in javelins)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());

		return _list;
	}
	
	public List<string> GetMage()
	{
		List<string> _list = new List<string>();
		
		foreach(ArmoryEnums.Mage _item in mages)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());

		return _list;
	}
	
	/// <summary>
	/// Unlike SaveList and GetDropList, this returns shoulder armour first, then hand, then leg.
	/// </summary>
	public List<string> GetArmors()
	{
		List<string> _list = new List<string>();
		
		foreach(ArmoryEnums.ArmorType _item in shoulderArmors)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			
		foreach(ArmoryEnums.HandArmorType _item in handArmors)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			
		foreach(ArmoryEnums.LegArmorType _item in legArmors)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			

		return _list;
	}
	
	/// <summary>
	/// Gathers every non-ignored entry from all ten lists into one pool, so a list with more
	/// entries is more likely to be picked.
	/// </summary>
	public string GetDropList()
	{
		List<string> _list = new List<string>();
		
		//melee
		foreach(ArmoryEnums.Swords _item in swords)
			if(!ItemDropManager.idManager.IgnoreItem(_item .ToString()))
				_list.Add(_item .ToString());
				
		foreach(ArmoryEnums.Claws _item in claws)
			if(!ItemDropManager.idManager.IgnoreItem(_item .ToString()))
				_list.Add(_item .ToString());
				
		foreach(ArmoryEnums.Hammers _item in hammers)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
				
		//range
		foreach(ArmoryEnums.Bows _item in bows)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
				
		foreach(ArmoryEnums.Boomerangs _item in boomerangs)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
				
		foreach(ArmoryEnums.Javelins _item in javelins)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			
			
		//magic
		foreach(ArmoryEnums.Mage _item in mages)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			
		
		foreach(ArmoryEnums.HandArmorType _item in handArmors)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			
		foreach(ArmoryEnums.LegArmorType _item in legArmors)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			
		foreach(ArmoryEnums.ArmorType _item in shoulderArmors)
			if(!ItemDropManager.idManager.IgnoreItem(_item.ToString()))
				_list.Add(_item.ToString());
			

		// When nothing is left after filtering, the name of ItemName.Empty is returned, so GetItem
		// still has a name it can parse.
		if(_list.Count == 0)
			return ItemEnums.ItemName.Empty.ToString();
		else
			return _list[TelriTor.OgreUltis.OgreRandValue(0, _list.Count)];
	}
}
