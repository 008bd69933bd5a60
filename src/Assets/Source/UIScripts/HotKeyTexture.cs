/*
 * Shows a key's prompt as a sprite when the input manager has a texture for it, or as text when it
 * does not. It rechecks once a second and redraws only when the input source changes.
 */
using UnityEngine;
using System.Collections;

public class HotKeyTexture : OgreBehaviour {
    [Header("Fields")]
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UISprite texture;

    [Header("Input")]
    [SerializeField]
    private InputSources.Key assignedKey;
    [SerializeField]
    private InputSources.InputSource preSource = InputSources.InputSource.None;

    public override void EnableMore(){
        StopAllCoroutines();
        // Resetting the remembered source makes the first check redraw, unless the current source
        // is itself None.
        preSource = InputSources.InputSource.None;
        StartCoroutine(CheckHotKeyTexture());
    }

    private IEnumerator CheckHotKeyTexture(){
        LoadTexture();
        yield return new WaitForSeconds(1f);
        // Each run schedules the next, so the check repeats every second while enabled.
        StartCoroutine(CheckHotKeyTexture());
    }

    private void LoadTexture(){
        if(preSource != InputManager.input.GetCurrentSource()){
            string p = InputManager.input.GetTextureName(assignedKey);
            // An empty texture name means no sprite exists for this key on the current source. The
            // key's name is shown as text instead, and the sprite is hidden by zero alpha.
            if(p == string.Empty){
                label.text = InputManager.input.GetKeyNameStr(assignedKey);
                texture.alpha = 0; 
            }
            else{
                texture.spriteName = p;
                texture.alpha = 1;
                label.text = string.Empty;
            }
            preSource = InputManager.input.GetCurrentSource();
        }
    }
}
