/*
 * Keeps a speech box floating over a world-space target by projecting a point above the target
 * through the main camera and back out through the NGUI camera every frame. It also reports
 * whether the typewriter is still revealing text. ActivateDialog picks the target and shows the
 * box, and Update relies on both the cameras cached in Awake and a target already being set.
 */
using UnityEngine;

public class DialogBox : OgreBehaviour
{
    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private TypewriterEffect typeWriter;

    protected Transform target;

    [SerializeField]
    private bool isPlayer;

    protected Camera mainCam;
    protected Camera nguiCam;
    protected Transform dialogTrans;

    [SerializeField]
    protected float offset = 2f;

    private void Awake()
    {
        mainCam = GameCam.cam.GetMainCam();
        nguiCam = GameObject.FindGameObjectWithTag(Tags.Tag.NGUIcam.ToString()).GetComponent<Camera>();
        dialogTrans = transform;

    }

    /// <summary>
    /// False when the box is hidden or has no typewriter, so an inactive box never counts as
    /// typing.
    /// </summary>
    public bool IsTyping()
    {
        if (gameObject.activeInHierarchy)
        {
            if (typeWriter != null)
            {
                return typeWriter.isActive;
            }

            return false;
        }

        return false;
    }

    public void Complete()
    {
        Debug.Log("Complete");
        if (typeWriter != null)
        {
            typeWriter.Finish();
        }
    }

    /// <summary>
    /// A player box always follows the player and ignores t; otherwise a null t keeps whichever
    /// target was set last.
    /// </summary>
    public virtual void ActivateDialog(Transform t)
    {
        if (isPlayer)
        {
            target = Player.player.transform;
        }
        else
        {
            if (t != null)
            {
                target = t;
            }
        }

        gameObject.SetActive(true);
    }

    public virtual void DeactivateDialog()
    {
        gameObject.SetActive(false);
    }

    public override void Update()
    {
        // The anchor sits offset units along the target's up. With the default 2 and an upright
        // target at (0,0,0), the projected point is (0,2,0).
        Vector2 nguiPos = mainCam.WorldToScreenPoint(target.position + (target.up * offset));
        dialogTrans.position = nguiCam.ScreenToWorldPoint(nguiPos);
    }


}
