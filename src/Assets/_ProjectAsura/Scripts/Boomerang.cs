/*
 * An enemy-fired projectile built on Arrow that works in one of two modes. Glaive and
 * special-homing projectiles fly straight, bounce off walls toward the player, and use up
 * bounceCount with each bounce. When the count runs out, a glaive turns back to its parent and a
 * special-homing one vanishes. Plain boomerangs first home on the player for followDuration
 * seconds, then fly on until they are travelDistance from where they started, then turn back to
 * the parent. Update moves the projectile every frame, and OnTriggerEnter handles hitting the
 * player, being caught by the parent, and bounces. OnEnable resets all per-flight state because
 * the object is deactivated, not destroyed, when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boomerang : Arrow
{
    private bool returnBack;
    /// <summary>
    /// Launch position, captured on the first Update after OnEnable sets it back to zero.
    /// </summary>
    private Vector3 ogPos = Vector3.zero;
    /// <summary>
    /// Bounces left for glaive and special-homing modes; at zero or below the projectile stops
    /// bouncing and heads back.
    /// </summary>
    private int bounceCount = 1;
    private float returnTimer = -1;
    [SerializeField] private float followDuration = 0.7f;
    [SerializeField] private float travelDistance = 27;
    /// <summary>
    /// A value of -1 means no timed despawn; any other value deactivates the projectile after that
    /// many pausable seconds.
    /// </summary>
    [SerializeField] private float lifeTime = -1;
    [SerializeField][Header("Audio")] private List<AudioSource> randPlay;
    [SerializeField] private bool isGlaive;
    [SerializeField] private bool isSpecialHoming;
    private bool follow;
    /// <summary>
    /// Optional visual child that spins every frame, independent of the flight direction.
    /// </summary>
    [SerializeField] private Transform rotThis;
    /// <summary>
    /// Set for half a second after a glaive bounce, so a single wall contact can't use up several
    /// bounces.
    /// </summary>
    private bool collisionCD;

    public override void OnEnable()
    {
        collisionCD = false;
        ogPos = Vector3.zero;
        returnBack = false;
        returnTimer = -1;
        follow = false;

        base.OnEnable();

        // The homing window only runs when followDuration is positive.
        if (followDuration > 0)
        {
            StartCoroutine(Follow());
        }
        if(followDuration == 0)
        {
            follow = false;
        }

        if (lifeTime != -1)
            StartCoroutine(DelayDestroy());

        // Mutes every audio source, then enables just the one at the index SystemRandValue returns
        // for the list count, so each flight uses a single sound.
        if(randPlay.Count > 0)
        {
            foreach(AudioSource audio in randPlay)
            {
                audio.enabled = false;
            }

            randPlay[TelriTor.OgreUltis.SystemRandValue(randPlay.Count)].enabled = true;
        }
    }

    /// <summary>
    /// Sets both the current speed and the default speed, so anything that later restores the
    /// default keeps this value.
    /// </summary>
    public void SetSpeed(float sp)
    {
        speed = sp;
        defSpeed = sp;
    }

    private IEnumerator DelayDestroy()
    {
        yield return StartCoroutine(WaitForSecondsPausable(lifeTime));

        // Special-homing projectiles leave a blast particle where they expire; other kinds just
        // disappear.
        if(isSpecialHoming)
        {
            GameObject pCast = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.MageUltiBlast).gameObject;
            pCast.transform.position = transform.position;
        }

        gameObject.SetActive(false);
    }

    public void SetBounceCount(int value)
    {
        bounceCount = value;
    }

    /// <summary>
    /// Keeps follow true only for followDuration pausable seconds; OnTriggerEnter also clears it
    /// when the player is hit.
    /// </summary>
    private IEnumerator Follow()
    {
        follow = true;
        yield return StartCoroutine(WaitForSecondsPausable(followDuration));
        follow = false;
    }

    public override void Update()
    {
        if (ogPos == Vector3.zero) {
            ogPos = arrowTrans.position;
        }

        // If the owning enemy is dead, the projectile is deactivated, but the rest of this frame's
        // Update still runs.
        if (parent != null && parent.GetEnemyState() == Enemy.EnemyState.Dead)
            gameObject.SetActive(false);

        if (rotThis != null)
            rotThis.RotateAround(Vector3.up, Time.deltaTime * rotSpeed);

        if (isGlaive || isSpecialHoming)
        {
            // A bounce in OnTriggerEnter can bring the count to zero or below, and from the next
            // frame on the projectile snaps to face its parent every frame.
            if(bounceCount <= 0)
            {
                if(isSpecialHoming)
                    gameObject.SetActive(false);

                returnBack = true;

                Vector3 destPos = new Vector3(parent.transform.position.x, arrowTrans.position.y, parent.transform.position.z);
                arrowTrans.LookAt(destPos);
            }
        }
        else
        {

            if (follow)
            {
                // While following, the projectile eases toward the player's position at its own
                // height, so it turns only in the horizontal plane.
                Vector3 destPos = new Vector3(Player.player.transform.position.x, arrowTrans.position.y, Player.player.transform.position.z);
                SlerpTowards(destPos, 10);
            }
            else if (returnBack)
            {
                //Return Back To PArent
                Vector3 parentPos = arrowTrans.position - parent.transform.position;
                float distToParent = parentPos.sqrMagnitude;
                Vector3 destPos = new Vector3(parent.transform.position.x, arrowTrans.position.y, parent.transform.position.z);

                // returnTimer only builds up here; nothing in this class reads it.
                returnTimer += Time.deltaTime;

                // Turning is capped at 6 radians per second, so a returning boomerang curves back
                // instead of snapping around. At 60 fps that is 0.1 rad per frame.
                RotTowards(destPos, 6);
            }


            if (!returnBack)
            {
                Vector3 Dist = arrowTrans.position - ogPos;
                float DistMagnitude = Dist.sqrMagnitude;

                // Squared distances are compared to avoid a square root; with travelDistance 27,
                // the turn-back happens beyond 729 squared units.
                if (DistMagnitude > travelDistance * travelDistance)
                {
                    returnBack = true;
                }
            }
        }

        // Every mode moves forward along its current facing at speed units per second in world
        // space, so steering only ever changes the rotation.
        arrowTrans.Translate(arrowTrans.forward * speed * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// Closes a fraction of the remaining angle each frame (frame time times rotSpeed), which gives
    /// an eased turn with no fixed maximum rate. The rotSpeed parameter hides the inherited field
    /// of the same name.
    /// </summary>
    public void SlerpTowards(Vector3 target, float rotSpeed = 10)
    {
        Vector3 direction = target - arrowTrans.position;

        Quaternion rotation = Quaternion.LookRotation(direction);

        arrowTrans.rotation = Quaternion.Slerp(arrowTrans.rotation, rotation, Time.deltaTime * rotSpeed);
    }

    public void RotTowards(Vector3 target, float rotSpeed = 10)
    {
        Vector3 direction = target - arrowTrans.position;

        // Vector3.RotateTowards takes its limit in radians, so this is the largest turn allowed
        // this frame.
        float maxRad = rotSpeed * Time.deltaTime;

        Vector3 newDirection = Vector3.RotateTowards(arrowTrans.forward, direction, maxRad, 0.0f);

        arrowTrans.rotation = Quaternion.LookRotation(newDirection);
    }

    private IEnumerator DelayCollisionCD()
    {
        collisionCD = true;
        yield return StartCoroutine(WaitForSecondsPausable(0.5f));
        collisionCD = false;
    }

    public override void OnTriggerEnter(Collider other)
    {
        // A hit counts only while damage is enabled and the player isn't rolling.
        if (canDamage && other.gameObject.CompareTag(Tags.Tag.Player.ToString()) && Player.player.GetPlayerAttack().GetCharState() != AsuraMove.CharacterState.Roll)
        {
            // With range invulnerability the projectile triggers evasion and is consumed.
            if (Player.player.GetAttribute().RangeInvul)
            {
                Player.player.EvasionTriggered(parent);
                gameObject.SetActive(false);
                return;
            }

            // On a normal evasion the projectile keeps flying but can no longer deal damage.
            if (Player.player.GetAttribute().GetEvasion())
            {
                canDamage = false;
                Player.player.EvasionTriggered(parent);
                return;
            }

            follow = false;

            Player.player.GetPlayerEffects().ArrowSlashHit(parent);

            // The MonkeyRangeBoss's projectile stuns instead of dealing HP damage.
            if(parent.GetUnitName() == EnemyEnums.EnemyEnum.MonkeyRangeBoss)
            {
                Player.player.GetPlayerEffects().Stun(parent);
            }
            else
            {
                if (!parent.IsBoss())
                    Player.player.HPLoss(parent, parent.GetDamage(), attackType, arrowTrans.position - Player.player.transform.position, 3, 1);
                else
                    Player.player.HPLoss(parent, parent.GetDamage(), attackType, arrowTrans.position - Player.player.transform.position, 3, 1);
            }
        }

        // The projectile is caught only on its way back and only by the enemy that owns it;
        // special-homing projectiles never return.
        if (other.gameObject.tag == Tags.Tag.Enemy.ToString() && returnBack && other.GetComponent<Enemy>() == parent && !isSpecialHoming)
        {
            if(isGlaive)
            {
                GameObject hitPart = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GlaiveHitParticle);
                hitPart.transform.position = arrowTrans.position;
            }
            parent.ProjectileReturned();
            gameObject.SetActive(false);
        }

        if (isGlaive || isSpecialHoming)
        {
            // A bounce is still accepted when bounceCount is 0, which takes it to -1.
            if ((other.gameObject.tag == Tags.Tag.Wall.ToString() || other.gameObject.tag == Tags.Tag.Collision.ToString()) && bounceCount >= 0 && !collisionCD)
            {
                if(isGlaive)
                {
                    EnemySFX.sfx.GlaiveBounce(arrowTrans);
                    StartCoroutine(DelayCollisionCD());
                    HitParticle();
                }

                bounceCount -= 1;

                if(isSpecialHoming)
                {
                    Vector3 destPos = new Vector3(Player.player.transform.position.x, arrowTrans.position.y, Player.player.transform.position.z);

                    // Aims 2 units to one side of the player or the other, chosen by
                    // SystemRand(50), so the homing projectile approaches at an angle.
                    if (TelriTor.OgreUltis.SystemRand(50))
                    {
                        arrowTrans.LookAt(destPos + Player.player.transform.right * 2);
                    }
                    else
                    {
                        arrowTrans.LookAt(destPos - Player.player.transform.right * 2);
                    }
                }
                else
                {
                    arrowTrans.LookAt(new Vector3(Player.player.transform.position.x, arrowTrans.position.y, Player.player.transform.position.z));
                }
            }
        }
    }
    
}
