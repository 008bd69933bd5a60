/*
 * When the camera collider enters, fades this object's color to half alpha under a transparent
 * shader, and on exit switches back to the original shader and fades to full alpha. A copy of the
 * starting material supplies the reference color and the default shader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiteToStudio;

[RequireComponent(typeof(BoxCollider))]
public class SetMaterial : OgreBehaviour 
{
	private Material ogMat;
	private Renderer render;
	private Shader transShader;
	private Shader defShader;

	private Color startColor;
	private Color endColor;

	private float duration = 2.0f;
	private float smoothness = 0.02f;


	void Awake () 
	{
		render = GetComponent<Renderer>();

		ogMat = new Material(render.material);
		defShader = ogMat.shader;
		transShader = Shader.Find("MiteToShader/DiffuseAlpha");
	}


	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == Tags.Tag.CameraCollider.ToString())
		{
			SetColors();
			
			render.material.shader = transShader;
			// Must follow SetColors, which resets endColor to the original color, alpha included.
			endColor.a = 0.5f;
			
			Trigger();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == Tags.Tag.CameraCollider.ToString())
		{
			SetColors();

			render.material.shader = defShader;
			endColor.a = 1;
			
			Trigger();
		}
	}

	void SetColors()
	{
		startColor = render.material.color;
		endColor = ogMat.color;
	}

	void Trigger()
	{
		// Stopping first keeps an unfinished enter fade from fighting with the new exit fade.
		StopAllCoroutines();
		StartCoroutine(ColorChange());
	}

	IEnumerator ColorChange()
	{
		float progress = 0;
		// With duration 2 and smoothness 0.02, progress rises by 0.01 on each 0.02-second wait,
		// about 100 steps over two seconds; the last step applied lies just under 1.
		float increment = smoothness / duration;
		while(progress < 1)
		{
			render.material.color = Color.Lerp(startColor, endColor, progress);
			progress += increment;
			
			yield return new WaitForSeconds(smoothness);
		}
	}
}
