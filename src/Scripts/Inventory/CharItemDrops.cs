/*
 * Supplies a character's item drop by forwarding to the ItemList assigned to itemDropList; Awake
 * caches the sibling CharStats component.
 */
using UnityEngine;

public class CharItemDrops : MonoBehaviour {
	//Char stats
	private CharStats charStats;
	
	//Lists
	[Header("Item Drop Stats")]
	public ItemList itemDropList;
	
	void Awake(){
		charStats = GetComponent<CharStats>();
	
	}
	

	//Get item drops
	public ItemEnums.ItemName GetItemEnum(){
		return itemDropList.GetItem();
	}
}
