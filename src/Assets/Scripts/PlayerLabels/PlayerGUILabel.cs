/*
 * Floating status text and icon above the player, stacked by slot index. Each Set method fills the
 * label and sprite from status XML, rune data, buff data or fixed icons, stores the player
 * transform and a slot offset, sets a two-second duration and activates the object. Once the
 * object is active, LabelTimer waits that duration in pausable time. TriggerFade then plays the
 * alpha tween backwards, and Fade hides the label when the tween ends. PlayerGUIBar builds on the
 * empty SetBar and SetBarValue defined here.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using TelriTor;

public class PlayerGUILabel : GUILabel
{
    [SerializeField]
    protected UISprite sprite;

    /// <summary>
    /// Reads the name, colour, texture and size attributes. A node missing any of them, or a size
    /// that is not an integer, throws before the label is shown.
    /// </summary>
    public override void SetLabel(Statuses.Status status, Transform playerTrans, int _index)
    {
        curStatus = status;
        duration = 2f;

        XmlNode node = XMLManager.xmlManager.FetchStatusData(status.ToString());

        label.text = node.Attributes["name"].Value.ToString();
        label.color = OgreUltis.HexToColor(node.Attributes["color"].Value.ToString());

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

        targetTrans = playerTrans;

        offset = targetTrans.up * (_index * indexMultiplier);

        NGUITools.SetActive(gameObject, true);
    }

    public void SetLabel(Statuses.Status status, string textToAdd, Transform playerTrans, int _index)
    {
        curStatus = status;
        duration = 2f;

        XmlNode node = XMLManager.xmlManager.FetchStatusData(status.ToString());
        label.text = node.Attributes["name"].Value.ToString();

        // Each * in the status name is replaced with textToAdd, so a name "+* Gold" with "5"
        // becomes "+5 Gold".
        label.text = label.text.Replace("*", textToAdd);

        label.color = OgreUltis.HexToColor(node.Attributes["color"].Value.ToString());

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

        targetTrans = playerTrans;

        offset = targetTrans.up * (_index * indexMultiplier);

        NGUITools.SetActive(gameObject, true);
    }

    public void RuneLabel(string rune, Transform playerTrans, int _index)
    {
        duration = 2f;

        sprite.atlas = runeAtlas;
        // The icon, overhead text and class colour all come from RuneManager data for the rune
        // string, and the icon takes the same colour as the text.
        sprite.spriteName = RuneManager.rManager.FetchRuneDataStr(rune.ToString(), "texture");
        sprite.SetDimensions(30, 30);

        string overHead = RuneManager.rManager.FetchRuneDataStr(rune, "OverHead");

        label.text = overHead;
        label.color = StatsScreen.stats.GetClassColor(RuneManager.rManager.FetchRuneDataStr(rune.ToString(), "classType"));
        sprite.color = label.color;
        targetTrans = playerTrans;
        offset = targetTrans.up * (_index * indexMultiplier);
        NGUITools.SetActive(gameObject, true);
    }


    public void SetLabel(Statuses.Status status, Transform playerTrans, int _index, string texName)
    {
        duration = 2f;
        curStatus = status;

        XmlNode node = XMLManager.xmlManager.FetchStatusData(status.ToString());

        string texture = ConsumableBuff.buff.FetchBuffData(texName, ArmoryManager.FetchType.texName.ToString());

        // Adds the Tex suffix used by sprite names: "Potion" becomes "PotionTex", while a name
        // that already contains Tex is kept as is.
        if (!texture.Contains("Tex"))
        {
            texture = texture + "Tex";
        }

        // The atlas still follows the status, but the icon comes from the buff data and is left
        // untinted.
        if (System.Enum.IsDefined(typeof(RuneManager.RuneType), status.ToString()))
        {
            sprite.atlas = runeAtlas;
        }
        else
        {
            sprite.atlas = itemAtlas;
        }

        sprite.spriteName = texture;

        int size = int.Parse(node.Attributes["size"].Value.ToString());
        sprite.SetDimensions(size, size);

        label.text = node.Attributes["name"].Value.ToString();
        label.color = OgreUltis.HexToColor(node.Attributes["color"].Value.ToString());

        sprite.color = Color.white;

        targetTrans = playerTrans;

        offset = targetTrans.up * (_index * indexMultiplier);

        NGUITools.SetActive(gameObject, true);
    }

    public void XpLabel(string status, Transform playerTrans, int _index)
    {
        duration = 2f;

        sprite.atlas = itemAtlas;
        sprite.spriteName = "SkullTex";
        // No space is inserted, so "50" shows as "50XP Gained!".
        label.text = status + "XP Gained!";
        sprite.SetDimensions(35, 35);

        label.color = Color.white;
        
        sprite.color = Color.white;

        targetTrans = playerTrans;
        offset = targetTrans.up * (_index * indexMultiplier);
        NGUITools.SetActive(gameObject, true);
    }

    public void StatLabel(string status, Transform playerTrans, int _index)
    {
        duration = 2f;

        sprite.atlas = itemAtlas;
        sprite.spriteName = "ExclamationTex";
        label.text = status;
        sprite.SetDimensions(35, 35);

        label.color = Color.white;

        sprite.color = Color.white;

        targetTrans = playerTrans;
        offset = targetTrans.up * (_index * indexMultiplier);
        NGUITools.SetActive(gameObject, true);
    }

    /// <summary>
    /// Empty here; PlayerGUIBar overrides both to drive its slider.
    /// </summary>
    public virtual void SetBar(Statuses.Status status, Transform playerTrans, int _index, float _duration)
    {
    }

    public virtual void SetBarValue(float val)
    {
    }

    protected override IEnumerator LabelTimer()
    {
        // A duration of -1 keeps the label until something else resets it, and no fade starts.
        if (duration != -1f)
        {
            yield return StartCoroutine(WaitForSecondsPausable(duration));

            TriggerFade();
        }
    }

    public override void TriggerFade()
    {
        // This check is needed because a coroutine cannot be started on an inactive object, and a
        // label reset while waiting would be inactive here.
        if (gameObject.activeInHierarchy)
        {
            tAlpha.PlayReverse();
            StartCoroutine(Fade());
        }
    }

    public override void Update()
    {
        // The base height is 2.75 units along the player's up, plus the slot offset. Slot 2 adds
        // 1.5, placing the label 4.25 units up.
        Vector2 nguiPos = mainCam.WorldToScreenPoint(targetTrans.position + (targetTrans.up * 2.75f) + offset);
        labelTrans.transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
    }


}
