/*
 * Bridges mouse events to the OgreButton on the same object: hovering records it as the UI
 * manager's current button and, in mouse control mode, selects it or resets focus, while a click
 * runs its Event only when keyboard input is active and the game is neither in UI transit nor
 * loading.
 */
using UnityEngine;

public class MouseInteract : OgreBehaviour
{
    private OgreButton button;

    public void Awake ()
    {
        button = GetComponent<OgreButton> ();
    }

    void OnClick ()
    {
        //Is In Game
        if (InputManager.input.IsKeyboard() && GameManager.gManager.GetGameState () != GameStates.GameState.UITransit && GameManager.gManager.GetGameState () != GameStates.GameState.Loading)
            button.Event ();
    }

    void OnHover (bool isOver)
    {
        if (isOver)
            UIManager.manager.SetCurrentButton (button);
        else
            UIManager.manager.SetCurrentButton (null);

        if (InputManager.input.GetPCControl () == InputSources.PCControl.Mouse)
        {
            if (isOver)
                button.Select ();
            else
                EventManager.eManager.FocusReset ();
        }
    }
}
