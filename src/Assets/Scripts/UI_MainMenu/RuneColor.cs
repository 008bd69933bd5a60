/*
 * Recolours whichever NGUI sprite, texture, label or particle system sits on the object, while
 * keeping each one's current alpha.
 */
using UnityEngine;

public class RuneColor : OgreBehaviour 
{	
	UISprite sprite;
	UITexture tex;
	UILabel label;
	ParticleSystem ps;

	void Init()
	{
		if(sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}
		if(tex == null)
		{
			tex = GetComponent<UITexture>();
		}
		if(label == null)
		{
			label = GetComponent<UILabel>();
		}
		if(ps == null)
		{
			ps = GetComponent<ParticleSystem>();
		}
	}
	
	public void SetColor(Color c)
	{
		Init();
		float alpha = 0;
		
		if(sprite != null)
		{
			// Alpha is read before the colour is set and restored after it: a sprite at alpha 0.3
			// given opaque red ends up red at 0.3.
			alpha = sprite.color.a;
			
			sprite.color = c;
				
			sprite.alpha = alpha;
		}
		
		if(tex != null)
		{
			alpha = tex.color.a;
			
			tex.color = c;
			
			tex.alpha = alpha;
		}

		if(label != null)
		{
			alpha = label.color.a;
			
			label.color = c;
			
			label.alpha = alpha;
		}
		
		if(ps != null)
		{
			alpha = ps.startColor.a;
			
			ps.startColor = new Color(c.r, c.g, c.b, alpha);
		}
	}
}
