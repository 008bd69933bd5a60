using UnityEngine;

// What a class of Asura starts a run with on top of the base attributes (AsuraStats holds one for the warrior, the
// ranger, the mage and the paladin; the scene sets the values). PlayerAttributes and the armoury add these to the
// player's own stats.
[System.Serializable]
public class StartingStats
{
	[Header("Damage")]
	public float meleeDamage;
	public float rangeDamage;
	public float magicDamage;
	public float spellBonus;

	[Header("Body")]
	public float health;
	public int stamina;
	public int quivers;

	[Header("Elements")]
	[SerializeField]
	private Stat poison = new Stat();
	[SerializeField]
	private Stat burn = new Stat();

	public Stat GetPoison()
	{
		return poison;
	}

	public Stat GetBurn()
	{
		return burn;
	}
}
