/*
 * One marker on the stamina bar. It holds a threshold set by Stamina.SetStamina. While the game is
 * running or in a cutscene, it turns its highlight on once the slider reaches that threshold and
 * off below it. It also plays the alpha and scale flash at each change.
 */
using UnityEngine;


public class StaminaSlider : OgreBehaviour {
    [Header("Animation")]
    [SerializeField]
    private GameObject highlight;
    [SerializeField]
    private TweenAlpha flash;
    [SerializeField]
    private TweenScale tween;

    [SerializeField]
    [Header("Misc")]
    private float value;
    [SerializeField]
    private UISlider staminaSlider;

    public override void Update(){
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Running || GameManager.gManager.GetGameState() == GameStates.GameState.CutScene){
            Animate();
        }
    }

    /* PUBLIC */
    public void SetValue(float _val){
        value = _val;
        // The cap lets a full slider still reach the top marker, even when the summed fractions
        // land slightly above 1.
        if(value >= 1){
            value = 0.99f;
        }
    }
    public void Flash(){
        flash.ResetToBeginning();
        flash.PlayForward();

        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /* PRIVATE */
    private void Animate(){
        // The activeInHierarchy checks make the flash fire only when the highlight state actually
        // changes, not every frame.
        if(staminaSlider.value < value){
            if(highlight.activeInHierarchy){
                Flash();
                highlight.SetActive(false);
            }
        }
        else{
            if(!highlight.activeInHierarchy){
                Flash();
                highlight.SetActive(true);
            }
        }
    }
}
