/*
 * Runs two conversation sequences between the player and an enemy: the boss introduction at the
 * start of a fight and the final conversation at the end of the game. Each sequence turns off the
 * normal HUD objects and turns on the dialog HUD objects. It then steps through a list of
 * DialogBox entries, one per key press from Update; a press while text is still typing only
 * completes that text. The intro copies the dialogs registered for the boss's unit name. When it
 * runs out, it restores the HUD, returns the game to Running and applies boss-room rune buffs. The
 * end sequence triggers enemy animations and room events at set dialog counts before handing off
 * to the boss finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Maps a boss enemy type to the dialog boxes shown when that boss is introduced.
/// </summary>
[System.Serializable]
public class BossIntro
{
    public List<DialogBox> dialogs;
    public EnemyEnums.EnemyEnum bossName;
}

public class DialogueManager : OgreBehaviour
{
    public static DialogueManager dManager;
    [SerializeField]
    private List<GameObject> hud;

    [SerializeField]
    private List<GameObject> hudOn;

    /// <summary>
    /// Every enemy that started an intro conversation since the last clear, so that DelayOff can
    /// end all of their conversations.
    /// </summary>
    private List<Enemy> enemy;

    // START GAME
    [Header("Start Game")]
    [SerializeField]
    private List<BossIntro> bossIntros;

    [SerializeField]
    private List<DialogBox> gameStartDialogs;
    /// <summary>
    /// Index of the next start dialog to show; the box on screen is at this index minus one.
    /// </summary>
    private int dialogStartIndex;
    private Enemy targetStart;

    // END GAME
    [SerializeField]
    [Header("End Game")]
    private List<DialogBox> gameFinishDialogs;
    /// <summary>
    /// Index of the next end dialog to show, counting the boxes already shown.
    /// </summary>
    private int dialogIndex;
    private Enemy target;



    void Awake()
    {
        dManager = this;
        enemy = new List<Enemy>();
    }

    public override void MainMenuBehaviour()
    {
        target = null;
        targetStart = null;

        for(int i = 0; i < gameFinishDialogs.Count; ++i)
        {
            gameFinishDialogs[i].DeactivateDialog();
        }

        for (int i = 0; i < gameStartDialogs.Count; ++i)
        {
            gameStartDialogs[i].DeactivateDialog();
        }

        foreach (GameObject go in hud)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in hudOn)
        {
            go.SetActive(false);
        }

        enemy.Clear();
    }

    /// <summary>
    /// Any key press advances whichever sequence has a target set, or both if both targets are set.
    /// </summary>
    public override void Update()
    {
        if(target != null && Input.anyKeyDown)
        {
            NextEndDialog();
        }

        if(targetStart != null && Input.anyKeyDown)
        {
            NextStartDialog(true);
        }
    }

    public bool UseDialogs()
    {
        return true;
    }

    /// <summary>
    /// Closes the intro by restoring the HUD at once; after half a second it ends the boss camera
    /// and returns the state to Running. In a boss room, each rune buff the player holds is cast
    /// and kept for one second before the base attributes are reset. For the HP boost, health is
    /// first set to the boosted value.
    /// </summary>
    IEnumerator DelayOff()
    {
        targetStart = null;

        for (int i = 0; i < gameStartDialogs.Count; ++i)
        {
            gameStartDialogs[i].DeactivateDialog();
        }

        foreach (GameObject go in hud)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in hudOn)
        {
            go.SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);

        GameCam.cam.EndBossCam();

        CutSceneCamera.cutScene.DeactivateEntranceCam();

        Player.player.DisableFocusCam();

        if(Player.player.GetRoom() != null && Player.player.GetRoom().GetRoomType() == RoomEnums.RoomType.Boss)
        {
            if(Player.player.GetAttribute().BonusAgainstBossAndChamp > 0)
            {
                Player.player.GetSFX().BuffActivate();

                // Need to kickback to activate rune effect
                Player.player.GetSpell().CastSpell(RuneManager.RuneType.BonusDmgAgainstBossAndChamp);
                // This just set the stay time so the spell wont dissipate
                Player.player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.BonusDmgAgainstBossAndChamp);

                // Wait a bit to trigger the next buff
                yield return new WaitForSeconds(1.0f);

                // Remove extra rune effect damage
                Player.player.SetBaseAttributes(0.0f, false);
            }

            if (Player.player.GetAttribute().BoostHP > 0.0f)
            {
                Player.player.GetSFX().BuffActivate();

                // Need to kickback to activate rune effect
                Player.player.GetSpell().CastSpell(RuneManager.RuneType.BoostHpDuringBoss);
                // This just set the stay time so the spell wont dissipate
                Player.player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.BoostHpDuringBoss);

                // Wait a bit to trigger the next buff
                yield return new WaitForSeconds(1.0f);

                // Set the players health to the extra rune health

                Player.player.GetAttribute().Health = Player.player.GetAttribute().BoostHP;

                // Remove extra rune stat
                Player.player.SetBaseAttributes(Player.player.GetAttribute().BoostHP, false);
            }

        }

        // End conversations for everyone so they don't get stuck in the getup animation
        foreach (Enemy e in enemy)
        {
            e.FinishConversation();
        }

        enemy.Clear();
    }

    /// <summary>
    /// Matches on the intro target's unit name and returns the first list registered for it, or
    /// null when no boss entry matches.
    /// </summary>
    private List<DialogBox> GetDialogs()
    {
        foreach (BossIntro bI in bossIntros)
        {
            if (bI.bossName == targetStart.GetUnitName())
            {
                return bI.dialogs;
            }
        }

        return null;
    }

    /// <summary>
    /// Shows the dialog HUD, records e once and resets the index, so the first box appears after a
    /// half-second delay.
    /// </summary>
    public void DiaglogStart(Enemy e)
    {
        foreach (GameObject go in hud)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in hudOn)
        {
            go.SetActive(true);
        }

        targetStart = e;
        if (!enemy.Contains(e))
        {
            enemy.Add(e);
        }

        // Copying the list means later Clear calls empty only this copy and leave the bossIntros
        // entries intact.
        gameStartDialogs.Clear();
        gameStartDialogs = new List<DialogBox>(GetDialogs());

        dialogStartIndex = 0;

        for (int i = 0; i < gameStartDialogs.Count; ++i)
        {
            gameStartDialogs[i].DeactivateDialog();
        }

        StartCoroutine(DelayStart());
    }

    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0.5f);

        NextStartDialog(false);
    }

    /// <summary>
    /// Resets the player's GUI, bar and effects and hides any end dialog still showing, then
    /// restarts from index 0 so the first box appears at once.
    /// </summary>
    public void EndConversation(Enemy e)
    {
        Player.player.GetPlayerGUI().ResetGUIs();
        Player.player.GetPlayerBar().ResetBar();
        Player.player.GetPlayerEffects().ResetEffects();

        // Remove all the end game dialogs in this scene
        for (int i = 0; i < gameFinishDialogs.Count; ++i)
        {
            gameFinishDialogs[i].DeactivateDialog();
        }

        foreach (GameObject go in hud)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in hudOn)
        {
            go.SetActive(true);
        }

        dialogIndex = 0;
        target = e;
        NextEndDialog();
    }

    /// <summary>
    /// While the previous box is still typing, a key press (pressEvent true) completes its text,
    /// and the timed call from DelayStart does nothing. Otherwise every box is hidden and the next
    /// one is shown above the target. After the last box, DelayOff takes over and the index stops
    /// advancing.
    /// </summary>
    public void NextStartDialog(bool pressEvent)
    {
        if(dialogStartIndex >= 1)
        {
            if(gameStartDialogs[dialogStartIndex - 1].IsTyping())
            {
                if(pressEvent)
                {
                    gameStartDialogs[dialogStartIndex - 1].Complete();
                }

                return;
            }
        }

        for (int i = 0; i < gameStartDialogs.Count; ++i)
        {
            gameStartDialogs[i].DeactivateDialog();
        }

        if (dialogStartIndex < gameStartDialogs.Count)
        {
            gameStartDialogs[dialogStartIndex].ActivateDialog(targetStart.transform);
        }
        else
        {
            StartCoroutine(DelayOff());
            return;
        }

        dialogStartIndex++;
    }

    /// <summary>
    /// Acts only when six end dialogs were shown. It hides the dialog HUD, clears target so key
    /// presses stop advancing, points the camera at the object tagged GameFinishPoint and starts
    /// the room's boss finish.
    /// </summary>
    private void FinishGame()
    {
        // This should just by dialogIndex == 6 at the moment, just have to wait until the Ulti Animation is done to start the credits
        if (dialogIndex == 6)
        {
            foreach (GameObject go in hudOn)
            {
                go.SetActive(false);
            }

            target = null;
            GameCam.cam.FixedCamPos(null);
            GameCam.cam.SetCutSceneCam(GameObject.FindGameObjectWithTag(Tags.Tag.GameFinishPoint.ToString()).transform);
            Player.player.GetRoom().BossUlti();
        }
    }

    /// <summary>
    /// Steps like NextStartDialog, but any call while text is typing completes that text. After the
    /// third box the target gets up and the room's EndGame runs; after the fifth the target points.
    /// A call after the last box goes to FinishGame.
    /// </summary>
    public void NextEndDialog()
    {
        if(dialogIndex >= 1)
        {
            if(gameFinishDialogs[dialogIndex - 1].IsTyping())
            {
                gameFinishDialogs[dialogIndex - 1].Complete();
                return;
            }
        }

        for (int i = 0; i < gameFinishDialogs.Count; ++i)
        {
            gameFinishDialogs[i].DeactivateDialog();
        }

        if (dialogIndex < gameFinishDialogs.Count)
        {
            gameFinishDialogs[dialogIndex].ActivateDialog(target.transform);
        }
        else
        {
            for (int i = 0; i < gameFinishDialogs.Count; ++i)
            {
                gameFinishDialogs[i].DeactivateDialog();
            }

            FinishGame();

            return;
        }

        dialogIndex++;

        // Used to call a certain function at a certain dialog
        if (dialogIndex == 3)
        {
            target.GetUp();

            Player.player.GetRoom().EndGame();
        }
        else if (dialogIndex == 5)
        {
            target.Point();
        }
    }
}
