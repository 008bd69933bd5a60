/*
 * Floor preset that extends the base lighting preset with fog colour, mode, density and start and
 * end distances, applied to RenderSettings after the base TurnOn.
 */
using UnityEngine;

[System.Serializable]
public class FloorLightSettings : FloorLightBaseSettings
{
    #region Fog Settings
    
    [Header("Fog Settings")]
    [SerializeField]
    public Color fogColor;
    [SerializeField]
    public FogMode fogMode;
    [SerializeField]
    public float fogDensity;
    [SerializeField]
    public float fogStart;
    [SerializeField]
    public float fogEnd;

    #endregion
    public override void TurnOn()
    {
        // Base first, so the ambient values and objects are set before the fog values. Whether fog
        // shows at all depends on RenderSettings.fog, which LevelManager sets.
        base.TurnOn();
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogMode = fogMode;
        RenderSettings.fogEndDistance = fogEnd;
        RenderSettings.fogStartDistance = fogStart;
        RenderSettings.fogDensity = fogDensity;
    }

    public override void TurnOff()
    {
        base.TurnOff();
    }
}
