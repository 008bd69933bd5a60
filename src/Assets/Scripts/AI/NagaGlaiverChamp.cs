/*
 * Sets up the glaiver champion's entrance: MarkReady clears the glaive list, starts a five-second
 * cutscene run and the boss intro, and plays a taunt with collisions off; InitDelay then releases
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NagaGlaiverChamp : NagaGlaiver
{
	public override void MarkReady()
	{
		glaivesList = new List<GameObject>();
		glaiveCounter = 0;
		
		Player.player.ActivateCutSceneRun(this, 5f);
		
		EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
		CutSceneCamera.cutScene.EnemyIntro(GetNickName());
		
		this.gameObject.SetActive(true);
		
		base.MarkReady();
		
		
		Collisions(false);
		PlayAnimation("SpawnTaunt2");
		StartCoroutine(InitDelay(2f));
	}
	
	public override IEnumerator InitDelay(float delay = 0.1f)
	{
		StateChanger(EnemyState.InitDelay);
		
		yield return new WaitForSeconds(delay);
		// If another state change happened during the wait, the release is skipped and cameras and
		// collisions are left as they are.
		if (GetEnemyState() == EnemyState.InitDelay)
		{
			GameCam.cam.EndBossCam();
			CutSceneCamera.cutScene.DeactivateEntranceCam();
			Collisions(true);
			StateChanger(EnemyState.Chase);
		}
	}
}
