/*
 * Remembers the last EnemyFireBall that entered its trigger and, once that object goes inactive,
 * reverses the fade tween a single time. Faded hides the ring only when the fade value is exactly
 * zero. EnableMore clears the flag so a reused ring can fade again.
 */
using UnityEngine;

public class RingCollider : OgreBehaviour {

    GameObject trackObject;

    [SerializeField]
    TweenAlpha fade;
    bool fadeTrigger;
    public RingCollider()
    {

    }

    public override void EnableMore()
    {
        fadeTrigger = false;
    }

    void OnTriggerEnter(Collider other)
    {
        EnemyFireBall obj = other.GetComponent<EnemyFireBall>();
        if(obj != null)
        {
            trackObject = obj.gameObject;
        }
    }

    public void Faded()
    {
        if(fade.value == 0f)
        {
            gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (fadeTrigger)
        {
            return;
        }

        if (trackObject != null)
        {
            if (!trackObject.activeInHierarchy)
            {
                trackObject = null;
                fadeTrigger = true;
                fade.PlayReverse();
            }
        }
    }

    
}
