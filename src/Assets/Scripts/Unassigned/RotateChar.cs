/*
 * On the main menu, or when no game manager exists, holding Q or E spins the pivot about world up
 * at minus or plus speedVal.
 */
using UnityEngine;
using MiteToStudio;

public class RotateChar : OgreBehaviour 
{
	[SerializeField]
	private Transform pivot;
	
	private float speed;

	[SerializeField]
	private float speedVal = 5.0f;
	
	public void RotLeft()
	{
		speed = -speedVal;
	}
	
	public void RotRight()
	{
		speed = speedVal;
	}
	
	public void RotReset()
	{
		speed = 0;
	}
	
	public override void Update () 
	{
		if(GameManager.gManager == null || GameManager.gManager.GetGameState() == GameStates.GameState.MainMenu)
		{
			// Speed is reset every frame, so rotation stops the moment the key is released.
			RotReset();
			
			if(Input.GetKey(KeyCode.Q))
			{
				RotLeft();
			}
			else if(Input.GetKey(KeyCode.E))
			{
				RotRight();
			}

			pivot.RotateAround(Vector3.up, speed * Time.deltaTime);
		}
	}
}
