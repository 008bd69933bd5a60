/*
 * Drives the ground marker that an enemy aims a ranged attack with, plus the lock-on effect shown
 * at the player. LoadMarker takes a pooled spotter, AsuraMarker moves it toward the player each
 * frame, and StopMarker switches it off and remembers where it stopped. GetVec gives the attack's
 * aim point. While locked on, that is the player's position. Otherwise it is the live spotter, or
 * the stored stop position, pinned to height 0.55.
 */
using UnityEngine;

[System.Serializable]
public class EnemyLockon
    {
    [HideInInspector]
    GameObject spotter;
    [HideInInspector]
    public float markerSpeed;
    [HideInInspector]
    public bool lockOn = false;
    [HideInInspector]
    GameObject lockedOn;
    [HideInInspector]
    public Vector3 markerStopPos;
    public Transform markerStartPos;

    /// <summary>
    /// The order of the checks sets the priority: the lock-on flag wins over a live spotter.
    /// markerStopPos is used only after the spotter is gone or inactive.
    /// </summary>
    public Vector3 GetVec()
        {
        if (lockOn)
            {
            return Player.player.transform.position;
            }
        else if (spotter != null && spotter.activeInHierarchy)
            {
            return new Vector3(spotter.transform.position.x, 0.55f, spotter.transform.position.z);
            }
        else
            {
            return new Vector3(markerStopPos.x, 0.55f, markerStopPos.z);
            }
        }

    public void LoadMarker(float speed, Enemy e, ObjectPooler.PrefabName pName = ObjectPooler.PrefabName.Spotter)
        {
        // Any earlier spotter is turned off first, and its position is saved, before its reference
        // is replaced.
        StopMarker();
        markerSpeed = speed;
        lockOn = false;
        spotter = ObjectPooler.poolManager.LoadObject(pName);
        spotter.transform.FindChild("Indicator").GetComponent<Spotter>().AssignBoss(e);
        // The lock-on effect is loaded only once per marker cycle. HideLockOn clears the
        // reference, so the next load pulls a new one. It always starts hidden.
        if (lockedOn == null)
            {
            lockedOn = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.RangeLockLocked).gameObject;
            }
        lockedOn.SetActive(false);
        // With no start transform set, the marker starts on the enemy itself.
        if (markerStartPos == null)
            {
            spotter.transform.position = e.transform.position;
            }
        else
            {
            spotter.transform.position = markerStartPos.position;
            }

        

        spotter.SetActive(true);
        }

    public void HideLockOn()
        {
        if (lockedOn != null)
            {
            lockedOn.SetActive(false);
            lockedOn = null;
            }
        }

    public void ShowLockOn()
        {
        if (lockedOn != null)
            {
            lockedOn.transform.position = new Vector3(Player.player.transform.position.x, Player.player.transform.position.y + 0.5f, Player.player.transform.position.z);
            lockedOn.SetActive(true);
            }
        }
    public void StopMarker()
        {
        if (spotter != null)
            {
            spotter.transform.FindChild("Indicator").GetComponent<Spotter>().Off();
            // The spotter's last position is kept in markerStopPos so GetVec still has an aim
            // point after the reference is cleared.
            markerStopPos = spotter.transform.position;
            spotter = null;
            }
        
        }
    public void AsuraMarker()
        {
        if (spotter != null && spotter.activeInHierarchy)
            {
            // Locking on forces the speed to 10 and overrides the speed given to LoadMarker. At 10
            // units per second with a frame of 0.02 s, the marker closes 0.2 units per frame.
            if(lockOn)
                {
                markerSpeed = 10;
                }
            spotter.transform.position = Vector3.MoveTowards(spotter.transform.position, Player.player.transform.position, Time.deltaTime * markerSpeed);
            }
        }
    }
