/*
 * Deactivates its object at Start unless its forward axis points along world back, compared with
 * Unity's approximate vector equality.
 */
using UnityEngine;

public class UpdateZChanger : MonoBehaviour
{
    //Check for Rotation;

    void Start()
    {
        UpdateZ();
    }

    void UpdateZ()
    {
        if (transform.TransformDirection(Vector3.forward).normalized != Vector3.back)
        {
            gameObject.SetActive(false);
        }
    }
}
