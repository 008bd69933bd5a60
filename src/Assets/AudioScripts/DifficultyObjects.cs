/*
 * When enabled, hides every object in the three difficulty lists, then shows one object picked at
 * random from the list that matches the game manager's current difficulty. Each enable therefore
 * leaves at most one of these objects active. Disabling changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class DifficultyObjects : OgreBehaviour
{
    [SerializeField, Header("Objects")]
    private List<GameObject> nooblike;
    [SerializeField]
    private List<GameObject> rogueLike;

    [SerializeField]
    private List<GameObject> demonLike;

    public override void EnableMore()
    {
        // Off has to run before Random so that the object shown on an earlier enable is hidden
        // before a new one is picked.
        Off();
        Random();
    }

    public override void DisableMore()
    {
  
    }

    //paramater one will be the list that needs to toggled
    // paramater two will be whether it is enabled or disabled.
    private void Toggle(List<GameObject> _objs, bool _enable)
    {
        foreach(GameObject _obj in _objs)
        {
            _obj.SetActive(_enable);
        }
    }

    private void Random()
    {
        // A difficulty outside these three activates nothing, so every object stays hidden.
        if(GameManager.gManager.GetDifficulty() == GameStates.Difficulty.NoobLike)
        {
            nooblike[OgreUltis.SystemRandValue(nooblike.Count)].SetActive(true);
        }
        else if (GameManager.gManager.GetDifficulty() == GameStates.Difficulty.RogueLike)
        {
            rogueLike[OgreUltis.SystemRandValue(rogueLike.Count)].SetActive(true);
        }
        else if(GameManager.gManager.GetDifficulty() == GameStates.Difficulty.DemonLike)
        {
            demonLike[OgreUltis.SystemRandValue(demonLike.Count)].SetActive(true);
        }
    }

    private void Off()
    {
        Toggle(nooblike, false);
        Toggle(rogueLike, false);
        Toggle(demonLike, false);
    }

}
