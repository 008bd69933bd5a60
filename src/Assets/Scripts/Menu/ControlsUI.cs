/*
 * Each frame, shows exactly one of three control-layout objects based on the detected input
 * device. Xbox 360 and Xbox One pads show the xbox360 object, PS3 and PS4 pads show the ps3
 * object, and anything else falls back to the pc object.
 */
using UnityEngine;

public class ControlsUI : OgreBehaviour 
{
	[SerializeField]
	private GameObject xbox360;
	[SerializeField]
	private GameObject ps3;
	[SerializeField]
	private GameObject pc;

	public void Awake()
	{

	}

	public override void Update()
	{
		UIUpdate();
	}

	private void UIUpdate()
	{
		if(InputManager.input.IsX360() || InputManager.input.IsXBone())
		{
			xbox360.SetActive(true);
			ps3.SetActive(false);
			pc.SetActive(false);
		}
		else if(InputManager.input.IsPS3() || InputManager.input.IsPS4())
		{
			xbox360.SetActive(false);
			ps3.SetActive(true);
			pc.SetActive(false);
		}
		else
		{
			xbox360.SetActive(false);
			ps3.SetActive(false);
			pc.SetActive(true);
		}
	}

}
