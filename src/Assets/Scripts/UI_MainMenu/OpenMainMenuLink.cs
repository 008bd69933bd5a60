/*
 * Opens link when clicked, and tints the label and texture with hoverColor while hovered and with
 * defaultColor otherwise.
 */
using UnityEngine;

public class OpenMainMenuLink : OgreBehaviour
{
	public string link;
	public UILabel hover;
	public UITexture hoverTex;
	public Color hoverColor;
	public Color defaultColor;
	
	void OnClick()
	{
		Application.OpenURL(link);
	}
	
	void OnHover(bool isOver)
	{
		if(isOver)
		{
			// Either target may be unset; each is tinted only if assigned.
			if(hover!= null)
			{
				hover.color = hoverColor;
			}
			
			if(hoverTex != null)
			{
				hoverTex.color = hoverColor;
			}
		}
		else
		{
			if(hoverTex != null)
			{
				hoverTex.color = defaultColor;
			}
			
			if(hover != null)
			{
				hover.color = defaultColor;
			}
		}
	}
}
