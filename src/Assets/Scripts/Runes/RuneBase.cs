/*
 * Stores a rune name as a string and resolves it through RunesXML to a RuneManager.RuneType when
 * asked.
 */
using UnityEngine;

public class RuneBase : MonoBehaviour
{
    [Header("Debug")]
    public string saveRune = "None";
    [HideInInspector]
    public string choice;

    public RuneEnums.RuneClassType classType;

    public RuneBase()
    {

    }

    public RuneManager.RuneType GetRune()
    {
        RuneManager.RuneType rType = RunesXML.GetInstance().GetRuneName(saveRune);
        return rType;
    }

    /// <summary>
    /// Copies choice into saveRune only outside play mode, so the stored name changes only while
    /// editing.
    /// </summary>
    public void SaveStr()
    {
        if (!Application.isPlaying)
        {
            saveRune = choice;
        }
    }

    public string GetStr()
    {
        return saveRune;
    }
}
