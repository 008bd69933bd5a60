using UnityEngine;

/**
 * Disables death fog during cutscenes where enemies might come into contact with the fog.
 **/
public class FogDisable : OgreBehaviour 
{
	/**
	 * Disables fog before rendering.
	 **/
	void OnPreRender()
	{
		RenderSettings.fog = false;
	}

	/**
	 * Enables fog after rendering.
	 **/
	void OnPostRender()
	{
		if(!EnemyManager.eManager.IsDeathFogOn())
			RenderSettings.fog = true;
	}
}
