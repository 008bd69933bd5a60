/*
 * Forwards a CannonShot call to the assigned CannonTrap's CannonShoot method.
 */
using UnityEngine;

public class CannonShoot : MonoBehaviour
{
    public CannonTrap cannon;

    public void CannonShot()
    {
        cannon.CannonShoot();
    }
}
