using UnityEngine;

/**
 * This class manages a hero's aura.
 **/
public class HeroAuras : OgreBehaviour 
{
	[Header("Auras")]
	[SerializeField] private GameObject inspire;
	[SerializeField] private GameObject might;
	[SerializeField] private GameObject venomancer;
	[SerializeField] private GameObject pyromancer;
	[SerializeField] private GameObject protector;
	[SerializeField] private GameObject dancer;
	
	[Header("Buff Type")]
	[SerializeField] private EnemyEnums.HeroBuff heroBuff = EnemyEnums.HeroBuff.None;

	[Header("Enemy")]
	[SerializeField] private Enemy e;

	/* Setups a reference to the enemy that is the hero */
	public void SetParent(Enemy _e)
	{
		e = _e;	
	}

	/* Sets the buff type the hero provides */
	public void SetHeroBuff(EnemyEnums.HeroBuff buff)
	{
		heroBuff = buff;

		dancer.SetActive(heroBuff == EnemyEnums.HeroBuff.Dancer);
		might.SetActive(heroBuff == EnemyEnums.HeroBuff.Might);
		venomancer.SetActive(heroBuff == EnemyEnums.HeroBuff.Venomancer);
		pyromancer.SetActive(heroBuff == EnemyEnums.HeroBuff.Pyromancer);
		protector.SetActive(heroBuff == EnemyEnums.HeroBuff.Protector);
		inspire.SetActive(heroBuff == EnemyEnums.HeroBuff.Inspire);
	}

	/* Update */
	void FixedUpdate()
	{
		if(heroBuff != EnemyEnums.HeroBuff.None && Player.player.GetRoom() != null)
		{
			if(Player.player.GetHeroStats() == null && Player.player.GetRoom().FilteredEnemies().Contains(e))
			{
				SetHeroBuff(EnemyEnums.HeroBuff.None);
				return;
			}
		}

	}

	/* Returns the buff type the hero provides */
	public EnemyEnums.HeroBuff GetBuff()
	{
		return heroBuff;
	}
}
