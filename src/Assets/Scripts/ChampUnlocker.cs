/*
 * Counts kills of the listed enemy types in a saved counter, but not during the tutorial. When the
 * counter reaches killCount, it unlocks the champ, saves it as the forced champ and shows the
 * unlock popup, but only if the champ is not already saved as unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChampUnlocker : OgreBehaviour
{
    [SerializeField]
    EnemyEnums.Champ champName;
    [SerializeField]
    List<EnemyEnums.EnemyEnum> unlockRequirement;
    [SerializeField]
    int killCount;
    [SerializeField]
    GameSave.DataType saveName;
    [SerializeField]
    BossUnlock champUnlock;

    public ChampUnlocker()
    {

    }

    public void UnlockCheck(EnemyEnums.EnemyEnum _e)
    {
        if (unlockRequirement.Contains(_e))
        {
            if (!TutorialManager.tManager.IsTutorial())
            {
                // The counter is saved again after every matching kill and keeps growing past
                // killCount; the Exists check below stops a repeat unlock.
                int kCount = GameSave.LoadIntData(saveName) + 1;
                GameSave.SaveData(saveName, kCount.ToString());
                if(kCount >= killCount)
                {
                    if (!GameSave.Exists(champName.ToString(), GameSave.DataType.ChampsUnlocked))
                    {
                        champUnlock.SetChampName(champName);
                        GameSave.SetData(champName.ToString(), GameSave.DataType.ChampsUnlocked);
                        GameSave.SaveData(GameSave.DataType.ForceChamp, champName.ToString());
                    }
                }
            }
        }
    }
}
