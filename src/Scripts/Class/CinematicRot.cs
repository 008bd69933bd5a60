/*
 * Orbits this transform around a pivot about the pivot's up axis at speed degrees per second. If
 * no pivot is assigned in Awake, one is created from the FocusPoint resource. With focus set, the
 * pivot follows the player's focal point each frame, and LateUpdate eases the view toward it after
 * Update has moved the transform. OnEnable restores the configured local pose each time.
 */
using UnityEngine;

public class CinematicRot : MonoBehaviour
{
    private Transform trans;
    public Transform rotAround;
    public Vector3 rot, pos;
    public float speed = 10, damping = 6;
    public bool focus;

    void Awake()
    {
        trans = transform;

        if(rotAround == null)
        {
            GameObject rotA = Instantiate(Resources.Load("FocusPoint")) as GameObject;
            rotAround = rotA.transform;
        }

        // Starts the pivot one unit in front of the player until a focal point is available.
        if (focus)
            rotAround.position = Player.player.transform.position + Player.player.transform.forward * 1;
    }

    void OnEnable()
    {
        trans.localEulerAngles = rot;
        trans.localPosition = pos;
    }

    void Update()
    {
        if(focus)
        {
            Vector3 fPoint = Player.player.FocalPoint();

            // A zero focal point counts as none, and the pivot keeps its last position.
            if (fPoint != Vector3.zero)
            {
                rotAround.position = Player.player.FocalPoint();
            }
        }

        trans.RotateAround(rotAround.transform.position, rotAround.up, Time.deltaTime * speed);
    }

    void LateUpdate()
    {
        if(focus)
        {
            var rotation = Quaternion.LookRotation(rotAround.position - trans.position);
            // Closes a fraction of the gap each frame, equal to frame time times damping, so the
            // camera lags slightly behind its target.
            transform.rotation = Quaternion.Slerp(trans.rotation, rotation, Time.deltaTime * damping);
        }
    }
}
