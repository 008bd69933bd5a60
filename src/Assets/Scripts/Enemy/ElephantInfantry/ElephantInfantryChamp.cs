/*
 * Champion variant of the elephant infantry with a cutscene intro. It flags the "Mouse Summoner"
 * champion, shows its nickname, and starts fear and summon cooldowns. It then stays in InitDelay
 * for 2.5 seconds before chasing.
 */
using UnityEngine;
using System.Collections;

public class ElephantInfantryChamp : ElephantInfantry
{    
    public override void MarkReady()
    {
        base.MarkReady();
        if (GetChampName() == "Mouse Summoner")
        {
            isMouseGuy = true;
        }
        PlayAnimation("SpawnTaunt3");     
        Player.player.ActivateCutSceneRun(this, 5f);
        EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
        CutSceneCamera.cutScene.EnemyIntro(GetNickName());
        StartCoroutine(InitDelay(2.5f));  
        StartCoroutine(FearCD());
        StartCoroutine(SummonCD());
    }
    public override IEnumerator InitDelay(float delay = .1f)
    {
        StateChanger(EnemyState.InitDelay);
        yield return new WaitForSeconds(delay);
        
        // If another state was set during the wait, the camera, collision and Chase setup are
        // skipped and that state is kept.
        if (GetEnemyState() == EnemyState.InitDelay)
        {
            GameCam.cam.EndBossCam();
            CutSceneCamera.cutScene.DeactivateEntranceCam();
            Collisions(true);
            StateChanger(EnemyState.Chase);    
        }
    }
}
