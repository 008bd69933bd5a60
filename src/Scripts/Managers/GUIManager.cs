/*
 * Runs pooled world-space UI for enemies and the player. Each Set call scans its serialized pool
 * for the first inactive object and hands it the data, so when every object in a pool is active
 * the request is dropped. HP bars are tracked by two parallel lists, enemyList and sliderRefList,
 * whose matching indexes pair an enemy with its slider. Update walks them every frame to move each
 * slider over its enemy and refresh its value. ResetGUIs, hooked to the main-menu event in
 * EnableMore, deactivates every pool and clears the pairing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : OgreBehaviour
{
    public static GUIManager gui;

    [SerializeField]
    [Header("Status")]
    private List<EnemyStatusLabel> enemyLabels;

    [SerializeField]
    [Header("Damage Label")]
    private List<EnemyDamageLabel> enemyDmgLabels;

    [SerializeField]
    private List<PlayerDamageLabel> playerDmgLabels;

    [Header("Death / Loot")]
    [SerializeField]
    private List<StaticLabel> staticLabels;

    [SerializeField]
    [Header("Hp")]
    private List<UISlider> sliderList;

    [Header("Sliders")]
    [SerializeField]
    private List<GUIBar> sliders;

    /// <summary>
    /// Parallel to sliderRefList: index i here owns slider i there, so both lists must be added to
    /// and removed from together.
    /// </summary>
    private List<Enemy> enemyList;
    private List<UISlider> sliderRefList;

    private Camera mainCam;
    private Camera nguiCam;

    public void Awake()
    {
        gui = this;
        mainCam = Camera.main;
        // Requires an object tagged NGUIcam that carries a Camera to be in the scene when Awake
        // runs.
        nguiCam = GameObject.FindGameObjectWithTag(Tags.Tag.NGUIcam.ToString()).GetComponent<Camera>();
        enemyList = new List<Enemy>();
        sliderRefList = new List<UISlider>();
    }

    public override void EnableMore()
    {
        EventManager.mainMenu += ResetGUIs;
    }

    public void EditorPaste(Transform[] data)
    {
        // Replaces the list with the PlayerDamageLabel of each given transform, in the given
        // order.
        playerDmgLabels = new List<PlayerDamageLabel>();
        foreach (Transform t in data)
        {
            playerDmgLabels.Add(t.GetComponent<PlayerDamageLabel>());
        }
    }

    public void ResetGUIs()
    {
        foreach (UISlider tmp in sliderList)
        {
            NGUITools.SetActive(tmp.gameObject, false);
        }

        foreach (EnemyStatusLabel tmp in enemyLabels)
        {
            tmp.ResetLabel();
        }

        foreach (GUIBar tmp in sliders)
        {
            tmp.ResetBar();
        }

        foreach (EnemyDamageLabel tmp in enemyDmgLabels)
        {
            tmp.ResetLabel();
        }

        foreach (PlayerDamageLabel tmp in playerDmgLabels)
        {
            tmp.ResetLabel();
        }

        foreach (StaticLabel tmp in staticLabels)
        {
            tmp.ResetLabel();
        }

        // Fresh lists drop every enemy-slider pairing after the sliders are hidden above.
        enemyList = new List<Enemy>();
        sliderRefList = new List<UISlider>();
    }

    //Bars
    public void SetBar(TrapBase b)
    {
        foreach (GUIBar a in sliders)
        {
            if (!a.gameObject.activeInHierarchy)
            {
                a.SetBar(b);
                // The loop stops at the first inactive bar, so one call claims at most one bar.
                break;
            }
        }
    }

    public void RemoveBar(TrapBase b)
    {
        foreach (GUIBar a in sliders)
        {
            // Each bar decides through TriggerOff whether it belongs to the trap, and the first
            // one that does ends the search.
            if (a.TriggerOff(b))
                break;
        }
    }


    //Status Labels
    public void SetLabel(Statuses.Status text, Transform pos, float delay = 0f)
    {
        if (DesignCommander.dCommander.ShowEnemyStatus())
            StartCoroutine(ShowLabel(text, pos, delay));

    }

    private IEnumerator ShowLabel(Statuses.Status text, Transform pos, float delay)
    {
        // The free label is chosen only after the delay, so availability is checked at display
        // time rather than at request time.
        yield return StartCoroutine(WaitForSecondsPausable(delay));
        foreach (EnemyStatusLabel label in enemyLabels)
        {
            if (!label.gameObject.activeInHierarchy)
            {
                label.SetLabel(text, pos);
                break;
            }
        }
    }

    public void SetDamageLabel(string text, Transform pos, Color c)
    {
        foreach (EnemyDamageLabel d in enemyDmgLabels)
        {
            if (!d.gameObject.activeInHierarchy)
            {
                d.SetDamageLabel(text, pos, c);
                break;
            }
        }
    }


    //Pos/Coin/Death
    public void SetPlayerDamageLabel(string text, Transform pos, Color c, float delay)
    {
        StartCoroutine(ShowPlayerDmg(text, pos, c, delay));

    }

    private IEnumerator ShowPlayerDmg(string text, Transform pos, Color c, float delay)
    {
        yield return StartCoroutine(WaitForSecondsPausable(delay));
        foreach (PlayerDamageLabel d in playerDmgLabels)
        {
            if (!d.gameObject.activeInHierarchy)
            {
                d.SetDamageLabel(text, pos, c);
                break;
            }
        }
    }

    //Coin Grab/ Death
    public void SetStaticLabel(string text, Transform lootTrans)
    {
        foreach (StaticLabel d in staticLabels)
        {
            if (!d.gameObject.activeInHierarchy)
            {
                d.SetLabel(text, lootTrans);
                break;
            }
        }
    }

    public void SetStaticLabel(string text, Enemy e)
    {
        foreach (StaticLabel d in staticLabels)
        {
            if (!d.gameObject.activeInHierarchy)
            {
                d.SetLabel(text, e);
                break;
            }
        }
    }

    public void RemoveStaticLabel(Transform t)
    {
        foreach (StaticLabel d in staticLabels)
        {
            // Null and inactive labels are skipped; only active ones are asked to release t.
            if (d != null && d.gameObject.activeInHierarchy)
            {
                if (d.RemoveLabel(t))
                    break;
            }
        }
    }


    public void RemoveGUI(Enemy t)
    {
        RemoveHPBar(t);
        RemoveStaticLabel(t.transform);
    }


    //Hp Bars
    public void SetHPBar(Enemy e)
    {
        // An enemy that already holds a bar is ignored, so each enemy gets at most one slider.
        if (enemyList.Contains(e))
            return;

        foreach (UISlider hp in sliderList)
        {
            if (!hp.gameObject.activeInHierarchy)
            {
                NGUITools.SetActive(hp.gameObject, true);
                enemyList.Add(e);
                sliderRefList.Add(hp);
                break;
            }
        }
    }

    public void RemoveHPBar(Enemy t)
    {
        if (enemyList.Contains(t))
        {
            int index = enemyList.IndexOf(t.GetComponent<Enemy>());
            // Removing at the same index from both lists keeps the pairing aligned for Update.
            enemyList.RemoveAt(index);
            NGUITools.SetActive(sliderRefList[index].gameObject, false);
            sliderRefList.RemoveAt(index);
        }
    }

    public override void Update()
    {
        for (int i = 0; i < sliderRefList.Count; i++)
        {
            // The enemy's position plus its HP-bar offset is projected to the screen by the main
            // camera. Storing the result in a Vector2 drops the depth before the NGUI camera
            // converts it back to world space.
            Vector2 temp = mainCam.WorldToScreenPoint(enemyList[i].transform.position + enemyList[i].GetGUI().GetHpBarPos());
            sliderRefList[i].transform.position = nguiCam.ScreenToWorldPoint(temp);
            sliderRefList[i].value = enemyList[i].GetHPValue();
        }
    }

}
