/*
 * Tracks the five equipped slots (melee weapon, ranged weapon, shoulder, hand and leg armor) as
 * enum values, and answers questions about any item code by reading attributes from XML nodes that
 * XMLManager supplies. The letters before a code's first underscore decide whether weapon, armor
 * or shop data is read. Equipping, discarding and shop purchases change a slot, drop the replaced
 * item through ItemDropManager, persist the slot through GameSave and then have Player rebuild its
 * attributes. ItemBuff objects, one per armor slot, one per weapon kind and one per Taaviz in the
 * inventory, are summed by the many combat getters. Awake sets the static aManager reference and
 * creates the buff objects that the equip methods reset, so it must run before any equip call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml; //Needed for XML
using ItemEnums;
using TelriTor;

public class ArmoryManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake. If a scene holds more than one instance, this field holds the last one to
	/// wake.
	/// </summary>
	public static ArmoryManager aManager;

	/// <summary>
	/// The five serialized slot fields hold the equipped items as enum values. Their ToString names
	/// double as the item codes used for XML lookups, save data and comparisons with ItemName
	/// values throughout this class.
	/// </summary>
	[SerializeField]
	private ArmoryEnums.WeaponType currentWeapon; //Current Weapon

	[SerializeField]
	private ArmoryEnums.WeaponType currentRangedWeapon; //Current Ranged Weapon
	
	[SerializeField]
	private ArmoryEnums.ArmorType currentArmor; //Current Armor

	[SerializeField]
	private ArmoryEnums.HandArmorType currentHandArmor;

	[SerializeField]
	private ArmoryEnums.LegArmorType currentLegArmor;
	
	/// <summary>
	/// Cached display text for an armor slot, filled by the Load*ArmorData methods from the armor
	/// XML node's "name" and "desp" attributes.
	/// </summary>
	public struct ArmorData{
		public string name;
		public string description;
	}

	/// <summary>
	/// Cached weapon text, including weaponClass, which IsMage and IsBoomerang compare against
	/// ItemClass names.
	/// </summary>
	public struct WeaponData{
		public string name;
		public string description;
		public string weaponClass;
	}

	/// <summary>
	/// The fetch methods use the member names, not their numbers: data.ToString() becomes the XML
	/// attribute name, so buff1 reads attribute "buff1" and desp reads "desp". Renaming a member
	/// changes which attribute is read.
	/// </summary>
	public enum FetchType {
		hp = 0,
		hpRegen = 1,
		damage = 2,
		manaCap = 3,
		name = 4,
		desp = 5,
		type = 6,
		buff1 = 7,
		buff2 = 8,
		buff3 = 9,
		buff4 = 10,
		buff5 = 11,
		buff6 = 12,
		buff7 = 13,
		buff8 = 14,
		cost = 15,
		texName = 16,
		weaponClass = 17,
		classType = 18,
		weaponRange = 19,
		stars = 20,
		statChange = 21,
		sp = 22,
		ability = 23,
		abilityText = 24,
		abilityColor = 25,
		despColor = 26,
		qty = 27,
		ability2 = 28,
		ability2Text = 29,
		ability2Color = 30
	}

	/// <summary>
	/// The cached structs start with null strings from LoadXML and get their text from ReloadItems
	/// or an Equip method.
	/// </summary>
	WeaponData currentWeaponData;

	WeaponData currentRangedWeaponData;
	
	ArmorData currentArmorData;

	ArmorData currentHandArmorData;

	ArmorData currentLegArmorData;

	// Buffs
	private ItemBuff shoulderArmorBuff;
	/// <summary>
	/// Each slot has its own ItemBuff. GetWeaponBuff picks the melee or ranged one by hero type,
	/// and the summing getters add the active weapon buff to the three armor buffs.
	/// </summary>
	private ItemBuff handArmorBuff;
	private ItemBuff legArmorBuff;
	private ItemBuff meleeWeaponBuff;
	private ItemBuff rangeWeaponBuff;
	/// <summary>
	/// Holds one ItemBuff per inventory slot that holds a Taaviz, and SetTaavizBuffs rebuilds it.
	/// Among the getters, only SpellBonus reads these entries.
	/// </summary>
	private List<ItemBuff> taavizBuffs;

	private float asuraAttackRange;

	/// <summary>
	/// ResetBuffs must come first because the Equip armor methods call ResetAll on the buff fields,
	/// which are null until this runs.
	/// </summary>
	private void Awake(){
		aManager = this;
		ResetBuffs();
		LoadXML();
	}

	/// <summary>
	/// Replaces every buff object with a new one rather than resetting it in place. Anything
	/// holding a reference from a Get*Buff getter keeps the old object.
	/// </summary>
	public void ResetBuffs() {
		shoulderArmorBuff = new ItemBuff(); // Reinitialize
		legArmorBuff = new ItemBuff();
		handArmorBuff = new ItemBuff();
		meleeWeaponBuff = new ItemBuff();
		rangeWeaponBuff = new ItemBuff();
		taavizBuffs = new List<ItemBuff>();
	}
	
	/// <summary>
	/// Breaks the equipped melee weapon: it plays the break sound, shows the ItemDestroyed label
	/// and goes through DiscardItem, which puts in the default melee weapon from AsuraStats. Unlike
	/// DiscardRandItem, it does not pass over default weapons and adds no EventList entry.
	/// </summary>
	public void DestroyMeleeWeapon() {
		List<string> itemCode = new List<string>();

		// The candidate list holds exactly one code, the current melee weapon, so the random pick
		// below chooses from a single entry.
		itemCode.Add(currentWeapon.ToString()); 

		if (itemCode.Count > 0) {
			Player.player.GetSFX().ItemBreak();
			string discard = itemCode[OgreUltis.SystemRandValue(itemCode.Count)].ToString();
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemDestroyed, discard, 0.0f);
			DiscardItem(discard); // Destroy melee weapon
		}
	}

	/// <summary>
	/// Collects each slot that holds something that can be lost: armor slots that are not None, the
	/// ranged weapon when it is not a default item and the hero is not a Mage, and the melee weapon
	/// when it is not a default. If nothing qualifies, nothing happens. Example: shoulder armor
	/// worn, hand and leg None, default weapons equipped gives a list of one, so the shoulder piece
	/// is lost.
	/// </summary>
	public void DiscardRandItem() {
		List<string> itemCode = new List<string>();
		
		if (currentArmor != ArmoryEnums.ArmorType.None) {itemCode.Add(currentArmor.ToString());}
		if (currentHandArmor != ArmoryEnums.HandArmorType.None) {itemCode.Add(currentHandArmor.ToString());}
		if (currentLegArmor != ArmoryEnums.LegArmorType.None) {itemCode.Add(currentLegArmor.ToString());}
		// IsMage reads the cached ranged weapon class, so that data must be loaded before this
		// runs.
		if (!IsDefaultItem(currentRangedWeapon.ToString()) && !IsMage()) { itemCode.Add(currentRangedWeapon.ToString()); }
		if (!IsDefaultItem(currentWeapon.ToString())) { itemCode.Add(currentWeapon.ToString());}
		
		
		if (itemCode.Count > 0) {
			Player.player.GetSFX().ItemBreak();
			string discard = itemCode[OgreUltis.SystemRandValue(itemCode.Count)].ToString();
			// The item's display name is read before DiscardItem empties the slot, while the code
			// still resolves to its XML node.
			EventList.eventList.ItemDestroyed(FetchItemData(discard, FetchType.name));
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemDestroyed, discard, 0.0f);
			DiscardItem(discard); // Destroy random item
		}
	}

	/// <summary>
	/// Finds the slot by comparing enum names with the code, testing shoulder, leg, hand, melee and
	/// then ranged; the first match wins. Armor slots fall back to None and weapons to the
	/// AsuraStats defaults, each through its Equip method, so the slot buff resets and the slot is
	/// saved. A code that matches no slot changes nothing, but attributes are still rebuilt and the
	/// inventory refreshed.
	/// </summary>
	private void DiscardItem(string discardName) {
		if (currentArmor.ToString().Equals(discardName)) {
			currentArmor = ArmoryEnums.ArmorType.None;
			EquipShoulderArmor(currentArmor);
		}else if (currentLegArmor.ToString().Equals(discardName)) {
			currentLegArmor = ArmoryEnums.LegArmorType.None;
			EquipLegArmor(currentLegArmor);
		}else if (currentHandArmor.ToString().Equals(discardName)) {
			currentHandArmor = ArmoryEnums.HandArmorType.None;
			EquipHandArmor(currentHandArmor);
		}else if (currentWeapon.ToString().Equals(discardName)) {
			currentWeapon = AsuraStats.stats.GetMeleeWeapon();
			EquipWeapon(currentWeapon);
		}else if (currentRangedWeapon.ToString().Equals(discardName)) {
			currentRangedWeapon = AsuraStats.stats.GetRangeWeapon();
			EquipRangedWeapon(currentRangedWeapon);
		}

		Player.player.SetBaseAttributes();
		PlayerInventory.inventory.Refresh();
	}

	/// <summary>
	/// Item codes carry a category prefix before the first underscore. IsWeapon accepts any prefix
	/// containing W, so W_, RW_ and MW_ codes all pass, and the narrower checks below tell them
	/// apart. A code without an underscore is rejected at once.
	/// </summary>
	public bool IsWeapon(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);

		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 && bitCode[0].Contains("W"))) { // Melee
			return true;
		}

		return false;
	}

	/// <summary>
	/// The prefix must start with W, so "W_WarriorMace" passes while "RW_Dhanush" and
	/// "MW_MageDefault" do not, although IsWeapon accepts all three.
	/// </summary>
	public bool IsMeleeWeapon(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 && bitCode[0][0].Equals('W'))) { // Melee
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// A ranged prefix contains RW, BW or JW, so "RW_Dhanush" qualifies and "MW_MageDefault" does
	/// not.
	/// </summary>
	public bool IsRangeWeapon(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 &&
		    (bitCode[0].Contains("RW") ||bitCode[0].Contains("BW") || bitCode[0].Contains("JW")))) { // Range
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Mage weapons are recognised by an MW prefix, as in "MW_MageDefault". IsWeapon also accepts
	/// them because the prefix contains W.
	/// </summary>
	public bool IsMageWeapon(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 &&
		    (bitCode[0].Contains("MW")))) { // Mage
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// The armor checks look for one letter anywhere in the prefix: A for shoulder, H for hand, F
	/// for leg. They do not exclude each other, so callers test them in a fixed order and the first
	/// hit decides.
	/// </summary>
	public bool IsShoulderArmor(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);

		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 && bitCode[0].Contains("A"))) { // Shoulder
			return true;
		}

		return false;
	}

	public bool IsHandArmor(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);

		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 && bitCode[0].Contains("H"))) { // Hand
			return true;
		}

		return false;
	}

	public bool IsLegArmor(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);

		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 && bitCode[0].Contains("F"))) { // Leg
			return true;
		}

		return false;
	}

	/// <summary>
	/// Taaviz codes are matched by a T in the prefix. FetchItemData tests this after IsWeapon and
	/// before the armor checks, so a prefix containing both W and T is read as a weapon.
	/// </summary>
	public bool IsTaaviz(string _itemCode) {
		if (!_itemCode.Contains("_")) { return false;}
		string[] bitCode = _itemCode.Split(new char[]{'_'}, System.StringSplitOptions.RemoveEmptyEntries);

		if (_itemCode == ItemName.None.ToString() || (bitCode.Length > 0 && bitCode[0].Contains("T"))) { // Taaviz
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Compares the ranged slot's cached weaponClass with the Mage class name. It works only after
	/// LoadRangedWeaponData has filled the cache, because the string is null until then.
	/// </summary>
	public bool IsMage() {
		return currentRangedWeaponData.weaponClass.Equals(ArmoryEnums.ItemClass.Mage.ToString()) ;
	}

	public bool IsBoomerang() {
		return currentRangedWeaponData.weaponClass.Equals(ArmoryEnums.ItemClass.Boomerang.ToString()) ;
	}

	/// <summary>
	/// Sends a code to the XML source for its category: weapon data first, then shop data for
	/// Taaviz codes, then armor data. A code in none of these yields an empty string. The fetch
	/// member's name is the attribute read.
	/// </summary>
	public string FetchItemData(string itemCode, FetchType fetch) {
		if (IsWeapon(itemCode)) {
			return FetchWeaponData(itemCode, fetch);
		}if (IsTaaviz(itemCode)) {
			return FetchShopData(itemCode, fetch);
		}else if (IsShoulderArmor(itemCode) || IsHandArmor(itemCode) || IsLegArmor(itemCode)) {
			return FetchArmorData(itemCode, fetch);
		}

		return string.Empty;
	}

	/// <summary>
	/// The string overload has no empty fallback: anything that is neither a weapon nor a Taaviz is
	/// looked up as armor. The armor lookup has no catch, so a failure there reaches the caller.
	/// </summary>
	public string FetchItemData(string itemCode, string fetch) {
		if (IsWeapon(itemCode)) {
			return FetchWeaponData(itemCode, fetch);
		}else if (IsTaaviz(itemCode)) {
			return FetchShopData(itemCode, fetch);
		}
		return FetchArmorData(itemCode, fetch);
	}

	/// <summary>
	/// Takes one buff entry of a candidate item, such as "Health:20" or "Melee:5:10", and returns
	/// how far it differs from the same buff on the item worn in that slot. The value is the last
	/// of up to three fields, so "Melee:5:10" yields 10. Example: "Health:20" on a new shoulder
	/// piece, with the worn piece at Health 15, returns 5. Any entry containing the None buff name
	/// returns 0.
	/// </summary>
	public float CompareBaseStatValue(string newItem, string searchBuff) {
		if (searchBuff.Contains(BuffNames.BuffName.None.ToString())) {return 0;}

		string[] findBuff = searchBuff.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		// The entry needs a second field that parses as a float; an entry with no colon has no
		// element 1.
		float value = float.Parse(findBuff[1]);
		if (findBuff.Length > 2)
			value = float.Parse(findBuff[2]);

		// The slot comes from the new item's "type" attribute. A type that matches no slot leaves
		// the value as it is.
		string type = FetchItemData(newItem, FetchType.type);

		if (type == EquipType.Shoulder.ToString()) {
			value -= FetchRelatedBuff(currentArmor.ToString(), findBuff[0]);
		}else if (type == EquipType.Leg.ToString()) {
			value -= FetchRelatedBuff(currentLegArmor.ToString(), findBuff[0]);
		}else if (type == EquipType.Hand.ToString()) {
			value -= FetchRelatedBuff(currentHandArmor.ToString(), findBuff[0]);
		}else if (type == EquipType.Range.ToString()) { // Ranged Weapon
			value -= FetchRelatedBuff(currentRangedWeapon.ToString(), findBuff[0]);
		}else if (type == EquipType.Melee.ToString()) { // Melee Weapon
			value -= FetchRelatedBuff(currentWeapon.ToString(), findBuff[0]);
		}

		return value;
	}

	/// <summary>
	/// Fills a CompareData with the new item's buffs and, unless ignoreBaseItem is set, subtracts
	/// the buffs of the item worn in the same slot. Only the seven basic stats are netted; damage
	/// ranges and attack speeds stay as the new item's raw values. When the type matches no slot,
	/// equippedCode stays empty and FetchRelatedBuff returns 0 for it.
	/// </summary>
	public CompareData CompareBaseStatValue(string newItem, bool ignoreBaseItem = false) {
		string equippedCode = string.Empty;
		string type = FetchItemData(newItem, FetchType.type);
		CompareData cData = new CompareData();
		if (type == EquipType.Melee.ToString()) { // Melee Weapon
			equippedCode = currentWeapon.ToString();
		}else if (type == EquipType.Range.ToString()) { // Ranged Weapon
			equippedCode = currentRangedWeapon.ToString();
		}else if (type == EquipType.Hand.ToString()) {
			equippedCode = currentHandArmor.ToString();
		}else if (type == EquipType.Shoulder.ToString()) {
			equippedCode = currentArmor.ToString();
		}else if (type == EquipType.Leg.ToString()) {
			equippedCode = currentLegArmor.ToString();
		}

		cData.melee = FetchRelatedBuff(newItem, BuffNames.BuffName.Melee.ToString());
		cData.range = FetchRelatedBuff(newItem, BuffNames.BuffName.Range.ToString());
		cData.mage = FetchRelatedBuff(newItem, BuffNames.BuffName.Mage.ToString());
		cData.health = FetchRelatedBuff(newItem, BuffNames.BuffName.Health.ToString());
		cData.movSpeed = FetchRelatedBuff(newItem, BuffNames.BuffName.Agility.ToString());
		cData.armor = FetchRelatedBuff(newItem, BuffNames.BuffName.Armor.ToString());
		cData.stamina = FetchRelatedBuff(newItem, BuffNames.BuffName.Stamina.ToString());
		// Index 1 reads the first number of a two-number buff, so "Melee:5:10" gives 5 here and 10
		// in the melee line above.
		cData.meleeDmgRng = FetchRelatedBuff(newItem, BuffNames.BuffName.Melee.ToString(), 1);
		cData.rangeDmgRng = FetchRelatedBuff(newItem, BuffNames.BuffName.Range.ToString(), 1);
		cData.mageDmgRng = FetchRelatedBuff(newItem, BuffNames.BuffName.Mage.ToString(), 1);
		cData.meleeAS = FetchRelatedBuff(newItem, BuffNames.BuffName.MeleeAttackSpeed.ToString());
		cData.rangeAS = FetchRelatedBuff(newItem, BuffNames.BuffName.RangeAttackSpeed.ToString());


		if (!ignoreBaseItem) {
			cData.melee -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Melee.ToString());
			cData.range -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Range.ToString());
			cData.mage -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Mage.ToString());
			cData.health -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Health.ToString());
			cData.movSpeed -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Agility.ToString());
			cData.armor -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Armor.ToString());
			cData.stamina -= FetchRelatedBuff(equippedCode, BuffNames.BuffName.Stamina.ToString());
		}

		return cData;
	}

	/// <summary>
	/// Searches the item's buff attributes from buff1 to buff8 for the named buff and returns the
	/// first match. Each attribute has the form name:value or name:low:high. With no index, the
	/// last number is returned; an index picks a field directly. Example: buff3 "Range:4:9" and
	/// buff "Range" gives 9, or 4 with index 1. An empty or None code, or a name that matches no
	/// attribute, gives 0.
	/// </summary>
	public float FetchRelatedBuff(string itemCode, string buff, int index = -1) {
		if (itemCode == string.Empty || itemCode.Equals(ItemEnums.ItemName.None.ToString())) { return 0.0f;}

		// All eight attributes are fetched and split up front. Element 0 of each is read below
		// without a length check, so every buff attribute up to the matching one is expected to
		// hold at least a name.
		string[] findBuff = FetchItemData(itemCode, FetchType.buff1).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff2 = FetchItemData(itemCode, FetchType.buff2).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff3 = FetchItemData(itemCode, FetchType.buff3).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff4 = FetchItemData(itemCode, FetchType.buff4).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff5 = FetchItemData(itemCode, FetchType.buff5).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff6 = FetchItemData(itemCode, FetchType.buff6).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff7 = FetchItemData(itemCode, FetchType.buff7).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		string[] findBuff8 = FetchItemData(itemCode, FetchType.buff8).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		// Only the part before any colon is matched, so callers may pass a full entry such as
		// "Health:20".
		buff = buff.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[0];
		
		if (findBuff[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff[index]);

			if (findBuff.Length > 2)
				return float.Parse(findBuff[2]);
			
			return float.Parse(findBuff[1]);
		}else if (findBuff2[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff2[index]);

			if (findBuff2.Length > 2)
				return float.Parse(findBuff2[2]);
			
			return float.Parse(findBuff2[1]);
		}else if (findBuff3[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff3[index]);

			if (findBuff3.Length > 2)
				return float.Parse(findBuff3[2]);
			
			return float.Parse(findBuff3[1]);
		}else if (findBuff4[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff4[index]);

			if (findBuff4.Length > 2)
				return float.Parse(findBuff4[2]);
			
			return float.Parse(findBuff4[1]);
		}else if (findBuff5[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff5[index]);

			if (findBuff5.Length > 2)
				return float.Parse(findBuff5[2]);
			
			return float.Parse(findBuff5[1]);
		}else if (findBuff6[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff6[index]);

			if (findBuff6.Length > 2)
				return float.Parse(findBuff6[2]);
			
			return float.Parse(findBuff6[1]);
		}else if (findBuff7[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff7[index]);

			if (findBuff7.Length > 2)
				return float.Parse(findBuff7[2]);
			
			return float.Parse(findBuff7[1]);
		}else if (findBuff8[0].Equals(buff)) {
			if (index != -1)
				return float.Parse(findBuff8[index]);

			if (findBuff8.Length > 2)
				return float.Parse(findBuff8[2]);
			
			return float.Parse(findBuff8[1]);
		}

		return 0.0f;
	}

	/// <summary>
	/// Returns the code worn in the slot the given item would fill, judged by its "type" attribute,
	/// or empty when the type names no slot.
	/// </summary>
	public string RelatedItem(string item) {
		string type = FetchItemData(item, FetchType.type);

		if (type == EquipType.Melee.ToString()) { // Melee Weapon
			return currentWeapon.ToString();
		}else if (type == EquipType.Range.ToString()) { // Ranged Weapon
			return currentRangedWeapon.ToString();
		}else if (type == EquipType.Shoulder.ToString()) {
			return currentArmor.ToString();
		}else if (type == EquipType.Hand.ToString()) {
			return currentHandArmor.ToString();
		}else if (type == EquipType.Leg.ToString()) {
			return currentLegArmor.ToString();
		}

		return string.Empty;
	}

	/// <summary>
	/// Counts the armor slots that are not None, giving 0 to 3. Weapons are not counted.
	/// </summary>
	public int ArmorCount() {
		int count = 0;
		if (currentArmor != ArmoryEnums.ArmorType.None) { count++; }
		if (currentHandArmor != ArmoryEnums.HandArmorType.None) { count++; }
		if (currentLegArmor != ArmoryEnums.LegArmorType.None) { count++; }

		return count;
	}
	
	/// <summary>
	/// Only resets the five cached structs to defaults with null strings; the text arrives later
	/// through the Load*Data methods.
	/// </summary>
	void LoadXML(){
		currentWeaponData = new WeaponData();
		currentRangedWeaponData = new WeaponData();
		currentArmorData = new ArmorData();
		currentHandArmorData = new ArmorData();
		currentLegArmorData = new ArmorData();
	}

	/// <summary>
	/// Refreshes all five cached structs from the current slot values. Each loader expects
	/// XMLManager to return a node for its code with name and desp attributes, plus weaponClass for
	/// weapons.
	/// </summary>
	public void ReloadItems() {
		LoadWeaponData();
		LoadRangedWeaponData();
		LoadShoulderArmorData();
		LoadHandArmorData();
		LoadLegArmorData();
	}
	
	/// <summary>
	/// Resets the old Taaviz buffs before dropping them, then builds a new ItemBuff for every
	/// inventory slot whose item code passes IsTaaviz. Two slots holding the same Taaviz give two
	/// entries, and both count in SpellBonus.
	/// </summary>
	void SetTaavizBuffs() {
		foreach (ItemBuff ib in taavizBuffs) {
			ib.ResetAll();
		}
		
		taavizBuffs.Clear();
		
		foreach (InventSlot slot in PlayerInventory.inventory.GetInventSlots()) {
			if (IsTaaviz(slot.GetItem().item.ToString())) {
				ItemBuff buff = new ItemBuff();
				buff.SetBuff(slot.GetItem().item.ToString());
				taavizBuffs.Add(buff);
			}
		}
	}
	
	//Set item based on spell type asura uses
	public void SetBuffs(bool isSwap) {
		// The armor buffs are refreshed with the swap flag first, and then the Taaviz list is
		// rebuilt from the inventory.
		shoulderArmorBuff.SetBuff(GetCurrentArmor().ToString(), isSwap);
		legArmorBuff.SetBuff(GetCurrentLegArmor().ToString(), isSwap);
		handArmorBuff.SetBuff(GetCurrentHandArmor().ToString(), isSwap);
		
		SetTaavizBuffs();

		// For weapons, the buff of the hero that is not active (per GetWeaponBuff) is set first,
		// with the extra third argument true. The active hero's buff is set last without it. The
		// swap flag is passed to both when it is set.
		if (isSwap) {
			if (GetWeaponBuff() == meleeWeaponBuff) {
				rangeWeaponBuff.SetBuff(GetCurrentRangedWeapon().ToString(), true, true);
				meleeWeaponBuff.SetBuff(GetCurrentWeapon().ToString(), true);
			}else {
				meleeWeaponBuff.SetBuff(GetCurrentWeapon().ToString(), true, true);
				rangeWeaponBuff.SetBuff(GetCurrentRangedWeapon().ToString(), true);
			}
		}else {
			if (GetWeaponBuff() == meleeWeaponBuff) {
				rangeWeaponBuff.SetBuff(GetCurrentRangedWeapon().ToString(), false, true);
				meleeWeaponBuff.SetBuff(GetCurrentWeapon().ToString());
			}else {
				meleeWeaponBuff.SetBuff(GetCurrentWeapon().ToString(), false, true);
				rangeWeaponBuff.SetBuff(GetCurrentRangedWeapon().ToString());
			}
		}

		Player.player.GetPlayerAmmo().ResetArrows();
	}

	public ItemBuff GetShoulderArmorBuff() {
		return shoulderArmorBuff;
	}

	public ItemBuff GetHandArmorBuff() {
		return handArmorBuff;
	}

	public ItemBuff GetLegArmorBuff() {
		return legArmorBuff;
	}

	/// <summary>
	/// The choice follows the Player's current hero type: Melee gives the melee buff, and every
	/// other type gives the ranged buff. SetBuffs compares the result by reference to tell which
	/// buff is active.
	/// </summary>
	public ItemBuff GetWeaponBuff() {
		if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Melee) {
			return meleeWeaponBuff;
		}else {
			return rangeWeaponBuff;
		}
	}
	
	public WeaponData GetWeaponData(){
		return currentWeaponData;
	}

	public WeaponData GetRangedWeaponData(){
		return currentRangedWeaponData;
	}

	public ArmorData GetArmorData(){
		return currentArmorData;
	}

	public ArmorData GetHandArmorData(){
		return currentHandArmorData;
	}
	
	public ArmorData GetLegArmorData(){
		return currentLegArmorData;
	}
	
	/// <summary>
	/// True when the code names a member of any of the four slot enums, that is, something that can
	/// be worn in a slot.
	/// </summary>
	public bool IsItem(string _item) {
		if (System.Enum.IsDefined(typeof(ArmoryEnums.WeaponType), _item) ||
		    System.Enum.IsDefined(typeof(ArmoryEnums.ArmorType), _item) ||
		    System.Enum.IsDefined(typeof(ArmoryEnums.LegArmorType), _item) ||
		    System.Enum.IsDefined(typeof(ArmoryEnums.HandArmorType), _item)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false when the inventory reports no room (after showing the full label) or when the
	/// code is "-1". Otherwise it parses the code as an ItemName, which throws for an unknown name,
	/// and adds one unit.
	/// </summary>
	public bool AddToInventory(string item) {
		if (!PlayerInventory.inventory.HasSpaceLeft(item)) {
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.InventoryIsFull);
			return false;
		}
		
		if (item != "-1") {
			Player.player.GetSFX().SwitchWeapons();
			Invent tempInvent = new Invent();
			tempInvent.itemCount = 1;
			tempInvent.item = (ItemName)System.Enum.Parse(typeof(ItemName), item);
			PlayerInventory.inventory.AddItemToInvent(tempInvent);
			PlayerInventory.inventory.Refresh();
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// A wearable purchase is equipped at once, and the replaced item is dropped two units behind
	/// the player (forward times -2). Anything else goes to the inventory, and attributes are
	/// rebuilt only when that add succeeds.
	/// </summary>
	void ItemPurchased(string shopItem) {
		if (IsItem(shopItem)){//Equips and drops the old item behind the player
			EquipItem(shopItem, Player.player.transform.position +  (Player.player.transform.forward * -2.0f));
			Player.player.GetSFX().SwitchWeapons();
			ArmoryUI.armory.CloseArmory();
		}else {// Add to inventory
			if (AddToInventory(shopItem)) {
				Player.player.SetBaseAttributes();
			}
		}
	}

	/// <summary>
	/// Wearable items go through ItemPurchased. For anything else, the shop node's "code" attribute
	/// picks the effect: a key, one of three heals, a quiver, a random forged item from one of four
	/// blacksmith pools, or an inventory add for any other code. The heals and the fallback take
	/// the event name from ConsumableBuff, while forged items use this class's item name.
	/// </summary>
	public void ProcessShopOrder(string item) {
		if (System.Enum.IsDefined(typeof(ArmoryEnums.WeaponType), item) ||
		    System.Enum.IsDefined(typeof(ArmoryEnums.ArmorType), item) ||
		    System.Enum.IsDefined(typeof(ArmoryEnums.HandArmorType), item) ||
		    System.Enum.IsDefined(typeof(ArmoryEnums.LegArmorType), item)) { // Armor

			ItemPurchased(item);
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemPurchased);

		}else {//Consumables
			string removeBuffAfter = FetchShopData(item, "code");

			// A key adds one to the profile's key count and shows the code as a popup.
			if (removeBuffAfter == ShopExclusive.Keys.ToString()) {//Keys
				PlayerProfile.profile.UpdateKeys(1);
				ArmoryUI.armory.PopUpName(removeBuffAfter);
				Player.player.GetSFX().AsuraPickItem();
				EventList.eventList.AddPurchaseEvent(ConsumableBuff.buff.FetchBuffData(item, "name"));
			}else if (removeBuffAfter == ItemEnums.ItemName.Aushad.ToString()) {//Heals
				// Each heal also sets the Veggie save flag to "1" before healing.
				GameSave.SaveData(GameSave.DataType.Veggie, "1");
				EventList.eventList.AddPurchaseEvent(ConsumableBuff.buff.FetchBuffData(item, "name"));
				// The heal amount is the second field of the shop item's buff1 attribute, so an
				// entry like "name:50" heals 50. That field must be an integer string.
				int healAmt = int.Parse(FetchShopData(item, "buff1").Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[1]);
				Player.player.BloodHeal(healAmt, false, false, 0f, RuneManager.RuneType.None);
				ArmoryUI.armory.PopUpName(removeBuffAfter);
				Player.player.GetSFX().Heal();
			}else if (removeBuffAfter == ItemEnums.ItemName.Dava.ToString()) {//Heals
				GameSave.SaveData(GameSave.DataType.Veggie, "1");
				EventList.eventList.AddPurchaseEvent(ConsumableBuff.buff.FetchBuffData(item, "name"));
				int healAmt = int.Parse(FetchShopData(item, "buff1").Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[1]);
				Player.player.BloodHeal(healAmt, false, false, 0f, RuneManager.RuneType.None);
				ArmoryUI.armory.PopUpName(removeBuffAfter);
				Player.player.GetSFX().Heal();
			}else if (removeBuffAfter == ItemEnums.ItemName.Amrut.ToString()) {//Heals
				GameSave.SaveData(GameSave.DataType.Veggie, "1");
				EventList.eventList.AddPurchaseEvent(ConsumableBuff.buff.FetchBuffData(item, "name"));
				int healAmt = int.Parse(FetchShopData(item, "buff1").Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[1]);
				Player.player.BloodHeal(healAmt, false, false, 0f, RuneManager.RuneType.None);
				ArmoryUI.armory.PopUpName(removeBuffAfter);
				Player.player.GetSFX().Heal();
			}else if (removeBuffAfter == ItemEnums.ItemName.Tarkash.ToString()) {//Quivers
				// The arrow count comes from the same field of buff1. The popup shows only when
				// ArrowPickUp reports success, but the ForgeHeal check below runs either way.
				int ammoQty = int.Parse(FetchShopData(item, "buff1").Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries)[1]);
				if(Player.player.GetPlayerAmmo().ArrowPickUp(ammoQty, true)){
					ArmoryUI.armory.PopUpName(removeBuffAfter);
				}

				if (Player.player.GetAttribute().ForgeHeal > 0 && !Player.player.IsHpFull()) {
					Player.player.BloodHeal(Player.player.GetAttribute().ForgeHeal, false, true, 0.55f, RuneManager.RuneType.Heal);
					Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ForgeHeal);
				}
			}else if (removeBuffAfter == BlackSmith.RandArmor.ToString()) {
				BlackSmithPurchase(removeBuffAfter);
				List<string> bArmors = new List<string>(FloorManager.fManager.GetBlackArmors());
				string putOnFloor = bArmors[OgreUltis.SystemRandValue(bArmors.Count)];
				ItemDropManager.idManager.RegisterItemDrop(putOnFloor);
				ThrowItem(putOnFloor, Player.player.GetShopDrop().position);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemPurchased);
				EventList.eventList.AddPurchaseEvent(FetchItemData(putOnFloor, "name"));
			}else if (removeBuffAfter == BlackSmith.RandWeapon.ToString()) {
				BlackSmithPurchase(removeBuffAfter);
				List<string> bArmors = new List<string>(FloorManager.fManager.GetBlackMelee());
				string putOnFloor = bArmors[OgreUltis.SystemRandValue(bArmors.Count)];
				ItemDropManager.idManager.RegisterItemDrop(putOnFloor);
				ThrowItem(putOnFloor, Player.player.GetShopDrop().position);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemPurchased);
				EventList.eventList.AddPurchaseEvent(FetchItemData(putOnFloor, "name"));
			}else if (removeBuffAfter == BlackSmith.RandBow.ToString()) {
				BlackSmithPurchase(removeBuffAfter);
				List<string> bArmors = new List<string>(FloorManager.fManager.GetBlackRange());
				string putOnFloor = bArmors[OgreUltis.SystemRandValue(bArmors.Count)];
				ItemDropManager.idManager.RegisterItemDrop(putOnFloor);
				ThrowItem(putOnFloor, Player.player.GetShopDrop().position);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemPurchased);
				EventList.eventList.AddPurchaseEvent(FetchItemData(putOnFloor, "name"));
			}else if (removeBuffAfter == BlackSmith.RandMagic.ToString()) {
				BlackSmithPurchase(removeBuffAfter);
				List<string> bArmors = new List<string>(FloorManager.fManager.GetBlackMagic());
				string putOnFloor = bArmors[OgreUltis.SystemRandValue(bArmors.Count)];
				ItemDropManager.idManager.RegisterItemDrop(putOnFloor);
				ThrowItem(putOnFloor, Player.player.GetShopDrop().position);
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ItemPurchased);
				EventList.eventList.AddPurchaseEvent(FetchItemData(putOnFloor, "name"));
			}else {//Taaviz
				// Taaviz and other items are added by their shop code, not by the requested item
				// name. Attributes are rebuilt only after a successful add.
				if (AddToInventory(removeBuffAfter)){
					EventList.eventList.AddPurchaseEvent(ConsumableBuff.buff.FetchBuffData(item, "name"));
					Player.player.SetBaseAttributes();
					ArmoryUI.armory.PopUpName(removeBuffAfter);
				}
			}
		}
	}

	/// <summary>
	/// True only for the Tarkash code.
	/// </summary>
	public bool UnlimitedArrows(string itemName) {
		if (itemName == ItemEnums.ItemName.Tarkash.ToString()) {
			return true;    			
		}
		
		return false;
	}

	public bool IsArmorEquipped() {
		if (currentArmor != ArmoryEnums.ArmorType.None && currentHandArmor != ArmoryEnums.HandArmorType.None &&
		    currentLegArmor != ArmoryEnums.LegArmorType.None || currentArmor != ArmoryEnums.ArmorType.None) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Each loader reads the XML node for its slot code and copies its text. Unlike
	/// FetchWeaponData, these loaders have no catch, so the node and its attributes must exist.
	/// </summary>
	public void LoadWeaponData() {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchWeaponData(currentWeapon.ToString());
		currentWeaponData.name = curNode.Attributes["name"].Value.ToString();
		currentWeaponData.description = curNode.Attributes["desp"].Value.ToString();
		currentWeaponData.weaponClass = curNode.Attributes["weaponClass"].Value.ToString();
	}

	public void LoadRangedWeaponData() {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchWeaponData(currentRangedWeapon.ToString());
		currentRangedWeaponData.name = curNode.Attributes["name"].Value.ToString();
		currentRangedWeaponData.description = curNode.Attributes["desp"].Value.ToString();
		currentRangedWeaponData.weaponClass = curNode.Attributes["weaponClass"].Value.ToString();
	}
	
	public void LoadShoulderArmorData() {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchArmorData(currentArmor.ToString());
		currentArmorData.name = curNode.Attributes["name"].Value.ToString();
		currentArmorData.description = curNode.Attributes["desp"].Value.ToString();
	}

	public void LoadHandArmorData() {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchArmorData(currentHandArmor.ToString());
		currentHandArmorData.name = curNode.Attributes["name"].Value.ToString();
		currentHandArmorData.description = curNode.Attributes["desp"].Value.ToString();
	}

	public void LoadLegArmorData() {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchArmorData(currentLegArmor.ToString());
		currentLegArmorData.name = curNode.Attributes["name"].Value.ToString();
		currentLegArmorData.description = curNode.Attributes["desp"].Value.ToString();
	}

	/// <summary>
	/// Applies one rune effect by writing to the Player's attributes, with every value multiplied
	/// by removeStats. A multiplier of 1 applies the listed amounts and -1 writes them negated.
	/// RuneType None returns at once, and rune types without a case do nothing.
	/// </summary>
	public void UnlockItemSpecial(RuneManager.RuneType runeName, List<float> value, int removeStats = 1, bool isSwap = false) {
		if (runeName == RuneManager.RuneType.None) { return; }
		
		switch (runeName) {
		case RuneManager.RuneType.Melee:
			// With two values, the first is the damage range and the second the damage; with one
			// value, both get it. Example: [3, 7] writes 3 and 7, and [5] writes 5 and 5. The
			// Bonus cases below always read value[1], so they need two values.
			if (value.Count == 2) {
				Player.player.GetAttribute().MeleeDmgRange = (value[0] * removeStats);
				Player.player.GetAttribute().MeleeDamage = (value[1] * removeStats);
			}else {
				Player.player.GetAttribute().MeleeDmgRange = (value[0] * removeStats);
				Player.player.GetAttribute().MeleeDamage = (value[0] * removeStats);
			}
			break;
		case RuneManager.RuneType.Range:
			if (value.Count == 2) {
				Player.player.GetAttribute().RangeDmgRange = (value[0] * removeStats);
				Player.player.GetAttribute().RangeDamage = (value[1] * removeStats);
			}else {
				Player.player.GetAttribute().RangeDmgRange = (value[0] * removeStats);
				Player.player.GetAttribute().RangeDamage = (value[0] * removeStats);
			}

			break;
		case RuneManager.RuneType.MeleeBonus:
			Player.player.GetAttribute().MeleeDmgRange = (value[0] * removeStats);
			Player.player.GetAttribute().MeleeDamage = (value[1] * removeStats);
			break;
		case RuneManager.RuneType.RangeBonus:
			Player.player.GetAttribute().RangeDmgRange = (value[0] * removeStats);
			Player.player.GetAttribute().RangeDamage = (value[1] * removeStats);

			break;
		case RuneManager.RuneType.Mage:
			if (value.Count == 2) {
				Player.player.GetAttribute().MageDmgRange = (value[0] * removeStats);
				Player.player.GetAttribute().MageDamage = (value[1] * removeStats);
			}else {
				Player.player.GetAttribute().MageDmgRange = (value[0] * removeStats);
				Player.player.GetAttribute().MageDamage = (value[0] * removeStats);
			}
			break;
		case RuneManager.RuneType.MeleeAttackSpeed:
			// Attack speed is written only when removeStats is positive; with 0 or a negative
			// multiplier it is left alone.
			if (removeStats > 0) {
				Player.player.GetAttribute().MeleeAttackSpeed = (value[0] * removeStats);
			}
			break;
		case RuneManager.RuneType.RangeAttackSpeed:
			if (removeStats > 0) {
				Player.player.GetAttribute().RangeAttackSpeed = (value[0] * removeStats);
			}
			break;
		case RuneManager.RuneType.AttackSpeedBonus:
			Player.player.GetAttribute().AttackSpeedBonus = (value[0] * removeStats);
			break;
		case RuneManager.RuneType.MeleeAttackSpeedBonus:
			Player.player.GetAttribute().MeleeAttackSpeedBonus = (value[0] * removeStats);
			break;
		case RuneManager.RuneType.RangeAttackSpeedBonus:
			Player.player.GetAttribute().RangeAttackSpeedBonus = (value[0] * removeStats);
			break;
		case RuneManager.RuneType.Health:
			Player.player.GetAttribute().Health = (value[0] * removeStats);
			break;
		case RuneManager.RuneType.Agility:
			Player.player.GetAttribute().Agility = (value[0] * removeStats);
			break;
		case RuneManager.RuneType.Stamina:
			// The cast to int happens before the multiplication, so 2.7 becomes 2.
			Player.player.GetAttribute().Stamina = ((int)value[0] * removeStats);
			break;
		case RuneManager.RuneType.StaminaBonus:
			Player.player.GetAttribute().Stamina = ((int)value[0] * removeStats);
			break;
		case RuneManager.RuneType.ReduceStaminaRequirement:
			Player.player.GetAttribute().StaminaReduction = ((int)value[0] * removeStats);
			break;
		// Cold, Fire, Poison and HealAfterKill read three values. Fire and Poison pass a
		// zero-damage Stat that carries only the duration.
		case RuneManager.RuneType.Cold:
			Player.player.GetAttribute().InitFreeze((int)value[0] * removeStats, (int)value[1] * removeStats);
			Player.player.GetAttribute().FreezeDuration = ((int)value[2] * removeStats);
			break;
		case RuneManager.RuneType.Fire:
			Player.player.GetAttribute().InitFire((int)value[0] * removeStats, (int)value[1] * removeStats);
			Stat burn = new Stat();
			burn.damage = 0;
			burn.duration = value[2] * removeStats;
			Player.player.GetAttribute().SetBurn(burn, 1);
			break;
		case RuneManager.RuneType.Poison:
			Player.player.GetAttribute().InitPoison((int)value[0] * removeStats, (int)value[1] * removeStats);
			Stat poison = new Stat();
			poison.damage = 0;
			poison.duration = value[2] * removeStats;
			Player.player.GetAttribute().SetPoison(poison, 1);
			break;
		case RuneManager.RuneType.Stun:
			Player.player.GetAttribute().InitStun((int)value[0] * removeStats, (int)value[1] * removeStats);
			break;
		case RuneManager.RuneType.Luck:
				Player.player.GetAttribute().Luck = value[0] * removeStats;	
			break;
		case RuneManager.RuneType.PenetratingShot:
				Player.player.GetAttribute().PenetratingShot = value[0] * removeStats;	
			break;
		case RuneManager.RuneType.DecreasesEnemyHpPassive:
				// Stored as a fraction, so 25 becomes 0.25.
				Player.player.GetAttribute().DecreasesEnemyHpPassive = value[0]/100.0f * removeStats;	
			break;
		case RuneManager.RuneType.Discount:
				Player.player.GetAttribute().Chindi = (int)value[0] * removeStats;	
			break;
		case RuneManager.RuneType.TaveezXPBoost:
				Player.player.GetAttribute().TaveezXPBoost = (int)value[0] * removeStats;	
			break;
		case RuneManager.RuneType.DecreaseDamageOnHit:
				Player.player.GetAttribute().DecreaseDamageOnHit = ((int)value[0]) * removeStats;
				Player.player.GetAttribute().DecreaseDamageDuration = ((int)value[1]) * removeStats;
			break;
		case RuneManager.RuneType.HealAfterKill:
				Player.player.GetAttribute().HealAfterKillHP = value[0] * removeStats;
				Player.player.GetAttribute().InitHealAfterKill((int)value[1] * removeStats, (int)value[2] * removeStats);
			break;
		case RuneManager.RuneType.Execute:
			Player.player.GetAttribute().InitExecute((int)value[0] * removeStats, (int)value[1] * removeStats);
			break;
		case RuneManager.RuneType.Evasion:
			Player.player.GetAttribute().InitEvasion((int)value[0] * removeStats, (int)value[1] * removeStats);
			break;

		case RuneManager.RuneType.Critical:
			Player.player.GetAttribute().InitCrit((int)value[0] * removeStats, (int)value[1] * removeStats);
			break;
		}
	}

	/// <summary>
	/// The combat getters below sum one property over the active weapon buff (chosen by hero type)
	/// and the three armor buffs. The inactive weapon buff and the Taaviz buffs do not count.
	/// Example: weapon 2 quivers, shoulder 1 and the others 0 gives 3.
	/// </summary>
	public int GetQuivers() {
		int quivers = 0;
		quivers += GetWeaponBuff().Quivers;
		quivers += shoulderArmorBuff.Quivers;
		quivers += legArmorBuff.Quivers;
		quivers += handArmorBuff.Quivers;
		return quivers;
	}

	public float GetMeleeUnitBonusDamage() {
		float mUnitBonus = 0;
		mUnitBonus += GetWeaponBuff().MeleeUnitBonusDamage;
		mUnitBonus += shoulderArmorBuff.MeleeUnitBonusDamage;
		mUnitBonus += legArmorBuff.MeleeUnitBonusDamage;
		mUnitBonus += handArmorBuff.MeleeUnitBonusDamage;
		return mUnitBonus;
	}

	/// <summary>
	/// Return damage and trap escape come from armor only; the weapon buff is left out.
	/// </summary>
	public float GetReturnDamage() {
		float returnBonus = 0;
		returnBonus += shoulderArmorBuff.ReturnDamage;
		returnBonus += legArmorBuff.ReturnDamage;
		returnBonus += handArmorBuff.ReturnDamage;
		return returnBonus;
	}
	
	public float GetTrapEscape() {
		float trapChance = 0;
		trapChance += shoulderArmorBuff.TrapEscape;
		trapChance += legArmorBuff.TrapEscape;
		trapChance += handArmorBuff.TrapEscape;

		return trapChance;
	}

	/// <summary>
	/// Bonus gold counts only when at least one of the four buffs reports the chance. When any
	/// does, all four amounts are added, including those from buffs whose own chance check failed.
	/// </summary>
	public int GetChanceBonusGold() {
		int bonusGold = 0;
		if (GetWeaponBuff().BonusGoldChance() || shoulderArmorBuff.BonusGoldChance() || legArmorBuff.BonusGoldChance() || handArmorBuff.BonusGoldChance()) {
			bonusGold += GetWeaponBuff().ChanceBonusGold;
			bonusGold += shoulderArmorBuff.ChanceBonusGold;
			bonusGold += legArmorBuff.ChanceBonusGold;
			bonusGold += handArmorBuff.ChanceBonusGold;
		}
		return bonusGold;
	}

	public int GetKillBonusGold() {
		int bonusGold = 0;
		bonusGold += GetWeaponBuff().BonusGold;
		bonusGold += shoulderArmorBuff.BonusGold;
		bonusGold += legArmorBuff.BonusGold;
		bonusGold += handArmorBuff.BonusGold;
		return bonusGold;
	}

	public bool MeteorChance() {
		
		// True when any of the four active buffs reports a meteor proc; the roll itself is left to
		// ItemBuff.
		if (GetWeaponBuff().MeteorChance() || shoulderArmorBuff.MeteorChance() || legArmorBuff.MeteorChance() || handArmorBuff.MeteorChance()) {
			return true;
		}
		
		return false;
	}

	public bool MiniStun() {
		return false;
	}

	public int MeteorDamage() {
		int damage = 0;
		damage += GetWeaponBuff().MeteorStrikeDmg;
		damage += shoulderArmorBuff.MeteorStrikeDmg;
		damage += legArmorBuff.MeteorStrikeDmg;
		damage += handArmorBuff.MeteorStrikeDmg;
		return damage;
	}

	public float GetTrueStrike() {
		float ts = 0;
		ts += GetWeaponBuff().TrueStrike;
		ts += shoulderArmorBuff.TrueStrike;
		ts += legArmorBuff.TrueStrike;
		ts += handArmorBuff.TrueStrike;
		return ts;
	}

	/// <summary>
	/// Writes all five slot codes to GameSave. Each single-slot Equip method also saves its own
	/// slot.
	/// </summary>
	public void SaveEquips() {
		GameSave.SaveData(GameSave.DataType.curWeapon, currentWeapon.ToString());
		GameSave.SaveData(GameSave.DataType.curRangedWeapon, currentRangedWeapon.ToString());
		GameSave.SaveData(GameSave.DataType.curArmor, currentArmor.ToString());
		GameSave.SaveData(GameSave.DataType.curHandArmor, currentHandArmor.ToString());
		GameSave.SaveData(GameSave.DataType.curLegArmor, currentLegArmor.ToString());
	}
	
	/// <summary>
	/// Restores the AsuraStats default weapons and empty armor, reloads their text and then
	/// replaces the buff objects. The weapon fields are set directly, so the swap's hero type is
	/// not updated here.
	/// </summary>
	public void ResetEquipment() {
		currentWeapon = AsuraStats.stats.GetMeleeWeapon();
		currentRangedWeapon = AsuraStats.stats.GetRangeWeapon();
		currentArmor = ArmoryEnums.ArmorType.None;
		currentLegArmor = ArmoryEnums.LegArmorType.None;
		currentHandArmor = ArmoryEnums.HandArmorType.None;
		ReloadItems();
		ResetBuffs();
	}

	/// <summary>
	/// A Range hero reads the ranged slot's weaponClass, and any other hero reads the melee slot's.
	/// FetchWeaponData returns empty when the lookup fails.
	/// </summary>
	public string GetCurrentWeaponClass() {
		string weaponClass = string.Empty;
		if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Range) {
			weaponClass = FetchWeaponData(currentRangedWeapon.ToString(), FetchType.weaponClass);
		}else {
			weaponClass = FetchWeaponData(currentWeapon.ToString(), FetchType.weaponClass);
		}

		return weaponClass;
	}

	public ArmoryEnums.WeaponType GetCurrentWeapon() {
		return currentWeapon;
	}

	public ArmoryEnums.WeaponType GetCurrentRangedWeapon() {
		return currentRangedWeapon;
	}

	public ArmoryEnums.ArmorType GetCurrentArmor() {
		return currentArmor;
	}

	public ArmoryEnums.HandArmorType GetCurrentHandArmor() {
		return currentHandArmor;
	}

	public ArmoryEnums.LegArmorType GetCurrentLegArmor() {
		return currentLegArmor;
	}

	/// <summary>
	/// The spell bonus adds the three armor buffs, the player's own attribute, the starting stat
	/// and every Taaviz buff; weapon buffs are not included.
	/// </summary>
	public float SpellBonus() {
		float spellBonus = handArmorBuff.SpellBonus + legArmorBuff.SpellBonus +
			shoulderArmorBuff.SpellBonus + Player.player.GetAttribute().SpellBonus + AsuraStats.stats.GetStartingStat().spellBonus;
		foreach (ItemBuff ib in taavizBuffs) {
			spellBonus += ib.SpellBonus;
		}
		return spellBonus;
	}

	/// <summary>
	/// Each saved slot replaces its field only when the saved string is not empty. Enum.Parse
	/// throws if a saved name is not in the enum. All slots are then equipped with melee last, so
	/// the melee weapon's type sets the final hero type on the swap. ReloadItems then reloads all
	/// five text caches, including a ranged slot of None, which EquipRangedWeapon skips.
	/// </summary>
	public void LoadEquipment() {
		string curSaveData = GameSave.LoadStrData(GameSave.DataType.curArmor);
		if (curSaveData != string.Empty) {
			currentArmor = (ArmoryEnums.ArmorType)System.Enum.Parse(typeof(ArmoryEnums.ArmorType), curSaveData);

		}

		curSaveData = GameSave.LoadStrData(GameSave.DataType.curLegArmor);
		if (curSaveData != string.Empty) {
			currentLegArmor = (ArmoryEnums.LegArmorType)System.Enum.Parse(typeof(ArmoryEnums.LegArmorType), curSaveData);
		}

		curSaveData = GameSave.LoadStrData(GameSave.DataType.curHandArmor);
		if (curSaveData != string.Empty) {
			currentHandArmor = (ArmoryEnums.HandArmorType)System.Enum.Parse(typeof(ArmoryEnums.HandArmorType), curSaveData);
		}

		curSaveData = GameSave.LoadStrData(GameSave.DataType.curWeapon);
		if (curSaveData != string.Empty) {
			currentWeapon = (ArmoryEnums.WeaponType)System.Enum.Parse(typeof(ArmoryEnums.WeaponType), curSaveData);
		}

		curSaveData = GameSave.LoadStrData(GameSave.DataType.curRangedWeapon);
		if (curSaveData != string.Empty) {
			currentRangedWeapon = (ArmoryEnums.WeaponType)System.Enum.Parse(typeof(ArmoryEnums.WeaponType), curSaveData);
		}

		EquipShoulderArmor(currentArmor);
		EquipHandArmor(currentHandArmor);
		EquipLegArmor(currentLegArmor);
		EquipRangedWeapon(currentRangedWeapon);
		EquipWeapon(currentWeapon);
		
		ReloadItems();
	}

	/// <summary>
	/// Only W_Shurveer produces a label here.
	/// </summary>
	void StatusMessage(string _itemName) {
		if (_itemName.Equals(ItemName.W_Shurveer.ToString())) {
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HealthUp);
		}
	}

	/// <summary>
	/// Compares one buff between two item codes and shows a label when it changed: damage wording
	/// for Melee, Range and Mage, health wording for Health. Equal values or other buffs show
	/// nothing. Example: previous Health 10 and new Health 15 shows the increase label.
	/// </summary>
	void TrackStatChange(string _prev, string _current, BuffNames.BuffName _buff) {
		float prevMelee = FetchRelatedBuff(_prev, _buff.ToString());
		float curMelee = FetchRelatedBuff(_current, _buff.ToString());

		if (curMelee > prevMelee) {
			if (_buff == BuffNames.BuffName.Melee || _buff == BuffNames.BuffName.Range || _buff == BuffNames.BuffName.Mage) {
				Player.player.GetPlayerGUI().SetStatLabel("Damage Increased!", 0.1f);
			} if (_buff == BuffNames.BuffName.Health) {
				Player.player.GetPlayerGUI().SetStatLabel("Health Increased!", 0.1f);
			}
		}else if (curMelee < prevMelee) {
			if (_buff == BuffNames.BuffName.Melee || _buff == BuffNames.BuffName.Range || _buff == BuffNames.BuffName.Mage) {
				Player.player.GetPlayerGUI().SetStatLabel("Damage Decreased!", 0.1f);
			} if (_buff == BuffNames.BuffName.Health) {
				Player.player.GetPlayerGUI().SetStatLabel("Health Decreased!", 0.1f);
			}
		}
	}

	/// <summary>
	/// Equips a wearable code and returns true. None, Empty and codes that cannot be worn return
	/// false with nothing changed. The old item is thrown at pos before the new one is stored,
	/// because the Equip call overwrites the slot field that ThrowItem reads. Attributes are
	/// rebuilt at the end in both branches.
	/// </summary>
	public bool EquipItem(string itemName, Vector3 pos) {
		if (itemName == ItemName.None.ToString() || itemName == ItemName.Empty.ToString() || !IsItem(itemName)) { return false; }

		//Lore
		GameSave.SetProgression(itemName, GameSave.DataType.Stats_New);
		
		if (IsWeapon(itemName)) {
			GameSave.SetProgression(itemName, GameSave.DataType.WeaponProgress);
			// The weapon's XML "type" attribute decides the slot. Only a value equal to the Melee
			// hero type name counts as melee; anything else, including an empty result, goes to
			// the ranged slot.
			string type = FetchWeaponData(itemName, FetchType.type);
			if (type == PlayerEnums.HeroType.Melee.ToString()) { // Melee Weapon
				TrackStatChange(currentWeapon.ToString(), itemName, BuffNames.BuffName.Melee);
				ThrowItem(currentWeapon.ToString(), pos);
				EquipWeapon((ArmoryEnums.WeaponType)System.Enum.Parse(typeof(ArmoryEnums.WeaponType), itemName));
			}else { // Ranged Weapon
				TrackStatChange(currentRangedWeapon.ToString(), itemName, BuffNames.BuffName.Range);
				TrackStatChange(currentRangedWeapon.ToString(), itemName, BuffNames.BuffName.Mage);
				ThrowItem(currentRangedWeapon.ToString(), pos);
				EquipRangedWeapon((ArmoryEnums.WeaponType)System.Enum.Parse(typeof(ArmoryEnums.WeaponType), itemName));
			}

			StatusMessage(itemName);
		}else {// Armor
			GameSave.SetProgression(itemName, GameSave.DataType.ArmorProgress);
			// Hand is tested before leg, and shoulder takes any other armor code.
			if (IsHandArmor(itemName)) {
				TrackStatChange(currentHandArmor.ToString(), itemName, BuffNames.BuffName.Health);
				ThrowItem(currentHandArmor.ToString(), pos);
				EquipHandArmor((ArmoryEnums.HandArmorType)System.Enum.Parse(typeof(ArmoryEnums.HandArmorType), itemName));
			}else if (IsLegArmor(itemName)) {
				TrackStatChange(currentLegArmor.ToString(), itemName, BuffNames.BuffName.Health);
				ThrowItem(currentLegArmor.ToString(), pos);
				EquipLegArmor((ArmoryEnums.LegArmorType)System.Enum.Parse(typeof(ArmoryEnums.LegArmorType), itemName));
			}else {
				TrackStatChange(currentArmor.ToString(), itemName, BuffNames.BuffName.Health);
				ThrowItem(currentArmor.ToString(), pos);
				EquipShoulderArmor((ArmoryEnums.ArmorType)System.Enum.Parse(typeof(ArmoryEnums.ArmorType), itemName));
			}

			// Each per-armor bonus attribute fires its effects on every armor equip. The values
			// are read before SetBaseAttributes runs below.
			if (Player.player.GetAttribute().BonusDmgPerArmor > 0) {
				Player.player.GetPlayerGUI().DynamicLabel(Statuses.Status.BonusDmgPerArmor, Player.player.GetAttribute().BonusDmgPerArmor.ToString());
				EventList.eventList.AddRuneEvent(RuneManager.RuneType.BonusDmgPerArmor, Player.player.GetAttribute().BonusDmgPerArmor.ToString());
				Player.player.GetSFX().BuffActivate();
				
				Player.player.GetSpell().BonusDmgPerArmor();
				Player.player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.BonusDmgPerArmor);
			}
			if (Player.player.GetAttribute().BonusHPPerArmour > 0) {
				GameCam.cam.LowShakeCam();
				StartCoroutine(Player.player.BarAnimate(Color.yellow));
				Player.player.GetSpell().CorruptedSmithing();
				Player.player.GetSpell().AsuraYellowLightning();
				Player.player.GetSFX().BuffActivate();
				Player.player.GetPlayerGUI().SetLabel(Statuses.Status.BonusHPPerArmour);
				EventList.eventList.AddRuneEvent(RuneManager.RuneType.BonusHPPerArmour, string.Empty);
				Player.player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.BonusHPPerArmour);
			}
		}

		Player.player.SetBaseAttributes();
		return true;
	}

	/// <summary>
	/// Drops the worn item of the given item's category at the player's position and restores the
	/// default weapon or an empty armor slot. Empty is ignored. Unlike EquipItem, this does not
	/// call SetBaseAttributes.
	/// </summary>
	public void UnEquipItem(string itemName) {
		if (itemName == ItemEnums.ItemName.Empty.ToString()) { return; }

		Vector3 pos = Player.player.transform.position;
		
		if (IsWeapon(itemName)) {
			string type = FetchWeaponData(itemName, FetchType.type);

			if (type == PlayerEnums.HeroType.Melee.ToString()) { // Melee Weapon
				TrackStatChange(currentWeapon.ToString(), itemName, BuffNames.BuffName.Melee);
				ThrowItem(currentWeapon.ToString(), pos);
				EquipWeapon(AsuraStats.stats.GetMeleeWeapon());
			}else { // Ranged Weapon
				TrackStatChange(currentRangedWeapon.ToString(), itemName, BuffNames.BuffName.Range);
				TrackStatChange(currentRangedWeapon.ToString(), itemName, BuffNames.BuffName.Mage);
				ThrowItem(currentRangedWeapon.ToString(), pos);
				EquipRangedWeapon(AsuraStats.stats.GetRangeWeapon());
			}
		}else {
			if (IsHandArmor(itemName)) {
				TrackStatChange(currentHandArmor.ToString(), itemName, BuffNames.BuffName.Health);
				ThrowItem(currentHandArmor.ToString(), pos);
				EquipHandArmor(ArmoryEnums.HandArmorType.None);
			}else if (IsLegArmor(itemName)) {
				TrackStatChange(currentLegArmor.ToString(), itemName, BuffNames.BuffName.Health);
				ThrowItem(currentLegArmor.ToString(), pos);
				EquipLegArmor(ArmoryEnums.LegArmorType.None);
			}else {
				TrackStatChange(currentArmor.ToString(), itemName, BuffNames.BuffName.Health);
				ThrowItem(currentArmor.ToString(), pos);
				EquipShoulderArmor(ArmoryEnums.ArmorType.None);
			}

			// When a per-armor bonus attribute reads 0, its buff is removed and the debuff sound
			// plays. The two checks are separate, so the sound can play twice.
			if (Player.player.GetAttribute().BonusDmgPerArmor == 0) {
				Player.player.GetSFX().AsuraDebuff();
				Player.player.GetSkills().RemoveBuff(RuneManager.RuneType.BonusDmgPerArmor);
			}
			if (Player.player.GetAttribute().BonusHPPerArmour == 0) {
				Player.player.GetSFX().AsuraDebuff();
				Player.player.GetSkills().RemoveBuff(RuneManager.RuneType.BonusHPPerArmour);
			}
		}
	}

	/// <summary>
	/// Parses the code as an ItemName, throwing for an unknown name. One unit is dropped through
	/// ItemDropManager unless the code is a default item, Empty or None, so starter weapons and
	/// empty slots never land on the floor.
	/// </summary>
	public void ThrowItem(string i, Vector3 pos) {
		Invent temp = new Invent();
		temp.item = (ItemName)System.Enum.Parse(typeof(ItemName), i);
		temp.itemCount = 1;
		if(!(IsDefaultItem(temp.item) || temp.item == ItemName.Empty || temp.item == ItemName.None) ){
			ItemDropManager.idManager.DropScavenge(temp, pos, ItemEnums.DropType.Throw);
		}
	}

	/// <summary>
	/// Sets the melee slot, loads its text and sets the NonDefaultWeaponPicked save flag when the
	/// weapon differs from the AsuraStats default. The weapon's "type" attribute is parsed as a
	/// HeroType and passed to the swap, so it must name a HeroType member; an empty lookup fails in
	/// Enum.Parse.
	/// </summary>
	public void EquipWeapon(ArmoryEnums.WeaponType type, bool isSwap = false) {
		currentWeapon = type; // Set equipped
		LoadWeaponData(); // Fetch Description

		if (type != AsuraStats.stats.GetMeleeWeapon()) {
			GameSave.SaveData(GameSave.DataType.NonDefaultWeaponPicked, "1");
		}

		string heroName = FetchWeaponData(currentWeapon.ToString(), FetchType.type);
		PlayerEnums.HeroType hero = (PlayerEnums.HeroType)System.Enum.Parse(typeof(PlayerEnums.HeroType), heroName);
		Player.player.GetSwap().SetType(hero);
		
		GameSave.SaveData(GameSave.DataType.curWeapon, currentWeapon.ToString());
	}

	/// <summary>
	/// None is ignored unless force is set. Otherwise this takes the same steps as EquipWeapon for
	/// the ranged slot, including setting the swap's hero type from this weapon.
	/// </summary>
	public void EquipRangedWeapon(ArmoryEnums.WeaponType type, bool isSwap = false, bool force = false) {
		if (type == ArmoryEnums.WeaponType.None && !force) { return; }

		currentRangedWeapon = type; // Set equipped
		LoadRangedWeaponData(); // Fetch Description

		if (type != AsuraStats.stats.GetRangeWeapon()) {
			GameSave.SaveData(GameSave.DataType.NonDefaultWeaponPicked, "1");
		}

		string heroName = FetchWeaponData(currentRangedWeapon.ToString(), FetchType.type);
		PlayerEnums.HeroType hero = (PlayerEnums.HeroType)System.Enum.Parse(typeof(PlayerEnums.HeroType), heroName);
		Player.player.GetSwap().SetType(hero);
		
		GameSave.SaveData(GameSave.DataType.curRangedWeapon, currentRangedWeapon.ToString());
	}

	/// <summary>
	/// The slot's buff is cleared before the new type is stored, so no values from the old piece
	/// remain until buffs are set again.
	/// </summary>
	public void EquipHandArmor(ArmoryEnums.HandArmorType type) {
		handArmorBuff.ResetAll();
		currentHandArmor = type; // Set equipped
		LoadHandArmorData(); // Fetch Description
		
		GameSave.SaveData(GameSave.DataType.curHandArmor, currentHandArmor.ToString());
	}

	public void EquipShoulderArmor(ArmoryEnums.ArmorType type) {
		shoulderArmorBuff.ResetAll();
		currentArmor = type; // Set equipped
		LoadShoulderArmorData(); // Fetch Description

		GameSave.SaveData(GameSave.DataType.curArmor, currentArmor.ToString());
	}

	/// <summary>
	/// Besides its own slot, this writes all five slots through SaveEquips.
	/// </summary>
	public void EquipLegArmor(ArmoryEnums.LegArmorType type) {
		legArmorBuff.ResetAll();
		currentLegArmor = type; // Set equipped
		LoadLegArmorData(); // Fetch Description

		SaveEquips();
		GameSave.SaveData(GameSave.DataType.curLegArmor, currentLegArmor.ToString());
	}

	/// <summary>
	/// Weapon lookups catch any exception, from a missing node or attribute, and return an empty
	/// string instead.
	/// </summary>
	public string FetchWeaponData(string type, FetchType data) {
		try{
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchWeaponData(type);

		return curNode.Attributes[data.ToString()].Value.ToString();

		}catch{}
		
		return string.Empty;
		
	}
	
	public string FetchWeaponData(string type, string data) {
		try{
			XmlNode curNode = null;
			curNode = XMLManager.xmlManager.FetchWeaponData(type);
			
			return curNode.Attributes[data].Value.ToString();
		}catch{}
		
		return string.Empty;
	}

	/// <summary>
	/// Armor and shop lookups have no catch, so a missing node or attribute raises an exception to
	/// the caller.
	/// </summary>
	public string FetchArmorData(string type, FetchType data) {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchArmorData(type);

		return curNode.Attributes[data.ToString()].Value.ToString();
	}

	public string FetchShopData(string type, FetchType data) {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchShopData(type);
		
		return curNode.Attributes[data.ToString()].Value.ToString();
	}

	public string FetchArmorData(string type, string data) {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchArmorData(type);
		
		return curNode.Attributes[data].Value.ToString();
	}

	public string FetchShopData(string type, string data) {
		XmlNode curNode = null;
		curNode = XMLManager.xmlManager.FetchShopData(type);
		
		return curNode.Attributes[data].Value.ToString();
	}
	
	/// <summary>
	/// True when any of the four active buffs reports a lightning proc.
	/// </summary>
	public bool GetLightningChance() {
		if (GetWeaponBuff().LightningChance() || shoulderArmorBuff.LightningChance() || legArmorBuff.LightningChance() || handArmorBuff.LightningChance()) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// The lightning values add the active weapon buff and the three armor buffs.
	/// </summary>
	public int GetLightningDamage() {
		int damage = 0;
		damage += GetWeaponBuff().LightningDamage;
		damage += shoulderArmorBuff.LightningDamage;
		damage += legArmorBuff.LightningDamage;
		damage += handArmorBuff.LightningDamage;
		return damage;
	}
	
	public int GetLightningStormChance() {
		int damage = 0;
		damage += GetWeaponBuff().LightningStormChance;
		damage += shoulderArmorBuff.LightningStormChance;
		damage += legArmorBuff.LightningStormChance;
		damage += handArmorBuff.LightningStormChance;
		return damage;
	}
	
	public int GetLightningStormDamage() {
		int damage = 0;
		damage += GetWeaponBuff().LightningStormDamage;
		damage += shoulderArmorBuff.LightningStormDamage;
		damage += legArmorBuff.LightningStormDamage;
		damage += handArmorBuff.LightningStormDamage;
		return damage;
	}
	
	/// <summary>
	/// Resistances are stored as whole percentages and returned as fractions, so 10 + 5 + 0 + 5
	/// becomes 0.2.
	/// </summary>
	public float GetArrowResistance() {
		float damage = 0;
		damage += GetWeaponBuff().ArrowResistance;
		damage += shoulderArmorBuff.ArrowResistance;
		damage += legArmorBuff.ArrowResistance;
		damage += handArmorBuff.ArrowResistance;
		return damage/100.0f;
	}
	
	public float GetMeleeResistance() {
		float damage = 0;
		damage += GetWeaponBuff().MeleeResistance;
		damage += shoulderArmorBuff.MeleeResistance;
		damage += legArmorBuff.MeleeResistance;
		damage += handArmorBuff.MeleeResistance;
		return damage/100.0f;
	}

	public float GetMageResistance() {
		float damage = 0;
		damage += GetWeaponBuff().MageResistance;
		damage += shoulderArmorBuff.MageResistance;
		damage += legArmorBuff.MageResistance;
		damage += handArmorBuff.MageResistance;
		return damage/100.0f;
	}

	/// <summary>
	/// True for six rune type names, matched as strings; every other name is not basic.
	/// </summary>
	public bool IsBasicStat(string rType) {
		if (rType == RuneManager.RuneType.Melee.ToString() || rType == RuneManager.RuneType.Range.ToString() ||
			rType == RuneManager.RuneType.Mage.ToString() || rType == RuneManager.RuneType.Agility.ToString() ||
		    rType == RuneManager.RuneType.Health.ToString() || rType == RuneManager.RuneType.Armor.ToString()) {
				return true;
		}

		return false;
	}

	/// <summary>
	/// The stamina cost is the weapon buff's requirement minus the player's reduction, with no
	/// lower bound, so a reduction larger than the requirement gives a negative result. Melee reads
	/// the melee buff whichever hero is active.
	/// </summary>
	public float GetMeleeStaminaRequired() {
		float staminaReq = 0;
		staminaReq += meleeWeaponBuff.StaminaRequired - Player.player.GetAttribute().StaminaReduction;
		return staminaReq;
	}

	public float GetRangeStaminaRequired() {
		float staminaReq = 0;
		staminaReq += rangeWeaponBuff.StaminaRequired - Player.player.GetAttribute().StaminaReduction;
		return staminaReq;
	}

	/// <summary>
	/// Shared by every blacksmith purchase. It heals by ForgeHeal when that is positive and health
	/// is not full, counts the forge achievement when the Steam manager exists, and records the
	/// item name under both BlackSmithPurchases and BlackSmithSingleRun.
	/// </summary>
	void BlackSmithPurchase(string _itemName) {
		if (Player.player.GetAttribute().ForgeHeal > 0 && !Player.player.IsHpFull()) {
			Player.player.BloodHeal(Player.player.GetAttribute().ForgeHeal, false, true, 0.55f, RuneManager.RuneType.Heal);
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.ForgeHeal);
		}

		if (SteamManager.Instance != null) {SteamManager.Instance.GetStats().AchivementTracker(AchivementState.ForgeItem, 1);}

		GameSave.SetData(_itemName, GameSave.DataType.BlackSmithPurchases);
		GameSave.SetData(_itemName, GameSave.DataType.BlackSmithSingleRun);
	}

	/// <summary>
	/// Parses the code to an ItemName first, so a name missing from that enum throws.
	/// </summary>
	public bool IsDefaultItem(string _item) {
		return IsDefaultItem((ItemName)System.Enum.Parse(typeof(ItemName), _item));
	}

	/// <summary>
	/// Seven codes count as default. DiscardRandItem keeps these, and ThrowItem never drops them.
	/// </summary>
	public bool IsDefaultItem(ItemName _item) {
		if (_item == ItemName.W_WarriorMace || _item == ItemName.RW_Dhanush) { return true;
		}else if (_item == ItemName.W_RakshasaRangerClaws || _item == ItemName.RW_RangerDhanush) { return true;
		}else if (_item == ItemName.W_PaladinHammer) { return true;
		}else if (_item == ItemName.W_RakshasaMageClaws || _item == ItemName.MW_MageDefault) { return true;}

		return false;
	}
}
