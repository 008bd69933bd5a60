/*
 * Passes warning and spike calls on to a Spike, switching its warning state, its collider and this
 * renderer; every method does nothing while ignore is set.
 */
using UnityEngine;

public class TrapEvent : OgreBehaviour
{
    [SerializeField] private GameObject warning;
    [SerializeField] private Spike spike;
    [SerializeField] private Renderer render;
    [SerializeField] private bool ignore;

    private void WarningOn()
    {
        if(ignore)
        {
            return;
        }
        spike.WarningOn();
    }

    private void WarningOff()
    {
        if (ignore)
        {
            return;
        }
        render.enabled = false;
        spike.WarningOff();
        // Ending the warning also hides the renderer and turns off the spike's collider.
        SpikeOff();
    }

    public void SpikeOn()
    {
        if (ignore)
        {
            return;
        }
        render.enabled = true;
        spike.Collider(true);
    }

    public void SpikeOff()
    {
        if (ignore)
        {
            return;
        }
        spike.Collider(false);
    }
}
