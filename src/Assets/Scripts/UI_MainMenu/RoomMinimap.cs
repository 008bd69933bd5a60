/*
 * Sets a room's map marker once per EnableMore instead of by polling. A revealed node gets its
 * full colour, and a peeked node enables its tween, which Init adds only for enemy special rooms.
 * Without a node, EnableMore returns at once.
 */
using UnityEngine;

public class RoomMinimap : OgreBehaviour
{
	[SerializeField] private Color defaultColor;
	[SerializeField] private PathNode node;
	[SerializeField] private Renderer render;
	
	[SerializeField] private TweenColor tColor;
	
	float peekAlpha = 0.5f;
	
	void Awake()
	{
		if(render == null)
		{
			render = GetComponent<Renderer>();
		}
	}
	
	void Init()
	{
		tColor = GetComponent<TweenColor>();
		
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
	
	public override void EnableMore()
	{
		if(node == null)
		{
			return;
		}
		Init();
		if(node.IsRevelead())
		{
			if(tColor != null)
			{
				tColor.enabled = false;
			}
			
			render.material.color = defaultColor;
		}
		else if(node.IsPeeked())
		{
			if(tColor != null)
			{
				tColor.enabled = true;
			}
		}
	}
	
	public void SetUp(PathNode p)
	{
		node = p;
	
		// SetUp replaces any inspector renderer and overwrites defaultColor with the renderer's
		// shared material colour.
		render = gameObject.GetComponent<Renderer>();
		if(render != null)
		{
			defaultColor = render.sharedMaterial.color;
		}
	}
}
