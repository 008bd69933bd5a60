/*
 * Fades objects that enter this trigger by giving their material a transparency shader at a set
 * alpha, and puts back their earlier material when they leave. The dictionary maps each faded
 * object to the material it had before.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteToStudio;

public class InviWalls : OgreBehaviour 
{
	[SerializeField]
	private Shader TransparencyShader;
	
	public float Alpha = 0.5f;
	
	Dictionary<GameObject, Material> mOldMaterials = new Dictionary<GameObject, Material>();

	void OnTriggerEnter(Collider other)
	{
		GameObject go = other.gameObject;
		
		Renderer render = go.GetComponent<Renderer>();

		if(render != null && render.enabled)
		{
			Debug.Log("Invisible " + go.name);
			
			// Saved before .material is touched, since that access gives the renderer its own
			// copy; restoring this shared one on exit discards the copy.
			mOldMaterials[go] = go.GetComponent<Renderer>().sharedMaterial;
			go.GetComponent<Renderer>().material.shader = TransparencyShader;
			
			Color col = go.GetComponent<Renderer>().material.color;
			col.a = Alpha;
			go.GetComponent<Renderer>().material.color = col;
		}
	}

	void OnTriggerExit(Collider other)
	{
		GameObject go = other.gameObject;
		
		if (go.GetComponent<Renderer>() != null && mOldMaterials.ContainsKey(go))
		{
			Debug.Log("Visible " + go.name);
			go.GetComponent<Renderer>().material = mOldMaterials[go];
			mOldMaterials.Remove(go);
		}
	}
}
