/*
 * Acts as a level exit trigger that plays a portal sound when it appears during play or cutscenes
 * and, on player entry, opens the demo end or the level popup.
 */
using UnityEngine;

public class LevelExit : MonoBehaviour 
{
	bool entered;
	
	void OnEnable()
	{
		entered = false;
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running ||
		   GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
		{
			Player.player.GetSFX().PortalOpen(transform);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Counts only when no creatures remain and nothing is loading; entered blocks repeats
		// until the player leaves the trigger.
		if(!entered && other.CompareTag(Tags.Tag.Player.ToString()) && EnemyManager.eManager.GetCreatureCount() == 0
			&& !LoadManager.manager.IsLoading())
		{
			entered = true;
			if(DesignCommander.dCommander.IsDemo())
			{
				UIManager.manager.DemoFinished(true);
			}
			else
			{
				GameSetUp.setUp.LevelPopUp(true);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag(Tags.Tag.Player.ToString()))
		{
			entered = false;
		}
	}
}
