/*
 * Visual feedback for a trap object. HitFlash briefly swaps the main texture of every material on
 * two renderer lists for a flash texture loaded from Resources. It then restores each list's own
 * default texture and re-applies the turret outline state from the trap. The flash flag keeps
 * flashes from overlapping and blocks outline changes until the flash finishes. RenderToggle
 * separately shows or hides the break renderers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hover : MonoBehaviour {
    public List<Renderer> renderList;
    public List<Renderer> renderList2;

    public Shader hoverShader;
    public Shader resetShader;

    public TrapBase levelTrap;

    bool highlight;
    bool flash;
    Texture flashTex;
    public Texture defaultTex;
    public Texture defaultTex2;

    public List<Renderer> breakList;

    void Start(){
        flashTex = Object.Instantiate(Resources.Load("hitFreeze")) as Texture;
    }

    public void RenderToggle(bool enable){
        foreach(Renderer r in breakList){
            r.enabled = enable;
        }
    }

    public void HitFlash(){
        // A second hit during an active flash is ignored rather than starting another coroutine.
        if(flash){return;}
        flash = true;
        StartCoroutine(Flash());
    }
    private IEnumerator Flash(){
        foreach(Renderer r in renderList){
            for(int i = 0; i < r.materials.Length; i++){
                r.materials[i].mainTexture = flashTex;
            }
        }
        foreach(Renderer r in renderList2){
            for(int i = 0; i < r.materials.Length; i++){
                r.materials[i].mainTexture = flashTex;
            }
        }
        yield return new WaitForSeconds(0.1f);
        foreach(Renderer r in renderList){
            for(int i = 0; i < r.materials.Length; i++){
                r.materials[i].mainTexture = defaultTex;
            }
        }
        foreach(Renderer r in renderList2){
            for(int i = 0; i < r.materials.Length; i++){
                r.materials[i].mainTexture = defaultTex2;
            }
        }
        // The flag is cleared before calling Ready, because Ready returns early while a flash is
        // in progress.
        flash = false;
        if(levelTrap != null){
            Ready(levelTrap.IsCurrentTrapActive());
        }
    }

    public void Ready(bool enable){
        if(flash){return;}
        // Outlines apply only to turret traps; any other trap type, or no trap, leaves materials
        // untouched.
        if(levelTrap == null || levelTrap.GetObType() != TrapBase.ObstacleType.Turret){
            return;
        }

        // Only renderList gets the outline shader and its colour, outline colour and width;
        // renderList2 is not outlined.
        if(enable){
            foreach(Renderer r in renderList){
                r.material.shader = hoverShader;
                r.material.SetColor("_Color", Color.white);
                r.material.SetColor("_OutlineColor", new Color(1, 0, 0, 0.5f));
                r.material.SetFloat("_Outline", 0.001f);
            }
        }
        else{
            foreach(Renderer r in renderList){
                r.material.shader = resetShader;
            }
        }
    }

    public bool IsHovered(){
        return highlight;
    }
    /// <summary>
    /// Shows or hides the trap's HP bar when a trap is assigned; enabling also sets the flag that
    /// IsHovered reports.
    /// </summary>
    private void HightLight(bool enable){
        if(levelTrap != null){
            levelTrap.LoadHpBar(enable);
        }

        if(enable){
            
            highlight = true;
        }
        else{
        }
    }
}
