using UnityEngine;

/**
 * Enables the gate portal to the next zone when you defeat the boss.
 **/
public class PortalOn : OgreBehaviour 
{
	public GameObject portal;

	/* Enables the gate portal */
	void Update ()
	{
		if(!LevelManager.levelManager.IsFinalBossKilled())
		{
			portal.SetActive(false);
		}
		else
		{
			portal.SetActive(true);
		}
	}
}
