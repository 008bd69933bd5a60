using UnityEngine;

///creates a collider to signal Asura is close to the next room - gamehud
public class TutorialCollider : OgreBehaviour {
    bool collided;
    [SerializeField]
    UnityEngine.Transform target;
    [SerializeField]
    bool onlyCamera;

    public override void EnableMore () {
        collided = false;
    }

    ///if an object is entered with this trigger
    void OnTriggerEnter(Collider other) {
        if(TutorialManager.tManager.IsTutorial() && !collided
            && other.gameObject.CompareTag(Tags.Tag.Player.ToString())) {
            //enter the gamehud room - makes the door stagger and lets the player into the new room
            collided = true;
            if(!onlyCamera)
                TutorialManager.tManager.IncrementState();
            GameCam.cam.SetTarget(target);
        }
    }
}
