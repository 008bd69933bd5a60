/*
 * Starts a champion variant of the ranged elephant with a cutscene intro, a taunt and a two-second
 * entry delay, then moves to Chase. It also picks a random attack interval and starts the champion
 * cooldown.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class ElephantRangedChamp : ElephantRanged
{
    public override IEnumerator InitDelay(float delay = 0.1F)
    {
        StateChanger(EnemyState.InitDelay);

        yield return new WaitForSeconds(delay);

        // Chase follows only if nothing changed the state during the delay.
        if (GetEnemyState() == EnemyState.InitDelay)
        {
            GameCam.cam.EndBossCam();
            CutSceneCamera.cutScene.DeactivateEntranceCam();
            Collisions(true);
            StateChanger(EnemyState.Chase);
        }
    }

    public override void MarkReady()
    {
        Player.player.ActivateCutSceneRun(this, 5f);
        EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
        CutSceneCamera.cutScene.EnemyIntro(GetNickName());

        gameObject.SetActive(true);
        base.MarkReady();

        enemyAnim.Stop();
        PlayAnimation("SpawnTaunt3");
        StartCoroutine(InitDelay(2f));

        attackInterval = OgreUltis.SystemRandValue(2, 5);
        StartCoroutine(ChampCD());
    }
}
