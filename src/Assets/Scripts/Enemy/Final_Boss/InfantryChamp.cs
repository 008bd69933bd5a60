/*
 * Spawns a boss variant of the infantry enemy with a cutscene entrance. MarkReady sets stamina and
 * name, starts the intro with collisions off, then InitDelay waits and hands over to chase.
 */
using UnityEngine;
using System.Collections;
using TelriTor;

public class InfantryChamp : Infantry {
    public override IEnumerator InitDelay(float delay = 0.1f) {
        eState = EnemyState.InitDelay;
		
        yield return new WaitForSeconds(delay);
		
        // Activation happens only if nothing changed eState during the wait.
        if (eState == EnemyState.InitDelay) {
            GameCam.cam.EndBossCam();
            CutSceneCamera.cutScene.DeactivateEntranceCam();
            Collisions(true);
            eState = EnemyState.Chase;
        }
    }
	
    public override void MarkReady() {
        //CAPABILITY & SPAWN
        base.MarkReady();
        eStamina = OgreUltis.SystemRandValue(eStats.stamina, eStats.staminaMax);

        freezeSight = false;
		
        if (Player.player.GetHeroStats() != null) {
            champName = Player.player.GetHeroStats().buffType;
        }
		
        Player.player.ActivateCutSceneRun(this, 5f);
		
        EnemyManager.eManager.UpdateBossName(GetNickName(), enemyTrans, champName);
        CutSceneCamera.cutScene.EnemyIntro(GetNickName());
		
        // Collisions stay off until InitDelay restores them 2.5 seconds later.
        Collisions(false);
        PlayAnimation("JumpIn");
        StartCoroutine(InitDelay(2.5f));

        StartCoroutine(BlinkStrikeCD());
    }
}
