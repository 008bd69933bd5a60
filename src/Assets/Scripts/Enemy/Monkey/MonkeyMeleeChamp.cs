/*
 * Sets up a champion variant of the melee monkey with a jump-in entrance, during which collisions
 * stay off until the JumpIn clip finishes. It also changes its turning so it only faces the player
 * while stationary.
 */
using System.Collections;
using UnityEngine;

public class MonkeyMeleeChamp : MonkeyMelee
{
    #region Init
    /// <summary>
    /// The delay argument is ignored; the wait is the JumpIn clip's length.
    /// </summary>
    public override IEnumerator InitDelay(float delay = 0.1f)
    {
        eState = EnemyState.InitDelay;
        yield return new WaitForSeconds(enemyAnim["JumpIn"].length);

        // Skipped if the state changed during the jump, so a boss killed mid-entrance doesn't
        // return to Chase.
        if (eState == EnemyState.InitDelay)
        {
            GameCam.cam.EndBossCam();
            CutSceneCamera.cutScene.DeactivateEntranceCam();
            Collisions(true);
            eState = EnemyState.Chase;
        }             
    }

    public override void MarkReady()
    {
        base.MarkReady();

        if (Player.player.GetHeroStats() != null)
            champName = Player.player.GetHeroStats().buffType;

        // The name bar and intro cutscene appear only when the counter is exactly 12.
        if (EnemyManager.eManager.GetMandhaBhudhiCounter() == 12)
        {
            Player.player.ActivateCutSceneRun(this, 5f);
            EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
            CutSceneCamera.cutScene.EnemyIntro(GetNickName());
        }
        gameObject.SetActive(true);

        Collisions(false);

        PlayAnimation("JumpIn");
        StartCoroutine(InitDelay(2f));
    }
    #endregion

    #region Functions
    public override void EnemyRotation()
    {
        if (stopRotation || GetEnemyState() == EnemyState.Dead || isDead || enemyAnim.IsPlaying("Thump"))
            return;
        // It only turns toward the player while the nav mesh agent is stopped.
        if (navMesh.speed != 0f)
        {
        }
        else
            SlerpTowards(playerTrans.position, 15f);
    }
    #endregion
}
