/*
 * Each physics step turns the listener to face the camera's forward direction.
 */
using UnityEngine;

public class AsuraAudioListener : OgreBehaviour
{
    [SerializeField]
    Transform listenerTrans;
    [SerializeField]
    Transform camTrans;
    void FixedUpdate()
    {
        listenerTrans.forward = camTrans.forward;
    }
}
