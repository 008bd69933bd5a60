/*
 * Pools trap objects by name. LoadTrap reuses an inactive trap with the requested name or loads a
 * new one from Resources, places it, and gives it the next ID from a counter shared with
 * GetCannonID. Resets deactivate every pooled trap and restart the counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapPooler : OgreBehaviour
{
    public static TrapPooler poolManager;

    //create trap
    public enum TrapName
    {
        None,
        BonFireTrap
    }

    [SerializeField]
    private List<GameObject> traps;

    int trapID;

    void Awake()
    {
        poolManager = this;

        // Replaces any list assigned in the Inspector, so the pool starts empty.
        traps = new List<GameObject>();

        trapID = 0;
    }

    public override void MainMenuBehaviour()
    {
        TrapReset();
    }

    public override void ResetBehaviour()
    {
        TrapReset();
    }

    public void TrapReset()
    {
        foreach (GameObject go in traps)
        {
            go.SetActive(false);
        }

        trapID = 0;
    }

    public int GetCannonID()
    {
        // Shares the counter with LoadTrap, so cannon and trap IDs do not repeat until TrapReset.
        int id = trapID;

        trapID++;

        return id;
    }

    public GameObject LoadTrap(TrapName _trapName, Vector3 pos, Transform parent)
    {
        GameObject trap = FetchPooled(_trapName);
        trap.name = _trapName.ToString();
        trap.transform.parent = parent;
        trap.transform.position = pos;
        trap.transform.eulerAngles = Vector3.zero;
        trap.SetActive(true);

        trap.GetComponent<TrapBase>().SetID(trapID);

        trapID++;

        return trap;
    }

    GameObject FetchPooled(TrapName name)
    {
        foreach (GameObject go in traps)
        {
            if (go.activeInHierarchy == false && go.name.Equals(name.ToString()))
            {
                go.gameObject.SetActive(true);
                return go;
            }
        }

        // The resource path equals the enum name, and "(Clone)" is stripped so later lookups by
        // name match.
        GameObject created = Instantiate(Resources.Load(name.ToString())) as GameObject;

        created.name = created.name.Replace("(Clone)", string.Empty);

        traps.Add(created);

        return created;
    }
}
