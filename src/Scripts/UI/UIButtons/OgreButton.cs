/*
 * Base class for menu buttons. Select first clears focus through UnSelectAll, then shows the
 * selection object, turns the label red and plays the scale tween; UnSelect reverses these steps.
 * While enabled, each button subscribes UnSelect to EventManager.focus and removes it again in
 * DisableMore. Navigation picks the nearest object tagged OgreButton within 45 degrees of the
 * input direction. Subclasses override Event, ProcessInput, CheckButtonActivation and the other
 * virtual members to give each button its behaviour.
 */
using UnityEngine;

public class OgreButton : OgreBehaviour
{
    /// <summary>
    /// Buttons with this set take focus on enable when highlighting is allowed, on keyboard
    /// control, and when input switches away from the keyboard.
    /// </summary>
    [Header ("Focus")]
    public bool defaultFocus;

    //Base TWEEN COMPONENTS

    [SerializeField]
    [Header ("Tween")]
    protected TweenScale scale;

    /// <summary>
    /// Press tween; when it is set, tAlpha must also be assigned, because ButtonScale toggles it.
    /// </summary>
    [Header ("Press Tween")]
    public TweenScale tScale;
    [SerializeField]
    GameObject tAlpha;

    [Header ("HighLight")]
    public UILabel buttonLabel;
    public GameObject buttonSelection;

    [Header ("Highlight")]
    public GameObject buttonHighlight;

    //When who control is transferred
    [Header ("UI FLow")]
    public OgreButton transferControl;

    /// <summary>
    /// Subclasses branch on this value to choose each press action and match it against their
    /// menu's current ID.
    /// </summary>
    [Header ("ID")]
    public int buttonID;

    void Awake ()
    {
        Init ();
    }

    /// <summary>
    /// Adds MouseInteract if it is absent, so every button gets hover and click handling, and tags
    /// the object OgreButton unless it is tagged IgnoreButton; only tagged objects are found by
    /// NearestNode.
    /// </summary>
    protected void Init ()
    {
        //ADD COMPONENT
        if (GetComponent<MouseInteract> () == null)
            gameObject.AddComponent<MouseInteract> ();

        //Controls MOUSE CONTROLS BUTTONS
        if (gameObject.tag != Tags.Tag.IgnoreButton.ToString ())
            gameObject.tag = Tags.Tag.OgreButton.ToString ();
    }
        
    public override void EnableMore ()
    {
        if (scale != null)
        {
            scale.ResetToBeginning ();
            // Setting value to from snaps the scale back at once instead of leaving the old size
            // until the tween runs.
            scale.value = scale.from;
        }

        // Unselecting first means a re-enabled button never keeps a stale highlight before default
        // focus is applied.
        UnSelect ();

        if (defaultFocus && InputManager.input.CanHighlightButton ())
            Select ();

        EventManager.focus += UnSelect;
    }

    public override void InputChanged ()
    {
        if (InputManager.input.IsKeyboard())
            UnSelectAll ();
        else if (defaultFocus)
            Select ();
    }

    public void ButtonScale()
    {
        if (tScale != null)
        {
            tScale.ResetToBeginning ();
            tScale.PlayForward ();

            // Deactivating and then reactivating tAlpha makes Unity run its disable and enable
            // callbacks again, restarting whatever starts on activation.
            tAlpha.SetActive (false);
            tAlpha.SetActive (true);
        }
    }

    public override void KeyboardControl ()
    {
        if (defaultFocus)
            Select ();
    }

    public void EnableHighlight (bool enable)
    {
        if (buttonHighlight != null)
        {
            buttonHighlight.SetActive (enable);
        }
    }

    public override void DisableMore ()
    {
        // Hands focus to transferControl when that target is active and highlighting is allowed,
        // so controller users keep a selection.
        if (transferControl != null && transferControl.gameObject.activeInHierarchy && InputManager.input.CanHighlightButton ())
            transferControl.Select ();

        EventManager.focus -= UnSelect;
        EnableHighlight (false);
    }

    public virtual void Reload (bool open = false)
    {
        
    }

