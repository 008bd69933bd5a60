/*
 * Deactivates its own GameObject when Off is called.
 */
using UnityEngine;

public class TriggerOff : OgreBehaviour {

    public TriggerOff()
    {

    }

    void Off()
    {
        gameObject.SetActive(false);
    }
}
