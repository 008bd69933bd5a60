/*
 * Opens link when clicked; the hover widget is at full alpha while hovered and 0.75 otherwise.
 */
using UnityEngine;

public class OpenLink : OgreBehaviour
{
	public string link;
	public UIWidget hover;
	
	void OnClick()
	{
		Application.OpenURL(link);
	}
	
	void OnHover(bool isOver)
	{
		if(isOver)
		{
			hover.alpha = 1;
		}
		else
		{
			hover.alpha = 0.75f;
		}
	}
}