    public virtual bool IsValid ()
    {
        return false;
    }

    public virtual bool CanMove ()
    {
        return false;
    }

    /// <summary>
    /// Clears focus on every button first, then highlights this one; subclasses that call
    /// base.Select before their own work rely on this order.
    /// </summary>
    public virtual void Select ()
    {
        //Unselect
        UnSelectAll ();

        if (UISFX.sfx != null)
            UISFX.sfx.Navigate ();

        //Select Button
        if (buttonSelection != null)
            buttonSelection.SetActive(true);

        //Highlight label red when selected
        if (buttonLabel != null)
            buttonLabel.color = Color.red;

        //Register input
        InputManager.input.RegisterInput ();

        if (scale != null)
            scale.PlayForward ();
    }

    public void ButtonSelect (bool enable)
    {
        if (buttonSelection != null)
            buttonSelection.SetActive (enable);
    }

    public virtual void UnSelect ()
    {
        //UnSelect Button
        if (buttonLabel != null)
            buttonLabel.color = Color.white;

        if (buttonSelection != null)
            buttonSelection.SetActive (false);

        // Input buttons are reset only in PC mouse mode; the null check covers calls made before
        // InputManager exists.
        if (InputManager.input != null && InputManager.input.IsKeyboard() && InputManager.input.GetPCControl () == InputSources.PCControl.Mouse)
            InputManager.input.ResetButtons ();

        if (scale != null)
            scale.PlayReverse ();
    }

    public int GetButtonID ()
    {
        return buttonID;
    }

    public virtual void Event ()
    {

    }

    public virtual void Event (float val)
    {
    }

    /// <summary>
    /// By default a button is always active; subclasses override this to grey out or gate a button.
    /// </summary>
    public virtual bool CheckButtonActivation ()
    {
        return true;
    }

    protected virtual void ProcessInput ()
    {
        if (!InputManager.input.CanTakeInput ())
            return;
        
        float horizontal = InputManager.input.GetAxis ().GetHorizontal ();
        float vertical = InputManager.input.GetAxis ().GetVertical ();

        float dpadX = InputManager.input.GetAxis ().GetDpadX ();
        float dpadY = InputManager.input.GetAxis ().GetDpadY ();

        // Analog axes take priority over the d-pad when both are non-zero.
        if (horizontal != 0f || vertical != 0f || dpadX != 0 || dpadY != 0) {
            OgreButton button = null;

            if (horizontal != 0f || vertical != 0f)
                button = NearestNode (new Vector3 (horizontal, vertical, 0f));
            else if (dpadX != 0f || dpadY != 0)
                button = NearestNode (new Vector3 (dpadX, dpadY, 0f));
            
            if (button != null)
                button.Select ();
        }
    }

    protected void UnSelectAll ()
    {
        EventManager.eManager.FocusReset ();
    }

    /// <summary>
    /// Returns the closest tagged button, other than this object, that lies within 45 degrees of
    /// the input direction, or null if none qualifies. For example, with input (1,0,0), a button 2
    /// units right and 0.5 up is about 14 degrees off and qualifies, while one 1 right and 2 up is
    /// about 63 degrees off and is skipped.
    /// </summary>
    protected virtual OgreButton NearestNode(Vector3 input)
    {
        GameObject[] buttons = GameObject.FindGameObjectsWithTag (Tags.Tag.OgreButton.ToString());
        // Starting distance, so buttons 999 units or more away are never chosen.
        float dis = 999f;
        OgreButton but = null;

        for (int i = 0; i < buttons.Length; i++) {
            Vector3 direction = buttons [i].transform.position - transform.position;

            //GET THE ANGLE MAKE SURE IT IS WITHIN VALUES
            float angle = Vector3.Angle (direction, input);
            float distance = Vector3.Distance(transform.position, buttons [i].transform.position);

            if (distance < dis && angle <= 45f && buttons [i] != gameObject) {
                dis = distance;
                // A tagged object without an OgreButton component yields null here; callers check
                // the result before selecting it.
                but = buttons [i].GetComponent<OgreButton> ();
            }
        }

        return but;
    }
}
