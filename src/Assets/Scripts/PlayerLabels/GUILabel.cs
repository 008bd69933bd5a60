/*
 * Base for floating labels. Awake caches the main and NGUI cameras, Update maps a world point into
 * NGUI space, and LabelTimer hides the label after a delay. A label either follows targetTrans or,
 * when that is null, stays at the stored pos. EnableMore starts the timer, ResetTimer restarts it,
 * and ResetLabel deactivates the object, while subclasses override the empty SetLabel overloads to
 * fill in text and position.
 */
using UnityEngine;
using System.Collections;

public class GUILabel : OgreBehaviour
{
    [Header("Atlas")]
    [SerializeField]
    protected UIAtlas runeAtlas;

    [SerializeField]
    protected UIAtlas itemAtlas;

    [Header("GUI")]
    [SerializeField]
    protected Transform labelTrans;
    [SerializeField]
    protected UILabel label;
    [SerializeField]
    protected TweenAlpha tAlpha;

    protected Camera mainCam;
    protected Camera nguiCam;
    protected Vector3 pos;
    protected Transform targetTrans;
    protected Vector3 offset;

    protected float duration;
    protected float timer;

    [SerializeField]
    [Header("Debug")]
    protected Statuses.Status curStatus;

    /// <summary>
    /// World units between stacked labels for each index step; index 3 gives 2.25.
    /// </summary>
    protected float indexMultiplier = 0.75f;

    private void Awake()
    {
        mainCam = GameCam.cam.GetMainCam();
        nguiCam = GameObject.FindGameObjectWithTag(Tags.Tag.NGUIcam.ToString()).GetComponent<Camera>();

    }

    public override void MainMenuBehaviour()
    {
        ResetLabel();
    }

    public virtual void ResetLabel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// These empty overloads let a caller hold any label as a GUILabel; only a subclass that
    /// overrides one of them does anything.
    /// </summary>
    public virtual void SetLabel(Statuses.Status status, Transform trans)
    {
    }

    public virtual void SetLabel(string status, Transform trans)
    {
    }

    public virtual void SetLabel(Statuses.Status status, Transform trans, int index)
    {
    }

    public virtual void SetLabel(string status, Transform trans, int index)
    {
    }

    public override void EnableMore()
    {
        StartCoroutine(LabelTimer());
    }

    /// <summary>
    /// StopAllCoroutines also stops a running Fade, so a label that was fading stays alive for the
    /// new duration.
    /// </summary>
    public virtual void ResetTimer(float _duration)
    {
        duration = _duration;
        StopAllCoroutines();
        StartCoroutine(LabelTimer());
    }

    /// <summary>
    /// A label with no target never matches, so position-only labels are not removed this way.
    /// </summary>
    public bool RemoveLabel(Transform t)
    {
        if (targetTrans != null)
        {
            if (targetTrans == t)
            {
                ResetLabel();
                return true;
            }
        }

        return false;
    }

    public virtual void TriggerFade()
    {

    }

    /// <summary>
    /// The default lifetime is 1.75 scaled seconds, whatever duration holds.
    /// </summary>
    protected virtual IEnumerator LabelTimer()
    {


        yield return new WaitForSeconds(1.75f);

        ResetLabel();

    }

    /// <summary>
    /// Waits as long as the alpha tween lasts, counting only while the game runs, then hides the
    /// label.
    /// </summary>
    protected virtual IEnumerator Fade()
    {
        yield return StartCoroutine(WaitForSecondsPausable(tAlpha.duration));

        ResetLabel();

    }

    public override void Update()
    {
        if (targetTrans == null)
        {
            Vector2 nguiPos = mainCam.WorldToScreenPoint(pos);
            labelTrans.transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
        }
        else
        {
            Vector2 nguiPos = mainCam.WorldToScreenPoint(targetTrans.position);
            labelTrans.transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
        }
    }

    /// <summary>
    /// Time is counted only in the Running or CutScene states. A 2-second wait with 1 second spent
    /// in another state takes 3 seconds in all.
    /// </summary>
    public override IEnumerator WaitForSecondsPausable(float numberOfSeconds)
    {
        float t = 0;
        while (t < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene)
            {
                t += Time.deltaTime;
            }

            yield return null;
        }
    }

    public Statuses.Status GetStatus()
    {
        return curStatus;
    }

    public bool isActive()
    {
        return gameObject.activeInHierarchy;
    }
}
