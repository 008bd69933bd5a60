/*
 * Per-floor lighting preset: TurnOn copies the ambient colours, mode and optional skybox into
 * RenderSettings and activates the floor's player light, light and fog-of-war objects. TurnOff
 * only deactivates those objects.
 */
using UnityEngine;
using UnityEngine.Rendering;

[System.Serializable]
public class FloorLightBaseSettings
{
	#region Floor Game Objects

	[SerializeField, Header("Light & Fog Gamobjects")]
	public GameObject playerLight;
	[SerializeField]
	public GameObject light;
	[SerializeField]
	public GameObject fogOfWar;

	#endregion

	#region Ambient Settings

	[SerializeField, Header("Ambient Settings")]
	public AmbientMode ambientMode;
	[SerializeField]
	public Color ambientLight;
	[SerializeField, Header("For Gradient Only")]
	public Color equatorColor;
	[SerializeField]
	public Color groundColor;
	[SerializeField, Header("For SkyBox Only")]
	public Material skyBoxMaterial;

	#endregion

	#region Resources Load and Unload

	public virtual void TurnOn()
	{
		// ambientLight is written to both ambientLight and ambientSkyColor, so the flat colour and
		// the gradient's sky colour always match.
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.ambientMode = ambientMode;
		RenderSettings.ambientSkyColor = ambientLight;
		RenderSettings.ambientEquatorColor = equatorColor;
		RenderSettings.ambientGroundColor = groundColor;

		// The skybox is swapped only in Skybox mode; otherwise the previous RenderSettings.skybox
		// stays in place.
		if (skyBoxMaterial != null && ambientMode == AmbientMode.Skybox)
			RenderSettings.skybox = skyBoxMaterial;

		if (playerLight != null)
			playerLight.SetActive(true);
		
		if(light != null)
			light.SetActive(true);
		
		if (fogOfWar != null)
			fogOfWar.SetActive(true);
	}

	/// <summary>
	/// RenderSettings are left as they are, so the next preset's TurnOn simply overwrites them.
	/// </summary>
	public virtual void TurnOff()
	{
		if (playerLight != null)
			playerLight.SetActive(false);

		if (fogOfWar != null)
			fogOfWar.SetActive(false);

		if(light != null)
			light.SetActive(false);
	}

	#endregion
}
