/*
 * Floating damage text for an enemy, fixed at the spot where the hit happened and hidden again
 * after about a second.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using TelriTor;

public class EnemyDamageLabel : GUILabel {

    [SerializeField]
    private Enemy enemy;

    public void SetDamageLabel(string status, Transform e, Color c)
    {
        XmlNode node = XMLManager.xmlManager.FetchStatusData(Statuses.Status.EnemyDamage.ToString());

        enemy = e.GetComponent<Enemy>();

        label.text = status;
        label.color = c;

        // With no target, GUILabel.Update projects the stored pos every frame, so the text stays
        // where it appeared instead of following the enemy.
        targetTrans = null;

        pos = enemy.transform.position + (enemy.GetGUI().GetDmgTextPos());

        NGUITools.SetActive(gameObject, true);
    }

    protected override IEnumerator LabelTimer()
    {
        // Unlike the pausable wait in GUILabel, this ignores the game state.
        yield return new WaitForSeconds(1.05f);

        ResetLabel();
    }

}
