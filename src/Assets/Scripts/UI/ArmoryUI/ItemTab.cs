/*
 * Fills an item info panel from the string fields that ConsumableBuff returns for one item name,
 * and runs the panel's fade in and out. InitItem is the entry point. It first decides whether the
 * panel shows at all, then sets its parent and position from the shop, inventory and tutorial
 * state, and the controls from the item type. It then writes cost, sprite, name, ability panels,
 * buff rows, category and the bottom area's offset, in that order. The item field is assigned
 * first because TabToggle and every later lookup read it. FixedUpdate separately keeps the Xbox,
 * PlayStation or PC prompt objects in step with the current input source.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

public class ItemTab : OgreBehaviour 
{
	/// <summary>
	/// Drives the panel's fade; Open restarts it forward, Close plays it back, and IsOpen reads its
	/// current value.
	/// </summary>
	[SerializeField] [Header("Fade")]			TweenAlpha 		tAlpha;
	
	[SerializeField] [Header("Basic UI")] 		Transform 		defaultParent;
	/// <summary>
	/// Name key of the shown item; every ConsumableBuff lookup and the default-item check use it.
	/// </summary>
	[SerializeField] 							string 			item;
	[SerializeField] 							UISprite 		sprite;
	[SerializeField]	 						UILabel 		itemName;
	[SerializeField]							UILabel 		categoryLabel;
	[SerializeField]							GameObject 		tabHeader;
	[SerializeField]							GameObject 		curArrows;
	
	[Header("Cost / Control")]
	[SerializeField] 							List<UILabel> 	costLabel;
	[SerializeField]							List<GameObject> 		blacksmith;
	[SerializeField] 							List<GameObject> 		equipGo;
	[SerializeField] 							List<GameObject> 		costGo;
	[SerializeField] 							List<GameObject> 		defaultGo;		// Shows only Default Items, uses x360UI and pcUI

	[Header("Buff UI")]
	[SerializeField] 							List<BuffUI> 	buffs;
	
	[Header("Tutorial Specific")]
	[SerializeField] 							Vector3 		tutPosInventoryPos;
	[SerializeField]							Vector3			tutDropPos;
		
	[Header("Armory Specific")]
	[SerializeField]							Vector3 		dropPos;
	[SerializeField] 							Vector3 		shopPos;
	[SerializeField] 							Vector3 		inventoryPos;

	[Header("Equipped Pos")]
	[SerializeField] 							ItemTab 		defaultItemTab;
	
	[SerializeField] 	[Header("Bottom Tab Pos")]			GameObject 		bottomTab;
	/// <summary>
	/// Indexed by the number of buff rows shown, so it needs an entry for every count from zero up
	/// to the row total.
	/// </summary>
	[SerializeField]							List<Vector3> 	tabPos;
	
	[Header("Bottom UI")]
	[SerializeField] 							GameObject 		bottomUI;
	[SerializeField] 							Vector3 		defaultPos;
	[SerializeField] 							Vector3 		ability1Small;
	[SerializeField] 							Vector3 		ability1Big;
	[SerializeField] 							Vector3 		ability2Small;
	[SerializeField] 							Vector3 		ability2Big;
	
	[Header("Ability Tab")]
	[SerializeField] 							List<UILabel> 	abilityText;
	
	[Header("Abilities")]	
	[SerializeField] 							GameObject 		abilityDesp;
	[SerializeField] 							GameObject 		abilityDespBig;
	[SerializeField] 							List<GameObject> 		ability2Tab;
	
	[SerializeField] 	[Header("Xbox UI")]			List<GameObject> 	x360UI;
	[SerializeField] 	[Header("PC UI")]			List<GameObject> 	pcUI;
	[Header("PS UI")]
	[SerializeField] 							List<GameObject> 	psUI;
	
	[SerializeField] 	[Header("Equip")]			List<GameObject> 	equipLabels;
	[SerializeField] 							List<GameObject> 	useLabels;
	[SerializeField] 							List<GameObject> 	pickupLabels;
	
	/// <summary>
	/// _pos is used only for Aukaad items, which are reparented under it. A reused tab is rewritten
	/// here for position, controls, cost, sprite, name, abilities, buff rows and category.
	/// </summary>
	public void InitItem(string _item, int count, ItemEnums.ItemType type, ItemEnums.EquipType eType, Transform _pos = null)
	{
		item = _item;
		
		// None or Empty means no item: an Equipped tab is deactivated at once, any other type
		// fades out, and the rest of the setup is skipped.
		if(item == ItemEnums.ItemName.None.ToString() || item == ItemEnums.ItemName.Empty.ToString())
		{
			if(type == ItemEnums.ItemType.Equipped)
			{
				ForceClose();
				return;
			}
			else
			{
				Close();
				return;
			}
		}
		
		Open();
		
		if(curArrows != null)
		{		
			if(item == ItemEnums.ItemName.Tarkash.ToString())
			{
				curArrows.SetActive(true);
			}
			else
			{
				curArrows.SetActive(false);
			}
		}
		
		// Aukaad tabs sit at a fixed offset under the caller's transform. All others go under
		// defaultParent, and the state check picks the spot in this order: shop, inventory
		// (tutorial variant first), tutorial drop, plain drop.
		if(type == ItemEnums.ItemType.Aukaad)
		{
			transform.parent = _pos;
			transform.localPosition = new Vector3(-500f, -100f, 0f);
		}
		else
		{
			transform.parent = defaultParent;
			
			if(ArmoryUI.armory.IsShopOpen())
			{
				transform.localPosition = shopPos;
			}
			else if(PlayerInventory.inventory.IsInventOpen())
			{
				if(TutorialManager.tManager.IsTutorial())
				{
					transform.localPosition = tutPosInventoryPos;
				}
				else
				{
					transform.localPosition = inventoryPos;
				}
			}
			else if(TutorialManager.tManager.IsTutorial())
			{
				transform.localPosition = tutDropPos;
			}
			else
			{
				transform.localPosition = dropPos;
			}
		}

		// Must come after item is assigned, since TabToggle checks it with IsDefaultItem.
		TabToggle(type, eType);
		
		// Action prompt: equip for armory items, use when the inventory is open, pickup otherwise.
		if(ArmoryManager.aManager.IsItem(_item))
		{
			foreach(GameObject go in equipLabels)
				go.SetActive(true);
			foreach(GameObject go in useLabels)
				go.SetActive(false);
			foreach(GameObject go in pickupLabels)
				go.SetActive(false);
		}
		else if(PlayerInventory.inventory.IsInventOpen())
		{
			foreach(GameObject go in equipLabels)
				go.SetActive(false);
			foreach(GameObject go in useLabels)
				go.SetActive(true);
			foreach(GameObject go in pickupLabels)
				go.SetActive(false);
		}
		else
		{
			foreach(GameObject go in equipLabels)
				go.SetActive(false);
			foreach(GameObject go in useLabels)
				go.SetActive(false);
			foreach(GameObject go in pickupLabels)
				go.SetActive(true);
		}
		
		if(tabHeader != null)
		{
			tabHeader.SetActive(!(type == ItemEnums.ItemType.BlackSmith));				
		}
		// Price comes from the sp field, but Shop and BlackSmith use the cost field; float.Parse
		// throws if the field is not numeric.
		float cost = float.Parse (ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.sp.ToString()));
		
		if(type == ItemEnums.ItemType.Shop || type == ItemEnums.ItemType.BlackSmith)
		{	
			cost = float.Parse (ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.cost.ToString()));						
		}
		
		// Shop discount by Chindi percent: Chindi 20 on cost 15 gives 15 * 80 / 100 = 12. A result
		// that rounds to 1 or less is raised to 1, as with Chindi 95 on cost 8 (0.4 rounds to 0).
		if(Player.player.GetAttribute().Chindi > 0 && type == ItemEnums.ItemType.Shop)
		{
			cost *= (100 - Player.player.GetAttribute().Chindi) / 100f;
			
			cost = Mathf.RoundToInt(cost);
			if(cost <= 1)
			{
				cost = 1;
			}
		}
		
		foreach(UILabel cur in costLabel)
		{		
			// The int cast truncates any fraction left on paths that skip the rounding above.
			cur.text = ((int)cost).ToString();
		}
		
		string texName = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.texName.ToString()); 
		
		// Sprite names carry a Tex suffix; it is appended unless the data name already contains
		// Tex anywhere.
		if(!texName.Contains("Tex"))
		{
			texName += "Tex";
		}
		
		sprite.spriteName = texName;
		
		string despText = string.Empty;
		if(_item == ItemEnums.ItemName.Gold.ToString())
		{
			despText = "\"" + count.ToString() + " " + OgreUltis.SpliceText(ConsumableBuff.buff.GetDespText(item), 20).Replace("\\n", "\n") + "\"";
		}
		else
		{
			despText = "\"" + OgreUltis.SpliceText(ConsumableBuff.buff.GetDespText(item), 35).Replace("\\n", "\n") + "\"";
		}
		
		itemName.text = ConsumableBuff.buff.GetNameText(item);
		
		bool ability = bool.Parse(ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.ability.ToString()));
		bool ability2 = bool.Parse(ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.ability2.ToString()));
		
		// Both ability panels and the ability2 tabs are hidden first so nothing lingers from the
		// previous item.
		abilityDesp.SetActive(false);	
		abilityDespBig.SetActive(false);
		
		foreach(GameObject go in ability2Tab)
			go.SetActive(false);
			
		if(ability)
		{
			string abilityDespText = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.abilityText.ToString()).Replace("\\n", "\n");
			
			foreach(UILabel label in abilityText)
			{
				label.text = abilityDespText;
			}
			
			foreach(UILabel label in abilityText)
			{
				label.color = OgreUltis.HexToColor(ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.abilityColor.ToString()));
			}
			
			// A line break in the ability text picks the tall panel, otherwise the small one; the
			// bottomUI offset below depends on this choice.
			if(abilityDespText.Contains("\n"))
			{
				abilityDespBig.SetActive(true);
			}
			else
			{
				abilityDesp.SetActive(true);
			}
		}
		
		if(ability2)
		{
			foreach(GameObject go in ability2Tab)
				go.SetActive(true);
		}
		
		foreach(BuffUI cur in buffs)
		{
			// Clears every row first; rows not refilled below keep this -1 state.
			cur.LoadBuff("-1", "-1");
		}
		
		if(buffs.Count > 0)
		{
			// cur stays one above the number of rows filled, so buffs[cur-1] is the next free row
			// and rows stay packed. If only buff1 and buff3 are base stats, they land in rows 0
			// and 1, cur ends at 3, and tabPos[2] is used.
			int cur = 0;
			string buff1 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff1.ToString());
			string buff2 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff2.ToString());
			string buff3 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff3.ToString());
			string buff4 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff4.ToString());
			string buff5 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff5.ToString());
			string buff6 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff6.ToString());
			string buff7 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff7.ToString());
			string buff8 = ConsumableBuff.buff.FetchBuffData(item, ArmoryManager.FetchType.buff8.ToString());
			
			// BUFF 1
			cur++;
			// Only the stat name before the first ':' is tested; a string with no non-colon text
			// makes [0] throw.
			if(IsBaseStat(buff1.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff1, item);
				cur++;
			}
			
			// BUFF 2
			if(IsBaseStat(buff2.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff2, item);
				cur++;
			}
			
			// BUFF 3
			if(IsBaseStat(buff3.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff3, item);
				cur++;
			}
			
			// BUFF 4
			if(IsBaseStat(buff4.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff4, item);
				cur++;
			}
			
			// BUFF 5
			if(IsBaseStat(buff5.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff5, item);
				cur++;
			}
			
			// BUFF 6
			if(IsBaseStat(buff6.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff6, item);
				cur++;
			}
			
			// BUFF 7
			if(IsBaseStat(buff7.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff7, item);
				cur++;
			}
			
			// BUFF 8
			if(IsBaseStat(buff8.Split(new char[1]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0]))
			{
				buffs[cur-1].LoadBuff(buff8, item);
				cur++;
			}
			
			// Moves the bottom tab to suit how many buff rows are showing.
			bottomTab.transform.localPosition = tabPos[cur-1];
		}
		
		int stars = int.Parse(ConsumableBuff.buff.FetchBuffData(_item, "stars"));
		
		if(categoryLabel != null)
		{
			// Enum.Parse throws if the field names no Category member. Several weapon kinds share
			// the Range or Melee label, and unlisted categories read Item.
			ArmoryEnums.Category category = (ArmoryEnums.Category)System.Enum.Parse(typeof(ArmoryEnums.Category), ConsumableBuff.buff.FetchBuffData(_item, "category"));
			if(category == ArmoryEnums.Category.BoomerangWeapon)
				categoryLabel.text = "Range Weapon";
			else if(category == ArmoryEnums.Category.BowWeapon)
				categoryLabel.text = "Range Weapon";
			else if(category == ArmoryEnums.Category.ClawWeapon)
				categoryLabel.text = "Melee Weapon";
			else if(category == ArmoryEnums.Category.Consumable)
				categoryLabel.text = "Consumable";
			else if(category == ArmoryEnums.Category.HammerWeapon)
				categoryLabel.text = "Melee Weapon";
			else if(category == ArmoryEnums.Category.HandArmour)
				categoryLabel.text = "Hand Armour";
			else if(category == ArmoryEnums.Category.LegArmour)
				categoryLabel.text = "Leg Armour";
			else if(category == ArmoryEnums.Category.MageWeapon)
				categoryLabel.text = "Magic Weapon";
			else if(category == ArmoryEnums.Category.ShoulderArmour)
				categoryLabel.text = "Shoulder Armour";
			else if(category == ArmoryEnums.Category.SpearWeapon)
				categoryLabel.text = "Range Weapon";
			else if(category == ArmoryEnums.Category.SwordWeapon)
				categoryLabel.text = "Melee Weapon";
			else if(category == ArmoryEnums.Category.Taveez)
				categoryLabel.text = "Taveez";
			else
				categoryLabel.text = "Item";
		}

		// activeInHierarchy reflects the panel chosen above because Open activated this object
		// earlier in the call. ability2 takes priority over ability when picking the offset.
		if(bottomUI != null)
		{
			if(ability2)
			{
				if(abilityDespBig.activeInHierarchy)
				{
					bottomUI.transform.localPosition = ability2Big;
				}
				else
				{
					this.bottomUI.transform.localPosition	= this.ability2Small;
				}
			}
			else if(ability)
			{
				if(abilityDespBig.activeInHierarchy)
				{
					this.bottomUI.transform.localPosition = ability1Big;
				}
				else
				{
					bottomUI.transform.localPosition = ability1Small;	
				}
			}
			else
			{
				this.bottomUI.transform.localPosition	= defaultPos;	
			}	
		}
	}
	
	/// <summary>
	/// Runs every physics step, so the prompt set follows a change of controller while the tab is
	/// shown.
	/// </summary>
	void FixedUpdate()
	{
		UIUpdate();
	}
	
	public bool IsBigTabActive()
	{
		return abilityDespBig.activeInHierarchy;
	}
	
	public bool IsSmallTabActive()
	{
		return abilityDesp.activeInHierarchy;
	}
	
	/// <summary>
	/// A non-None eType takes priority over tabType: it hides cost, equip and blacksmith controls
	/// and shows defaultGo only for default items. Otherwise Shop shows cost, BlackSmith shows
	/// blacksmith, Aukaad shows none, and any other type shows equipGo.
	/// </summary>
	void TabToggle(ItemEnums.ItemType tabType, ItemEnums.EquipType eType)
	{
		if(eType != ItemEnums.EquipType.None)
		{
			foreach(GameObject go in costGo)
				go.SetActive(false);

			foreach(GameObject go in equipGo)
				go.SetActive(false);
				
			foreach(GameObject go in blacksmith)
				go.SetActive(false);
				
			if(ArmoryManager.aManager.IsDefaultItem(item))
			{
				foreach(GameObject go in defaultGo)
					go.SetActive(true);
			}
			else
			{
				foreach(GameObject go in defaultGo)
					go.SetActive(false);
			}
		}
		else if(tabType == ItemEnums.ItemType.Shop)
		{
			foreach(GameObject go in costGo)
				go.SetActive(true);
			
			foreach(GameObject go in equipGo)
				go.SetActive(false);
			
			foreach(GameObject go in blacksmith)
				go.SetActive(false);	
				
			foreach(GameObject go in defaultGo)
				go.SetActive(false);			
		}
		else if(tabType == ItemEnums.ItemType.BlackSmith)
		{
			foreach(GameObject go in costGo)
				go.SetActive(false);
			
			foreach(GameObject go in equipGo)
				go.SetActive(false);
			
			foreach(GameObject go in blacksmith)
				go.SetActive(true);	
				
			foreach(GameObject go in defaultGo)
				go.SetActive(false);			
		}
		else if(tabType == ItemEnums.ItemType.Aukaad)
		{
			foreach(GameObject go in costGo)
				go.SetActive(false);
			
			foreach(GameObject go in equipGo)
				go.SetActive(false);
			
			foreach(GameObject go in blacksmith)
				go.SetActive(false);	
				
			foreach(GameObject go in defaultGo)
				go.SetActive(false);			
		}
		else
		{
			foreach(GameObject go in costGo)
				go.SetActive(false);
			
			foreach(GameObject go in equipGo)
				go.SetActive(true);
			
			foreach(GameObject go in blacksmith)
				go.SetActive(false);	
				
			foreach(GameObject go in defaultGo)
				go.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Exact, case-sensitive match against eleven BuffName names; InitItem shows only buffs that
	/// pass.
	/// </summary>
	public bool IsBaseStat(string b)
	{
		if(b == BuffNames.BuffName.Melee.ToString())
			return true;
		else if(b == BuffNames.BuffName.Range.ToString())
			return true;
		else if(b == BuffNames.BuffName.Mage.ToString())
			return true;
		else if(b == BuffNames.BuffName.Armor.ToString())
			return true;
		else if(b == BuffNames.BuffName.Health.ToString())
			return true;
		else if(b == BuffNames.BuffName.Agility.ToString())
			return true;
		else if(b == BuffNames.BuffName.StaminaRequired.ToString())
			return true;
		else if(b == BuffNames.BuffName.AttackSpeedBonus.ToString())
			return true;
		else if(b == BuffNames.BuffName.Stamina.ToString())
			return true;
		else if(b == BuffNames.BuffName.ArmorRepair.ToString())
			return true;
		else if(b == BuffNames.BuffName.BonusQuivers.ToString())
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Reactivates the object and restarts the fade from its start, so it replays fully even when a
	/// previous fade stopped part way.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);
		tAlpha.ResetToBeginning();
		tAlpha.PlayForward();
	}
	
	public void Close()
	{
		// Only fades out; the object stays active, unlike ForceClose.
		tAlpha.PlayReverse();
	}
	
	public void ForceClose()
	{
		gameObject.SetActive(false);
	}
	
	public bool IsOpen()
	{
		// Still true while a Close fade runs, until alpha reaches zero.
		return tAlpha.value != 0;
	}
	
	void UIUpdate()
	{
		// Xbox is checked before PlayStation; any other input source gets the PC prompts.
		if(InputManager.input.IsX360() || InputManager.input.IsXBone())
		{
			foreach(GameObject go in x360UI)
				go.SetActive(true);
			foreach(GameObject go in pcUI)
				go.SetActive(false);
			foreach(GameObject go in psUI)
				go.SetActive(false);		
		}
		else if(InputManager.input.IsPS3() || InputManager.input.IsPS4())
		{
			foreach(GameObject go in x360UI)
				go.SetActive(false);
			foreach(GameObject go in pcUI)
				go.SetActive(false);
			foreach(GameObject go in psUI)
				go.SetActive(true);		
		}
		else
		{
			foreach(GameObject go in x360UI)
				go.SetActive(false);
			foreach(GameObject go in pcUI)
				go.SetActive(true);
			foreach(GameObject go in psUI)
				go.SetActive(false);		
		}
	}
}
