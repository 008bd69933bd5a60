/*
 * A pickup lying in the world. SetItem places it by drop type, chooses its mesh and starts the
 * drop; ReachedGround then shows the labels, the highlight and a landing sound. While the game
 * runs and the rune screen is closed, each FixedUpdate compares the player's distance with
 * reachedDist, collects non-equipment drops automatically, and sets the ring flag only for the
 * drop that ItemDropManager has selected. Interact equips armory items or adds other items to the
 * inventory; DisableObject or TriggerOff then hides the drop, and GetSaveData records it while it
 * is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TelriTor;

public class ScavengeDrop : ScavengeDropling
{
	[SerializeField]private Invent item;

	[Header("Components")]
	[SerializeField]private Transform scavengeTrans;
	[SerializeField]private GameObject highlight;
	[Header("Gradient")]
	[SerializeField]private GameObject itemHighlight;
	[SerializeField]private GameObject droplingHighlight;
	[Header("Visual List")]
	[SerializeField]private GameObject defaultDrop;
	[SerializeField]private List<GameObject>visualList;
	[SerializeField]private List<GameObject>rings;
	[SerializeField]private List<GameObject>minimap;
	[SerializeField]private List<GameObject>dropLabels;
	[Header("Meat Variation")]
	[SerializeField]private List<GameObject>meatList;

	private ItemEnums.ItemName it;
	private bool reached;
	private bool ringOn;
	private Transform labelTrans;
	private Vector3 currentDir;
	private bool isItem;
	private bool showMinimapIcon;
	private PathNode room;

	/// <summary>
	/// Pickup radius: SetItem sets it to 1 for Throw drops and to 1.5 for every other drop type.
	/// </summary>
	private float reachedDist = 1f;

	/// <summary>
	/// Copies the lists so this drop has its own list objects; the GameObjects in them are still
	/// shared with the caller.
	/// </summary>
	public void SetDropLabels(List<GameObject> copyList, List<GameObject>_visual)
	{
		dropLabels = new List<GameObject>(copyList);
		visualList = new List<GameObject>(_visual);
	}

	public void LabelTrans(Transform t)
	{
		labelTrans = t;
	}

	public bool IsMiniMapVisible()
	{
		return showMinimapIcon;
	}

	/// <summary>
	/// Clears the ring, highlight, minimap and ring-object state before placing the drop, so
	/// nothing from an earlier state carries over.
	/// </summary>
	public void SetItem(Invent _item, Vector3 pos, ItemEnums.DropType _type)
	{
		ringOn = false;
		animate.transform.localPosition = Vector3.zero;
		item = _item;
		it = item.item;
		dropType = _type;
		itemHighlight.SetActive(false);
		droplingHighlight.SetActive(false);
		if(dropType == ItemEnums.DropType.Throw)
			reachedDist = 1f;
		else
		reachedDist = 1.5f;


			
		// isItem is true for equipment known to the armory; it decides whether PickNonItem may
		// collect the drop automatically and which highlight ReachedGround turns on.
		if(ArmoryManager.aManager.IsItem(item.item.ToString()))
		{
			isItem = true;
			Player.player.GetSFX().PlayerItemDrop();
		}
		else
		{
			isItem = false;
		}

		foreach(GameObject map in minimap)
		{
			map.SetActive(false);
		}

		foreach(GameObject ring in rings)
		{
			ring.SetActive(false);
		}

		// Gold floats at y 1.5, for example pos (4, 0, 7) becomes (4, 1.5, 7). None, Chest and
		// Loot drops keep pos and show their labels at once, and all other types sit at y 1.
		if(dropType == ItemEnums.DropType.Gold)
		{
			trans.position = new Vector3(pos.x,1.5f,pos.z);
		}
		else if (dropType == ItemEnums.DropType.None || dropType == ItemEnums.DropType.Chest || dropType == ItemEnums.DropType.Loot)
		{
			DropLabels(true);
			trans.position = pos;
		}
		else
		{
			trans.position = new Vector3(pos.x,1f,pos.z);		
		}

		// Loot hides its minimap icon until FixedUpdate finds the nearest room revealed or peeked;
		// every other drop type shows the icon at once.
		if(dropType == ItemEnums.DropType.Loot)
		{
			showMinimapIcon = false;
			room = LevelGenerator.levelGen.GetTheNearestNode(trans.position);
		}
		else
		{
			showMinimapIcon = true;
			room = null;
		}
		

		gameObject.SetActive(true);

		SetVisual();
		DropItem();
	}

	public PathNode GetRoom()
	{
		return room;
	}

	private void DropLabels(bool enable)
	{
		foreach(GameObject thing in dropLabels)
		{
			thing.SetActive(enable);
		}
	}

	public float GetDistance()
	{
		return reachedDist;
	}

	public Invent GetScavengeItem()
	{
		return item;
	}

	public bool IsRingOn()
	{
		return ringOn;
	}
	
	void FixedUpdate () 
	{
		DistanceChecker();

		// Once the icon is shown it stays shown, so the room is no longer polled.
		if(!showMinimapIcon && room != null)
		{
			if(room.IsRevelead() || room.IsPeeked())
			{
				showMinimapIcon = true;
			}
		}
	}

	public void Select()
	{
		ArmoryUI.armory.SelectItem(GetScavengeItem().item.ToString(), ItemEnums.ItemType.Loot, ItemEnums.EquipType.None, 0);
		highlight.SetActive(true);
	}

	/// <summary>
	/// The highlight turns on only when the player is in range and this is the selected drop. Out
	/// of range it turns off, but in range with another drop selected it keeps its current state.
	/// </summary>
	public void HighlightCheck()
	{
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running && !StatsScreen.stats.IsRuneScreenOpen())
		{
			if(reached)
			{
				if(ItemDropManager.idManager.GetScavengeDrop() == this)
				{
					Select();
				}
			}
			else
			{
				highlight.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Non-equipment drops such as gold, food and keys are collected as soon as they are grounded,
	/// in range and selected. This goes through Interact, so the tutorial and inventory-space
	/// checks still apply.
	/// </summary>
	private void PickNonItem()
	{
		if(!isItem)
		{
			if(reachedGround)
			{
				if(ItemDropManager.idManager.GetScavengeDrop() == this)
				{
					Interact();
				}
			}
		}
	}

	private void DistanceChecker()
	{
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running && !StatsScreen.stats.IsRuneScreenOpen())
		{
			Vector3 dist = scavengeTrans.position - Player.player.transform.position;
			// Compares squared distances: with reachedDist 1.5 the limit is 2.25, so a player 1.2
			// away (1.44) has reached the drop.
			if (dist.sqrMagnitude < reachedDist* reachedDist)
			{
				reached = true;
				PickNonItem();
			}
			else
			{
				reached = false;
			}
			// Before the drop reaches the ground, ringOn keeps the false value that SetItem set.
			if(reachedGround)
			{
				if(reached && ItemDropManager.idManager.GetScavengeDrop() == this)
				{
					ringOn = true;
				}
				else
				{
					ringOn = false;
				}
			}
		}
	}

	public bool IsReached()
	{
		return reached;
	}

	/// <summary>
	/// Returns true only when the drop was used. It needs finished tutorial typing and this drop
	/// being the selected one, tries to equip the item first, and falls back to the inventory if
	/// equipping fails.
	/// </summary>
	public bool Interact()
	{
		if(!TutorialManager.tManager.IsTypingComplete())
			return false;

		if(ItemDropManager.idManager.GetScavengeDrop() == this)
		{
			if(ArmoryManager.aManager.EquipItem(item.item.ToString(), trans.position))
			{
				Player.player.GetSFX().SwitchWeapons();
				ArmoryUI.armory.CloseArmory();
				DisableObject();

				return true;
			}
			else
			{
				// Names containing "Gold" or "Key" skip the full-inventory check; for example,
				// Gold3 is still taken when the inventory is full.
				if(PlayerInventory.inventory.HasSpaceLeft(item.item.ToString()) == false  && !item.item.ToString().Contains("Gold") && !item.item.ToString().Contains("Key"))
				{
					Player.player.GetPlayerGUI().SetLabel(Statuses.Status.InventoryIsFull, 0f, true);
					return false;
				}

				// This counts the scavenge before AddItemToInvent runs, so it counts even when
				// adding the item fails.
				TutorialManager.tManager.ScavengeCount();

				//Feed Scavenge to inventory
				if(PlayerInventory.inventory.AddItemToInvent(item))
				{
					if(!item.item.ToString().Contains("Gold") && item.item != ItemEnums.ItemName.Empty)
					{
						Player.player.GetSFX().AsuraPickItem();
					}
					DisableObject();
					Player.player.SetBaseAttributes(0, false);
					return true;
				}
			}
		}



		return false;
	}

	/// <summary>
	/// The path for a used pickup: it shows the pickup message, refreshes the inventory, removes
	/// the label and disables the player's attack. TriggerOff hides the drop without any of these.
	/// </summary>
	public void DisableObject()
	{
		ArmoryUI.armory.HoverOff();
		Message();
		PlayerInventory.inventory.Refresh();
		GUIManager.gui.RemoveStaticLabel(labelTrans);
		Player.player.GetPlayerAttack().DisableAttack();
		reachedGround = false;
		DropLabels(false);
		ringOn = false;
		gameObject.SetActive(false);
	}

	public void TriggerOff()
	{
		GUIManager.gui.RemoveStaticLabel(labelTrans);
		reachedGround = false;
		DropLabels(false);
		ringOn = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Loot drops play no landing sound. Other drops play CoinPick for Gold to Gold5 and
	/// AsuraPickItem for non-equipment items, and a Gold drop type also plays CoinPick before that.
	/// The static label is registered only while the object is active.
	/// </summary>
	public override void ReachedGround()
	{
		base.ReachedGround();
		DropLabels(true);
		if(gameObject.activeInHierarchy)
			GUIManager.gui.SetStaticLabel(it.ToString(), labelTrans);

		if(dropType == ItemEnums.DropType.Gold)
			Player.player.GetSFX().CoinPick();

		if(dropType != ItemEnums.DropType.Loot)
		{
			if(it == ItemEnums.ItemName.Gold
				|| it == ItemEnums.ItemName.Gold1
				|| it == ItemEnums.ItemName.Gold2
				|| it == ItemEnums.ItemName.Gold3
				|| it == ItemEnums.ItemName.Gold4
				|| it == ItemEnums.ItemName.Gold5)
			{
				Player.player.GetSFX().CoinPick();
			}
			else if(!isItem && dropType != ItemEnums.DropType.Loot)
			{
				Player.player.GetSFX().AsuraPickItem();
			}
		}




		if(ArmoryManager.aManager.IsItem(it.ToString()))
		{
			itemHighlight.SetActive(true);
		}
		else
		{
			droplingHighlight.SetActive(true);
		}
	}

	private void Message()
	{
		// The buff's "name" value is passed to the event list whichever status label is chosen
		// below.
		string fileName = ConsumableBuff.buff.FetchBuffData(it.ToString(), "name");
		// Categories are tested in order: gold, health items, key, arrows, equipment, and
		// otherwise a plain ItemAdded label.
		if(it == ItemEnums.ItemName.Gold
				|| it == ItemEnums.ItemName.Gold1
				|| it == ItemEnums.ItemName.Gold2
				|| it == ItemEnums.ItemName.Gold3
				|| it == ItemEnums.ItemName.Gold4
				|| it == ItemEnums.ItemName.Gold5)
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.GoldPicked, it.ToString(), 0f, true);
		}
		else if(it == ItemEnums.ItemName.Hrudaya 
				|| it == ItemEnums.ItemName.SmallMeat
				|| it == ItemEnums.ItemName.BigMeat)
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HealthPicked, it.ToString(), 0f, true);
		}
		else if(it == ItemEnums.ItemName.Key)
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.KeyPicked, it.ToString(), 0f, true);
		}
		else if(it == ItemEnums.ItemName.Arrows5 || it == ItemEnums.ItemName.Arrows15 || it == ItemEnums.ItemName.ArrowsFull)
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.QuiverPicked, it.ToString(), 0f, true);
		}
		else if(ArmoryManager.aManager.IsItem(it.ToString()))
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemEquipped, it.ToString(), 0f, true);
		}
		else
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemAdded, it.ToString(), 0f, true);
		}
		EventList.eventList.Picked(fileName, string.Empty);
	}

	/// <summary>
	/// Hides every mesh and then shows the first child whose GameObject name equals GetMeshName;
	/// for example, Arrows15 shows the child named "Arrows15". If no name matches, defaultDrop
	/// stays visible.
	/// </summary>
	private void SetVisual()
	{
		foreach(GameObject mesh in visualList)
		{
			mesh.SetActive(false);
		}
		defaultDrop.SetActive(false);

		bool visible = false;
		foreach(GameObject mesh in visualList)
		{
			if(mesh.name == GetMeshName())
			{
				mesh.SetActive(true);
				visible = true;
				break;
			}
		}

		if(!visible)
		{
			defaultDrop.SetActive(true);
		}
		

		// Health items pick a random meat variant, so meatList needs at least one entry.
		if(GetMeshName() == "Potion")
		{
			foreach(GameObject mesh in meatList)
			{
					mesh.SetActive(false);
			}
			meatList[OgreUltis.SystemRandValue(meatList.Count)].SetActive(true);
		}
	}

	/// <summary>
	/// Produces "ItemName:x:y:z" from the scavenge transform while the drop is active; an inactive
	/// drop gives no entry.
	/// </summary>
	public string GetSaveData()
	{
		string data = string.Empty;
		if(gameObject.activeInHierarchy)
		{
			data = item.item.ToString() + ":" + scavengeTrans.position.x 
										+ ":" + scavengeTrans.position.y
										+ ":" + scavengeTrans.position.z;
		}
		return data;
	}

	/// <summary>
	/// Gold variants share the "Gold" mesh and Hrudaya and the meats share "Potion". Ankh,
	/// Mastiksh, Key and arrow items use their own names, and equipment reads its meshName from
	/// armory data. Every other item gets a name that matches no child, which leaves defaultDrop
	/// showing.
	/// </summary>
	private string GetMeshName()
	{
		if(item.item == ItemEnums.ItemName.Gold
				|| item.item == ItemEnums.ItemName.Gold1
				|| item.item == ItemEnums.ItemName.Gold2
				|| item.item == ItemEnums.ItemName.Gold3
				|| item.item == ItemEnums.ItemName.Gold4
				|| item.item == ItemEnums.ItemName.Gold5)
		{
			return "Gold";
		}
		else if(item.item == ItemEnums.ItemName.Hrudaya 
				|| item.item == ItemEnums.ItemName.SmallMeat
				|| item.item == ItemEnums.ItemName.BigMeat)
		{
			return "Potion";
		}
		else if(it == ItemEnums.ItemName.AnkhOfDeva
			|| it == ItemEnums.ItemName.AnkhOfHathira
			|| it == ItemEnums.ItemName.AnkhOfNaga
			|| it == ItemEnums.ItemName.AnkhOfVanara)
		{
			return it.ToString() ;
		}
		else if(it == ItemEnums.ItemName.MastikshOfDeva
			|| it == ItemEnums.ItemName.MastikshOfVanara
			|| it == ItemEnums.ItemName.MastikshOfNaga
			|| it == ItemEnums.ItemName.MastikshOfHathira)
		{
			return it.ToString();
		}
		else if(item.item == ItemEnums.ItemName.Key)
		{
			return "Key";
		}
		else if(item.item == ItemEnums.ItemName.Arrows5)
		{
			return "Arrows5";
		}
		else if(item.item == ItemEnums.ItemName.Arrows15)
		{
			return "Arrows15";
		}
		else if(item.item == ItemEnums.ItemName.ArrowsFull)
		{
			return "ArrowsFull";
		}
		else if(ArmoryManager.aManager.IsItem(item.item.ToString()))
		{
			return ArmoryManager.aManager.FetchItemData(item.item.ToString(), "meshName");
		}
		else
			return string.Empty;
	}
}
