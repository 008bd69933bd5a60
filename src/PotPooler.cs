/*
 * Pools breakable pot objects, matching each pooled object to a pot kind by its GameObject name.
 * LoadPot asks FetchPooled for an inactive object with that name, or else instantiates the prefab
 * from Resources under the enum's name. It then positions and parents the object and gives it the
 * next sequential ID. PotReset, run on main menu and reset, deactivates every pot and restarts IDs
 * at 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PotPooler : OgreBehaviour
{

    public static PotPooler poolManager;

    public enum PotName
    {
        None,
        Floor1Pot1,
        Floor1Pot2,
        Floor1Pot3,
        Floor1Pot4,
        Floot2Pot1,
        Floot2Pot2,
        Floot2Pot3,
        Floor3Pot1,
        Floor3Pot2,
        Floor3Pot3,
        Floor4SkullsBreak,
        Floor4SkullsBreak2
    }

    [SerializeField]
    private List<GameObject> pots;

    private int potID;

    void Awake()
    {
        poolManager = this;
        // Any pots assigned in the inspector are dropped at start.
        pots = new List<GameObject>();
        potID = 0;
    }

    public override void MainMenuBehaviour()
    {
        PotReset();
    }

    public override void ResetBehaviour()
    {
        PotReset();
    }

    public void PotReset()
    {
        foreach (GameObject g in pots)
        {
            g.SetActive(false);
        }
        potID = 0;
    }

    public GameObject LoadPot(PotName _potName, Vector3 pos, Transform parent)
    {
        GameObject g = FetchPooled(_potName);
        g.name = _potName.ToString();
        g.transform.parent = parent;
        g.transform.position = pos;
        g.transform.eulerAngles = Vector3.zero;
        g.SetActive(true);
        g.GetComponent<InteractiveObstacle>().SetID(potID);
        potID++;
        return g;    
    }

    private GameObject FetchPooled(PotName name)
    {
        foreach (GameObject g in pots)
        {
            // Only inactive objects are reused, so pots already placed are never taken.
            if (!g.activeInHierarchy)
            {
                if (g.name.Equals(name.ToString()))
                {
                    g.gameObject.SetActive(true);
                    return g;
                }
            }
        }
        GameObject pref = Instantiate(Resources.Load(name.ToString())) as GameObject;
        // Removing the "(Clone)" suffix lets the name match the enum string on later lookups.
        pref.name = pref.name.Replace("(Clone)", System.String.Empty);
        pots.Add(pref);
        return pref;
    }
}
