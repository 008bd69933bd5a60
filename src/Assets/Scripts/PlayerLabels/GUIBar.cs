/*
 * Health bar that follows either a trap or an enemy on screen, projecting a point above the target
 * through the main camera into NGUI space each frame. SetBar picks the target, and TriggerOff and
 * ResetBar clear both targets and hide the bar. In the GameOver state the bar is parked far off
 * screen.
 */
using UnityEngine;

public class GUIBar : OgreBehaviour {
    [SerializeField]
    private Transform barTrans;

    [SerializeField]
    private UISlider slider;

    private Camera mainCam;
    private Camera nguiCam;

    /// <summary>
    /// Only one target is drawn: Update checks the trap first, and SetBar for one kind does not
    /// clear the other.
    /// </summary>
    private Enemy target1;
    private TrapBase target2;

    private void Awake()
    {
        mainCam = GameCam.cam.GetMainCam();
        nguiCam = GameObject.FindGameObjectWithTag(Tags.Tag.NGUIcam.ToString()).GetComponent<Camera>();

    }

    public override void MainMenuBehaviour()
    {
        ResetBar();
    }

    public void ResetBar()
    {
        target1 = null;
        target2 = null;

        gameObject.SetActive(false);
    }

    public void SetBar(TrapBase b)
    {
        NGUITools.SetActive(gameObject, true);
        target2 = b;
    }

    public void SetBar(Enemy e)
    {
        NGUITools.SetActive(gameObject, true);
        target1 = e;
    }

    /// <summary>
    /// True only when this bar tracks that exact trap, which lets callers find the bar to free.
    /// </summary>
    public bool TriggerOff(TrapBase b)
    {
        if (target2 != null)
        {
            if (target2 == b)
            {
                ResetBar();
                return true;
            }
        }

        return false;
    }

    public bool TriggerOff(Enemy b)
    {
        if (target1 != null)
        {
            if (target1 == b)
            {
                ResetBar();
                return true;
            }
        }
        return false;
    }

    public override void Update()
    {
        // In GameOver the bar is not updated but moved to (10000, 100000, 0), well outside the
        // view.
        if (GameManager.gManager.GetGameState() != GameStates.GameState.GameOver)
        {

            if (target2 != null)
            {
                slider.value = target2.GetHP();

                // Traps anchor one unit along their up; enemies use the offset their GUI reports.
                Vector2 nguiPos = mainCam.WorldToScreenPoint(target2.transform.position + (target2.transform.up * 1f));
                barTrans.transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
            }
            else if (target1 != null)
            {
                slider.value = target1.GetHPValue();

                Vector2 nguiPos = mainCam.WorldToScreenPoint(target1.transform.position + target1.GetGUI().GetHpBarPos());
                barTrans.transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
            }
        }
        else
        {
            barTrans.transform.position = new Vector3(10000f, 100000f, 0f);
        }
    }
}
