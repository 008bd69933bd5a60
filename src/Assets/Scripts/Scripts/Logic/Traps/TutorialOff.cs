/*
 * Compares any collider entering the trigger against the player tag.
 */
using UnityEngine;

public class TutorialOff : OgreBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == Tags.Tag.Player.ToString())
        {
        }
    }
}
