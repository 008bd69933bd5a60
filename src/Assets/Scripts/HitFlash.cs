using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Briefly swaps the listed renderers to the flash material, then restores their defaults, whenever
/// Hit or EnableMore runs.
/// </summary>
public class HitFlash : OgreBehaviour
{
    [Header("Renders")]
    [SerializeField] private List<Renderer> renderList = null;
    [Header("Materials")]
    [SerializeField] private Material flashMat = null;
    /// <summary>
    /// Matched by index to renderList: entry i restores renderer i, so it needs at least
    /// renderList.Count entries.
    /// </summary>
    [SerializeField] private List<Material> defaultMat = null;

    public override void EnableMore()
    {
        Hit();
    }
    public void Hit()
    {
        // Each call starts its own coroutine, so an earlier flash can restore the defaults while a
        // later one is still waiting.
        StartCoroutine(Flash());
    }
    private IEnumerator Flash()
    {
        foreach (Renderer r in renderList) {
            for (int i = 0; i < renderList.Count; ++i) {
                r.material = flashMat;
            }
        }
        // Scaled time, so the flash holds longer when Time.timeScale is zero.
        yield return new WaitForSeconds(0.1f);
        foreach (Renderer r in renderList) {
            for (int i = 0; i < renderList.Count; ++i) {
                renderList[i].material = defaultMat[i];
            }
        }
    }
}
