// An item's base stats against the item of its slot that is equipped (ArmoryManager.CompareBaseStatValue):
// the differences of damage, health, speed, armour and stamina, and the new item's damage ranges and attack speeds.
public class CompareData
{
	public float melee;
	public float range;
	public float mage;
	public float health;
	public float movSpeed;
	public float armor;
	public float stamina;

	public float meleeDmgRng;
	public float rangeDmgRng;
	public float mageDmgRng;
	public float meleeAS;
	public float rangeAS;
}
