/*
 * Shows a status icon and name above an enemy, reading name, colour, texture and size from the
 * status XML. Labels on one enemy stack upward. Each label takes the enemy GUI's current index as
 * its slot, SetIndex is called after that index is read, and ResetLabel gives the slot back with
 * DecrementIndex.
 */
using UnityEngine;
using System.Xml;
using TelriTor;

public class EnemyStatusLabel : GUILabel {

    [SerializeField]
    private UISprite sprite;

    [SerializeField]
    private Enemy enemy;

    public override void SetLabel(Statuses.Status status, Transform e)
    {
        curStatus = status;
        duration = 1f;

        XmlNode node = XMLManager.xmlManager.FetchStatusData(status.ToString());

        label.text = node.Attributes["name"].Value.ToString();
        label.color = OgreUltis.HexToColor(node.Attributes["color"].Value.ToString());

        // A status whose name is also a rune type draws from the rune atlas, tinted to the label
        // colour; every other status uses the item atlas, untinted.
        if (System.Enum.IsDefined(typeof(RuneManager.RuneType), status.ToString()))
        {
            sprite.atlas = runeAtlas;
            sprite.color = label.color;
        }
        else
        {
            sprite.atlas = itemAtlas;
            sprite.color = Color.white;
        }

        sprite.spriteName = node.Attributes["texture"].Value.ToString();
        int size = int.Parse(node.Attributes["size"].Value.ToString());
        sprite.SetDimensions(size, size);

        enemy = e.GetComponent<Enemy>();

        targetTrans = enemy.transform;
        // Each index step is 0.75 units along the enemy's up, so index 2 sits 1.5 units higher.
        // The direction is fixed at the moment of this call.
        offset = targetTrans.up * (enemy.GetGUI().GetIndex() * indexMultiplier);
        enemy.GetGUI().SetIndex();

        NGUITools.SetActive(gameObject, true);
    }

    public override void Update()
    {
        // Replaces the base Update so the label follows the enemy's buff text anchor plus its
        // stacking offset.
        pos = enemy.transform.position + (enemy.GetGUI().GetBuffTextPos()) + offset;

        Vector2 nguiPos = mainCam.WorldToScreenPoint(pos);
        labelTrans.transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
    }

    public override void ResetLabel()
    {
        if (enemy != null)
        {
            enemy.GetGUI().DecrementIndex();
        }

        base.ResetLabel();
    }
}
