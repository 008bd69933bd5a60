/*
 * Adds a boss entrance on top of the infantry setup: a title from hero stats, a cutscene run, the
 * boss name and intro, then a two-second taunt with collisions off.
 */
using System.Collections;
using UnityEngine;

public class NagaInfantryChamp : NagaInfantry
{
	public override void MarkReady()
	{
		base.MarkReady();
		
		if (Player.player.GetHeroStats() != null)
		{ 
			champName = Player.player.GetHeroStats().buffType; 
		}

		Player.player.ActivateCutSceneRun(this, 5f);
		
		EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
		CutSceneCamera.cutScene.EnemyIntro(GetNickName());
		
		this.gameObject.SetActive(true);
		
		Collisions(false);
		PlayAnimation("SpawnTaunt2");
		StartCoroutine(InitDelay(2f));
		StartCoroutine(JuggyCd());
	}
	
	public override IEnumerator InitDelay(float delay = 0.1f)
	{
		StateChanger(EnemyState.InitDelay);
		
		yield return new WaitForSeconds(delay);
		// Only if it is still in InitDelay after the wait are the boss cameras closed, collisions
		// restored and chasing started.
		if (GetEnemyState() == EnemyState.InitDelay)
		{
			GameCam.cam.EndBossCam();
			CutSceneCamera.cutScene.DeactivateEntranceCam();
			Collisions(true);
			StateChanger(EnemyState.Chase);
		}
	}
}
