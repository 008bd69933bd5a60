/*
 * Shows a map marker for a scavenge drop whose look follows the drop's room. Awake captures the
 * shared colour, always adds a disabled pulsing tween and runs one Refresh. EnableMore starts a
 * 0.1-second polling loop. A peeked room turns the pulse on, and a revealed room restores the full
 * colour and stops every coroutine, ending the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemMinimap : OgreBehaviour
{
	Color defaultColor = Color.white;
	
	Renderer render;
	
	TweenColor tColor;
	
	public ScavengeDrop scavenge;
	
	void Awake()
	{
		render = GetComponent<Renderer>();
		defaultColor = render.sharedMaterial.color;
		Init();
		Refresh();
	}
	
	void Init()
	{
		tColor = GetComponent<TweenColor>();
		
		if(tColor == null)
		{
			gameObject.AddComponent<TweenColor>();
			tColor = GetComponent<TweenColor>();
			
			tColor.from = defaultColor;
			tColor.to = defaultColor;
			
			tColor.from.a = defaultColor.a * 0.25f;
			tColor.to.a = defaultColor.a * 0.5f;
				
			tColor.style = UITweener.Style.PingPong;
			
			tColor.enabled = false;
		}
	}
	
	void Refresh()
	{
		// A drop with no room is left unchanged on every poll.
		if(scavenge.GetRoom() != null)
		{
			if(scavenge.GetRoom().IsRevelead())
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
			else if(scavenge.GetRoom().IsPeeked())
			{
				if(tColor != null)
				{
					tColor.enabled = true;
				}
			}
		}
	}

	public override void EnableMore()
	{
		StartCoroutine(MinimapUpdate());
	}
	
	IEnumerator MinimapUpdate()
	{
		Refresh();
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(MinimapUpdate());
	}
}
