/*
 * Shows a map marker for a path node. SetUp stores the node and the renderer's shared colour, then
 * EnableMore builds an optional pulsing tween and starts a 0.2-second polling loop. Each poll
 * pulses the marker while the node is peeked. Once the node is revealed, it restores the full
 * colour and stops every coroutine, which ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestMinimap : OgreBehaviour
{
	private PathNode node;
	private Renderer render;
	TweenColor tColor;
	Color defaultColor = Color.white;
	float peekAlpha = 0.5f;
	
	void Init()
	{
		tColor = GetComponent<TweenColor>();
		
		// Only enemy special rooms get a tween added. With a default alpha of 1 it ping-pongs
		// alpha between 0.25 and 0.5.
		if(tColor == null && node.IsEnemySpecialRoom())
		{
			gameObject.AddComponent<TweenColor>();
			tColor = GetComponent<TweenColor>();
			
			tColor.from = defaultColor;
			tColor.to = defaultColor;
			
			tColor.from.a = defaultColor.a * 0.25f;
			tColor.to.a = defaultColor.a * 0.5f;
				
			tColor.style = UITweener.Style.PingPong;
		}
	}
	
	void Refresh()
	{
		if(node.IsRevelead())
		{
			if(tColor != null)
			{
				tColor.enabled = false;
			}
			
			render.material.color = defaultColor;
			
			//Alpha Blend change, turning off the coroutine stopped the item icon from maintaining its alpha.
			//Room Minimap also needed it.
			StopAllCoroutines();
		}
		else if(node.IsPeeked())
		{
			if(tColor != null)
			{
				tColor.enabled = true;
			}
		}
	}
	
	public override void EnableMore()
	{
		// Init reads node, so SetUp must have run before this.
		Init();
		StartCoroutine(MinimapUpdate());
	}
	
	IEnumerator MinimapUpdate()
	{
		Refresh();
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(MinimapUpdate());
	}
	
	public void SetUp(PathNode p)
	{
		node = p;
	
		render = GetComponent<Renderer>();
		if(render != null)
		{
			defaultColor = render.sharedMaterial.color;
		}
	}
}
