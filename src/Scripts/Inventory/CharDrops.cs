using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class CharDrops : MonoBehaviour {
	//Char stats
	private CharStats charStats;

	public int maxSureRoll;

	//Lists
	[Header("Drops")]
	public List<ItemEnums.Potions> sureDrops;
	public List<ItemEnums.Gold> goldDrops;
	public List<ItemEnums.Potions> potionDrops;
	public List<ItemEnums.MiscDrops> miscDrops;
	public List<ItemEnums.Arrows> arrowDrops;

	[Header("Rolls")]
	public int d20RollCount = 1;
	public string noDropRange = "0-0";
	public string goldRange = "0-0";
	public string potionRange = "1-3";
	public string miscRange = "0-0";
	public string arrowRange = "4-6";
	public string itemRange =  "0-0";

	void Awake(){
		charStats = GetComponent<CharStats>();
	}
	
	//Virtual
	public virtual int GetXPRoll(){
 		return 0;
	}
	
	//Virtual
	public virtual List<string> GetRollList(){
		//List for calculation drop rates
		List<string> rollRate = new List<string> ();
		rollRate.Add (noDropRange);
		rollRate.Add (potionRange);
		rollRate.Add (miscRange);
		rollRate.Add (arrowRange);
		rollRate.Add (itemRange);
		rollRate.Add (goldRange);

		return rollRate;
	}
	
	//GetGold
	public ItemEnums.ItemName GetGoldEnum(){
		//Fetch 1 random enum in goldDrops List
		if (goldDrops.Count == 0)
			return ItemEnums.ItemName.Empty;
		
		string goldStr = goldDrops [OgreUltis.SystemRandValue (goldDrops.Count)].ToString ();
		//Convert to item name
		return (ItemEnums.ItemName)System.Enum.Parse (typeof(ItemEnums.ItemName), goldStr);
	}
	
	//Get potion enum
	public ItemEnums.ItemName GetPotionEnum(){
		//Fetch 1 random enum in potionDrops List
		if (potionDrops.Count == 0)
			return ItemEnums.ItemName.Empty;
		
		//Copy list
		List<ItemEnums.Potions> list = new List<ItemEnums.Potions>(potionDrops);
		
		//Conver to enum
		string str = list [OgreUltis.SystemRandValue (list.Count)].ToString ();
		return (ItemEnums.ItemName)System.Enum.Parse (typeof(ItemEnums.ItemName), str);
	}
	
	//GetMiscEnum
	public ItemEnums.ItemName GetMiscEnum(){
		//Fetch 1 random enum in miscDrops List
		if (miscDrops.Count == 0)
			return ItemEnums.ItemName.Empty;
		
		string miscStr = miscDrops [OgreUltis.SystemRandValue (miscDrops.Count)].ToString ();
		//Convert to item name
		return (ItemEnums.ItemName)System.Enum.Parse (typeof(ItemEnums.ItemName), miscStr);
	}
	
	//GetArrowEnum
	public ItemEnums.ItemName GetArrowEnum(){
		//Fetch 1 random enum in arrowDrops List
		if (arrowDrops.Count == 0 || ItemDropManager.idManager.GetRNG().IgnoreQuivers())
			return ItemEnums.ItemName.Empty;
		

		string arrowStr = arrowDrops [OgreUltis.SystemRandValue (arrowDrops.Count)].ToString ();
        //Convert to item name
		return (ItemEnums.ItemName)System.Enum.Parse (typeof(ItemEnums.ItemName), arrowStr);
	}
	
	//Get sure potions
	public List<ItemEnums.ItemName> GetSureEnum(){
        //Create list of item names
        List<ItemEnums.ItemName> dropName = new List<ItemEnums.ItemName>();
        //If list count equal default value then return empty enum
        if (sureDrops.Count == 0){

            dropName.Add(ItemEnums.ItemName.Empty);
            return dropName;
        }
		//Fetch 1 random enum in sureDrops List
		List<ItemEnums.Potions> list = new List<ItemEnums.Potions>(sureDrops);
		string str = list [OgreUltis.SystemRandValue (list.Count)].ToString ();


        //Convert to enum and add it a random number of times
        int rand = OgreUltis.SystemRandValueMaxInclusive(1, maxSureRoll);

        for (int x = 0; x < rand; x++){
            dropName.Add((ItemEnums.ItemName)System.Enum.Parse(typeof(ItemEnums.ItemName), str));
        }

        //Return list
        return dropName;
	}

	public string PotionRNG(string actualValue){
		
		string[] minMax = actualValue.Split(new char[]{ '-' },System.StringSplitOptions.RemoveEmptyEntries);
		
		//Parse to int
		int min = int.Parse(minMax[0]);
		int max = int.Parse(minMax[1]);
		
		int healCount = PlayerInventory.inventory.HealCount();

		if(healCount > 2){

		}

		
		return actualValue;
	}
}
