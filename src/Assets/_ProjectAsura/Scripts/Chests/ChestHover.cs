/*
 * Shows a highlight and a chest pop-up while the player is aiming at this chest. With keyboard
 * input, each physics step casts a ray from the main camera through the mouse position; otherwise
 * it asks the player's input for the chest it currently targets. Open turns the highlights on and
 * passes the chest type and transform to UIManager. Close turns them off and clears the pop-up
 * only if this chest had opened it.
 */
using UnityEngine;

public class ChestHover : OgreBehaviour
{
    [SerializeField] private ChestDrop chest;

    [SerializeField] private GameObject highLight;
    [SerializeField] private GameObject highlightChest;

    private Transform playerTrans;

    private bool hovered;

    private void Awake()
    {
        playerTrans = Player.player.transform;
    }

    private void FixedUpdate()
    {
        if(InputManager.input.IsKeyboard())
        {
            if ((highLight != null) && Camera.main != null)
            {
                // The mask has only the Chest layer's bit set, so colliders on other layers are
                // ignored by the raycast.
                int layerMask = 1 << (int)Layers.Layer.Chest;
                Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(cameraRay, out hit, 1000, layerMask))
                {
                    // The ray may hit a different chest, so only a hit on this object's own
                    // transform opens it.
                    if (hit.transform == transform)
                    {

                        Open();
                    }
                    else
                    {
                        Close();
                    }
                }
                else
                {
                    Close();
                }

            }
        }
        else
        {
            if(Player.player.GetPlayerInput().GetChest() == chest && !InputManager.input.IsKeyboard())
            {
                Open();
            }
            else
            {
                Close();
            }
        }
    }

    void Open()
    {
        highLight.SetActive(true);

        if(highlightChest != null)
            highlightChest.SetActive(true);

        hovered = true;
        UIManager.manager.ChestPopUp(chest.GetChestType(), transform);
    }

    void Close()
    {
        highLight.SetActive(false);

        if (highlightChest != null)
            highlightChest.SetActive(false);

        // The hovered flag clears the pop-up once, and only from the chest that showed it, so one
        // chest closing won't hide another's pop-up.
        if (hovered)
        {
            UIManager.manager.ChestPopUp(ChestDrop.ChestType.None, null);
        }
        hovered = false;
    }
}
