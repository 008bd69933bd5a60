/*
 * Switches HUD button prompts between keyboard and controller sets. When enabled, it refreshes the
 * skill buttons and starts a check that runs again every 0.25 seconds. Each check repositions the
 * events panel for the current input, shows the matching prompt icons, and shows the matching name
 * labels only in the spawn room on floor 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDUpdate : OgreBehaviour {
    [SerializeField]
    private List<GameObject> keyboard;
    [SerializeField]
    private List<GameObject> controller;

    [Header("UI Name")]
    [SerializeField]
    private List<GameObject> keyboardUI;
    [SerializeField]
    private List<GameObject> controllerUI;

    [Header("Events")]
    [SerializeField]
    private Transform eventTrans;

    public override void InputChanged(){
        if(InputManager.input.IsKeyboard()){
            // The keyboard layout sets the events panel higher (y 760) than the controller layout
            // (y 650).
            eventTrans.localPosition = new Vector3(-1050f, 760f, 0);
        }
        else{
            eventTrans.localPosition = new Vector3(-1050f, 650f, 0);
        }
    }
    public override void EnableMore(){
        Player.player.GetSkills().RefreshButtons();
        
        // DelayCheck schedules itself again, so stopping coroutines first keeps each re-enable
        // from adding a second polling chain.
        StopAllCoroutines();
        StartCoroutine(DelayCheck());
    }
    private IEnumerator DelayCheck(){
        yield return new WaitForSeconds(0.25f);

        InputChanged();

       if(InputManager.input.IsKeyboard()){
            foreach(GameObject go in keyboard){
                go.SetActive(true);
            }
            foreach(GameObject go in controller){
                go.SetActive(false);
            }
        }
        else{
            foreach(GameObject go in keyboard){
                go.SetActive(false);
            }
            foreach(GameObject go in controller){
                go.SetActive(true);
            }
        }

       // Outside the spawn room, or on any other floor, both name label sets are hidden regardless
       // of input.
       if(IsInSpawnRoom() && LevelManager.levelManager.GetFloorNumber() == 1){
            if(InputManager.input.IsKeyboard()){
                foreach(GameObject go in keyboardUI){
                    go.SetActive(true);
                }
                foreach(GameObject go in controllerUI){
                    go.SetActive(false);
                }
            }
            else{
                foreach(GameObject go in keyboardUI){
                    go.SetActive(false);
                }
                foreach(GameObject go in controllerUI){
                    go.SetActive(true);
                }
            }
        }
        else{
            foreach(GameObject go in keyboardUI){
                go.SetActive(false);
            }

            foreach(GameObject go in controllerUI){
                go.SetActive(false);
            }
        }

        // Restarts the check, so polling continues until StopAllCoroutines runs or the object is
        // disabled.
        StartCoroutine(DelayCheck());
    }
    private bool IsInSpawnRoom(){
        Vector3 playerPos = Player.player.transform.position;
        Vector3 targetPos = new Vector3(0f, 0.5f, 0f);

        // The spawn room is anything within 5 units of (0, 0.5, 0); for example, a player at (3,
        // 0.5, 3) is about 4.24 away and counts.
        if(Vector3.Distance(playerPos, targetPos) < 5f){
            return true;
        }

        return false;
    }
}
