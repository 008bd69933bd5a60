/*
 * Draws the player's stamina bar from a fixed pool of piece markers. SetStamina reads the player's
 * stamina, clamps it to the pool size, and gives each piece an evenly spaced threshold. It shows
 * only the first pieces up to that count and sets the bar width from a per-count length table. It
 * runs on each enable after the bar's start position is restored.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stamina : OgreBehaviour {
    [SerializeField]
    [Header("Stamina Bar")]
    private int currentStamina;
    [SerializeField]
    private UISlider slider;
    [SerializeField]
    private List<int> sliderLengths;
    [SerializeField]
    private List<StaminaSlider> staminaPieces;
    private float pieceValue;

    [SerializeField]
    [Header("Animation")]
    private Animation stamina;
    [SerializeField]
    private TweenAlpha staminaFlashUI;
    Vector3 ogPos;

    void Awake(){
        ogPos = transform.localPosition;
    }

    public override void EnableMore(){
        transform.localPosition = ogPos;
        SetStamina();
    }

    /* PUBLICS */
    public void StaminaShake(){
        stamina.Play("StaminaShake");

        staminaFlashUI.ResetToBeginning();
        staminaFlashUI.PlayForward();
    }

    public void StaminaFlash(){
        foreach(StaminaSlider ss in staminaPieces){
            ss.Flash();
        }
    }

    public void SetStamina(){
        // The clamp keeps at least one piece, which keeps the division below and the table index
        // at or above 0.
        currentStamina = Mathf.Clamp(Player.player.GetAttribute().Stamina, 1, staminaPieces.Count);
        pieceValue = 1f/currentStamina;

        // Example: stamina 3 with 5 pieces gives thresholds 0.333, 0.667, about 1.0, then 1.333
        // and 1.667. SetValue caps the last three at 0.99, and pieces 3 and 4 are hidden.
        float val = pieceValue;
        foreach(StaminaSlider ss in staminaPieces){
            ss.SetValue(val);
            val += pieceValue;
        }
        
    
		for(int i = 0; i < staminaPieces.Count; i++) {
			if (i < currentStamina) {
				staminaPieces [i].gameObject.SetActive (true);
			} else {
				staminaPieces [i].gameObject.SetActive (false);
			}
		}

        // sliderLengths needs an entry for each stamina count from 1 up to the number of pieces.
        slider.foregroundWidget.width = sliderLengths[currentStamina-1];
    }
}
