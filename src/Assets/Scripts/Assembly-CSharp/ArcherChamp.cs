/// <summary>
/// Champion archer that jumps in with a boss-style named intro, keeping collisions off until its
/// entrance delay ends. MarkReady picks a random runCounter between 3 and 4 and a stamina between
/// the stat bounds, then starts a 2.5-second InitDelay. InitDelay ends the entrance cameras,
/// restores collisions and starts the chase only if nothing changed the state in the meantime.
/// </summary>
public class ArcherChamp : Archer {
    public ArcherChamp() {
    }
    public override System.Collections.IEnumerator InitDelay(float delay = 0.1f) {
        eState = Enemy.EnemyState.InitDelay;
        yield return new UnityEngine.WaitForSeconds(delay);
        if (eState == Enemy.EnemyState.InitDelay) {
            GameCam.cam.EndBossCam();
            CutSceneCamera.cutScene.DeactivateEntranceCam();
            Collisions(true);
            eState = Enemy.EnemyState.Chase;
        }
    }
    public override void MarkReady() {
        base.MarkReady();
        runCounter = TelriTor.OgreUltis.SystemRandValueMaxInclusive(3, 4);
        eStamina = TelriTor.OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);
        if (Player.player.GetHeroStats() != null) {
            // champName keeps its previous value when the player has no hero stats.
            champName = Player.player.GetHeroStats().buffType;
        }
        Player.player.ActivateCutSceneRun(this, 5f);
        EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
        CutSceneCamera.cutScene.EnemyIntro(GetNickName());
        Collisions(false);
        PlayAnimation("JumpIn", false);
        base.StartCoroutine(InitDelay(2.5f));
    }
}
