/*
 * Handles the player entering a room trigger. It advances tutorial states and reveals the room. If
 * the room's trigger is on, it closes the walls, opens the portals, pauses the game, assigns and
 * stops the player, starts the room and the next wave, and disables this room's triggers. Tutorial
 * rooms outside tutorial mode stop right after the reveal.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveTriggerBox : MonoBehaviour
{
    [SerializeField] private GameObject walls;
    [SerializeField] private List<GameObject> portals;
    [SerializeField] private List<GameObject> triggers;
    [SerializeField] private PathNode pNode;
    [SerializeField] private GameObject tpPoints;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(Tags.Tag.Player.ToString()))
        {
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.MeleeAttack, -1);
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Evasion, -1);
            TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.SwitchWeapons, -1);
            pNode.RevealRoom();
            // Returning here also skips the spell's room start effects at the end.
            if (pNode.GetRoomType() == RoomEnums.RoomType.Tutorial && !TutorialManager.tManager.IsTutorial())
            {
                return;
            }
            if(TutorialManager.tManager.IsTutorial())
            {
                WallsOn();
                foreach(GameObject t in triggers)
                {
                    t.SetActive(false);
                }
            }
            if (pNode.IsTriggerOn())
            {
                if (tpPoints != null)
                {
                    tpPoints.SetActive(true);
                }
                foreach (GameObject o in portals)
                {
                    o.SetActive(true);
                }
                WallsOn();
                // The state is set to Pause before the room and wave start, and it is not set back
                // to Running here.
                GameManager.gManager.SetGameState(GameStates.GameState.Pause);
                Player.player.SetPlayerRoom(pNode);
                Player.player.Stop(true);
                pNode.StartRoom();
                EnemyManager.eManager.AdvanceNextWave(pNode.GetRoomType());
                foreach (GameObject t in triggers)
                {
                    t.SetActive(false);
                }
            }
            if (pNode.IsShop())
            {
                foreach (GameObject t in triggers)
                {
                    t.SetActive(false);
                }
            }
            Player.player.GetSpell().RoomStartEffects();
        }
    }

    private void WallsOn()
    {
        // Any exception from enabling the walls is caught, so the rest of OnTriggerEnter still
        // runs.
        try
        {
            walls.SetActive(true);
        }
        catch
        {
            return;
        }
    }
}
