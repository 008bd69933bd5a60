/*
 * Damage text fixed two units above where the player stood when it was set, hidden once the alpha
 * tween's duration has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerDamageLabel : GUILabel {

    public void SetDamageLabel(string status, Transform e, Color c)
    {
        label.text = status;
        label.color = c;

        targetTrans = null;

        pos = Player.player.transform.position + (Player.player.transform.up * 2f);

        NGUITools.SetActive(gameObject, true);
    }

    protected override IEnumerator LabelTimer()
    {

        // Uses scaled time and no game-state check, unlike the pausable wait used by Fade.
        yield return new WaitForSeconds(tAlpha.duration);

        ResetLabel();

    }

}
