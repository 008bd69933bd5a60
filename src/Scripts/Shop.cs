/*
 * Makes a world object act as an interactive shop. Each running frame it measures the player's
 * distance and reads keyboard or gamepad input, then shows a pop-up tab or opens the armory for
 * the room's type. With a keyboard, FixedUpdate raycasts under the mouse against the Chest layer
 * to drive hover highlighting, and Update handles opening by right-click. With a gamepad, being
 * close shows the tab and a confirm press opens it. shopOpened is rewritten every running frame
 * from whether the player holds a shop, and it stops the shop from reopening; shop points are
 * handed out one at a time until EnableMore restores them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shop : OgreBehaviour
{
    [SerializeField] private PathNode room;

    private Transform shopTrans;
    private Transform playerTrans;
    private bool reached = false;

    public List<GameObject> snapPositions;

    //GUI
    private bool shopOpened = false;

    [SerializeField] [Header("Effects")] List<GameObject> enableShopGos;
    [SerializeField] [Header("Highlight")] GameObject highlightGo;

    [Header("ShopPoints")]
    [SerializeField] List<GameObject> shopPoints;

    bool hovered = false;

    public float distance = 1.5f;

    void Awake()
    {
        shopTrans = this.transform;
        // Player.player must already exist when Awake runs, because every later distance check
        // reads this cached transform.
        playerTrans = Player.player.transform;
    }

    public override void EnableMore()
    {
        // Reactivates every shop point, so all of them become available to GetShopPos again.
        foreach (GameObject go in shopPoints)
        {
            go.SetActive(true);
        }
    }

    public override void MainMenuBehaviour()
    {
        EnableMore();
    }

    public Transform GetShopPos()
    {
        // Hands out the first active point and deactivates it, so each call returns a different
        // point; once all are used it returns null until EnableMore runs.
        Transform posTrans = null;

        foreach (GameObject go in shopPoints)
        {
            if (go.activeInHierarchy == true)
            {
                posTrans = go.transform;

                go.SetActive(false);

                break;
            }
        }

        return posTrans;
    }

    public Transform GetNearestPoint()
    {
        // Starts at a squared distance of 1000, so only snap positions within about 31.6 units of
        // the player can be chosen; null is returned if none is that close or the list is empty.
        // Squared magnitudes keep the order of real distances without a square root.
        float newMag = 1000f;
        Transform nearest = null;

        foreach (GameObject snapGo in snapPositions)
        {
            Vector3 D = snapGo.transform.position - playerTrans.position;

            float mag = D.sqrMagnitude;

            if (mag < newMag)
            {
                nearest = snapGo.transform;

                newMag = mag;
            }
        }

        return nearest;
    }

    void OpenArmory()
    {
        // Acts only when the armory is closed, so presses while it is open do nothing.
        if (ArmoryUI.armory.IsOpen() == false)
        {
            Player.player.AssingGameShop(this);

            ArmoryUI.armory.OpenShopType(room.GetRoomType());

            Player.player.PlayIdle();

            EnemyManager.eManager.OpenArmory(true, false);
        }
    }

    private void HighlightGo(bool enable)
    {
        if (highlightGo != null)
        {
            highlightGo.SetActive(enable);
        }
    }

    public void CloseShop()
    {
        HighlightGo(false);
    }

    void FixedUpdate()
    {
        if (InputManager.input.IsKeyboard() && GameManager.gManager.GetGameState() == GameStates.GameState.Running)
        {
            // Bit mask with only the Chest layer's bit set, so the ray ignores every other layer.
            int layerM = 1 << (int)Layers.Layer.Chest;

            Ray ray = GameCam.cam.GetMainCam().ScreenPointToRay(Input.mousePosition);
            RaycastHit hitMain;

            if (Physics.Raycast(ray, out hitMain, 1000f, layerM))
            {
                // Hover counts only when this shop's own transform is hit.
                if (hitMain.transform == this.transform)
                {
                    hovered = true;

                    OpenTab();

                    HighlightGo(true);
                }
            }
            else
            {
                // The pop-up is closed only on the frame the hover ends, not on every frame
                // without a hit.
                if (hovered)
                {
                    ArmoryUI.armory.ShopPopUpClose();
                }

                hovered = false;

                HighlightGo(false);
            }
        }
        else
        {
            // The highlight stays off for gamepad input or when the game is not running.
            HighlightGo(false);
        }
    }

    void OpenTab()
    {
        if (room != null)
        {
            // Blacksmith rooms get their own tab and every other room type uses the shop pop-up;
            // nothing opens without a room.
            if (room.GetRoomType() == RoomEnums.RoomType.BlackSmith)
            {
                ArmoryUI.armory.BlackSmithOpen();
            }
            else
            {
                ArmoryUI.armory.ShopPopUpOpen();
            }
        }
    }

    public override void Update()
    {
        if (GameManager.gManager.GetGameState() ==  GameStates.GameState.Running)
        {
            // Between 2 and 3 units the pop-up closes and the player's shop is cleared; within 2
            // units a gamepad shows the tab; beyond 3 units neither happens.
            if (Vector3.Distance(shopTrans.position, playerTrans.position) < 3f)
            {
                if (Vector3.Distance(shopTrans.position, playerTrans.position) < 2f)
                {
                    if (InputManager.input.IsKeyboard() == false)
                    {
                        if (shopOpened == false)
                        {
                            OpenTab();
                        }
                    }
                }
                else
                {
                    if (InputManager.input.IsKeyboard() == false)
                    {
                        ArmoryUI.armory.ShopPopUpClose();
                    }

                    Player.player.GetPlayerInput().SetShop(null);
                }
            }

            if (InputManager.input.IsKeyboard())
            {
                if (shopOpened == false && InputManager.input.GetProcess().IsRightClick(true) && Vector3.Distance(shopTrans.position, playerTrans.position) < 2f)
                {
                    int layerM = 1 << (int)Layers.Layer.Chest;

                    Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitMain;

                    if (Physics.Raycast(ray, out hitMain, 1000f, layerM))
                    {
                        // The hit is accepted by its Shop tag.
                        if (hitMain.transform.CompareTag(Tags.Tag.Shop.ToString()))
                        {
                            Player.player.GetPlayerInput().SetShop(this);

                            OpenArmory();
                        }
                    }
                }
            }
            else
            {
                // Gamepad path: a confirm press within 2 units opens the armory if this shop is
                // not already open.
                if (Vector3.Distance(shopTrans.position, playerTrans.position) < 2f && shopOpened == false && InputManager.input.GetProcess().IsConfirm())
                {
                    Player.player.GetPlayerInput().SetShop(this);

                    OpenArmory();
                }
            }

            if (Player.player != null)
            {
                // Refreshes the effect objects and shopOpened from whether the player currently
                // holds a shop.
                EnableShop(Player.player.GetShopTrans() != null);
            }
        }
    }

    void EnableShop(bool enable)
    {
        foreach (GameObject go in enableShopGos)
        {
            go.SetActive(enable);
        }

        // shopOpened follows the enable flag, and Update reads it so the tab and armory are not
        // reopened.
        shopOpened = enable;
    }
}
