/*
 * Shows one shared rune description popup next to whichever UI element asks for it. Each OpenRune
 * overload first reparents and places the popup for its caller. It then hides every unlock label
 * and every rune entry, and activates the entry in runes whose GameObject name equals the rune
 * enum's ToString. If no name matches, all entries stay hidden. Off puts the popup back under
 * runeScreenParent and deactivates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RuneScreenPopUp : OgreBehaviour
{
    [SerializeField]
    [Header("Parents")]
    private Transform runeScreenParent;
    [SerializeField]
    private Transform endScreenParent;
    [SerializeField]
    private Transform codexParent;

    [Header("Rune List")]
    [SerializeField]
    private List<GameObject> runes;

    [Header("Unlock")]
    [SerializeField]
    private List<UILabel> unlockLabel;

    /// <summary>
    /// Rebuilds unlockLabel from scratch, with one entry per given transform in the given order,
    /// each taken from that transform's UILabel component.
    /// </summary>
    public void EditorPaste(Transform[] data)
    {
        unlockLabel = new List<UILabel>();
        foreach(var x in data)
        {
            unlockLabel.Add(x.GetComponent<UILabel>());
        }
    }

    public void Off()
    {
        this.transform.parent = runeScreenParent;
        this.gameObject.SetActive(false);
    }

    public void OpenRune(CodexUI rt)
    {
        // Codex popups sit at the centre of the caller's transform at normal scale.
        this.transform.parent = rt.GetTrans();
        this.gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = Vector3.zero;

        foreach (UILabel x in unlockLabel)
        {
            x.gameObject.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            x.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            // The first name match wins and the method returns at once, so a later entry with the
            // same name is never shown.
            if (x.name.Equals(rt.GetRune().ToString()))
            {
                x.SetActive(true);
                return;
            }
        }
    }

    public void OpenRune(ActiveSpellButton rt)
    {
        this.transform.parent = rt.GetTrans();
        this.gameObject.SetActive(true);
        // The spell-button popup is enlarged by a quarter and raised 300 local units above the
        // button.
        this.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        this.transform.localPosition = new Vector3(0f, 300f, 0f);

        foreach (UILabel x in unlockLabel)
        {
            x.gameObject.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            x.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            if (x.name.Equals(rt.GetActiveRune().ToString()))
            {
                x.SetActive(true);
                return;
            }
        }
    }

    public void OpenRune(RuneButtons rt)
    {
        // End-screen and rune-web popups take their world position from the caller after
        // reparenting, so no local offset applies.
        this.transform.parent = endScreenParent;
        this.gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
        this.transform.position = rt.GetPosition();

        foreach (UILabel x in unlockLabel)
        {
            x.gameObject.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            x.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            if (x.name.Equals(rt.GetRune().ToString()))
            {
                x.SetActive(true);
                return;
            }
        }
    }

    public void OpenRune(RuneTween rt)
    {
        this.transform.parent = runeScreenParent;
        this.gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
        this.transform.position = rt.GetPosition();

        // The unlock hint shows only while the node can't be picked yet, because its parent is
        // unpicked or the level is too low. Its text is rewritten either way.
        if (rt.IsNodeEligible())
        {
            foreach (UILabel x in unlockLabel)
            {
                x.gameObject.SetActive(false);
            }
        }
        else
        {
            foreach (UILabel x in unlockLabel)
            {
                x.gameObject.SetActive(true);
            }
        }
        

        foreach (UILabel x in unlockLabel)
        {
            // The text carries the node's required level as stored, for example "Unlocks at
            // Lvl.6".
            x.text = "Unlocks at Lvl." + rt.GetReqLevel();
        }


        foreach (GameObject x in runes)
        {
            x.SetActive(false);
        }

        foreach (GameObject x in runes)
        {
            if (x.name.Equals(rt.GetRuneType().ToString()))
            {
                x.SetActive(true);
                return;
            }
        }
    }
}
