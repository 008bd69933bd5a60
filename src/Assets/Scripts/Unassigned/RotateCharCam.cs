/*
 * Character preview camera. On enable it restores the camera's saved local pose and shows only the
 * pedestal whose name matches the current skin. While paused or on the main menu, Q/E or the
 * shoulder buttons orbit the camera around the pivot, and the pedestal turns at the same rate in
 * the opposite direction.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteToStudio;

public class RotateCharCam : OgreBehaviour 
{
	[SerializeField]
	private Transform pivot;
	[SerializeField]
	private Transform camTrans;
	[SerializeField]
	private Transform pedestal;

	private float speed;

	[SerializeField]
	private Vector3 savedRot;
	[SerializeField]
	private Vector3 savedPos;

	[SerializeField]
	private List<GameObject> pedestals;

	void Awake()
	{
		// Captured in Awake so that each enable undoes any orbit left over from the previous
		// visit.
		savedRot = camTrans.localEulerAngles;
		savedPos = camTrans.localPosition;
	}

	public override void EnableMore() 
	{
		camTrans.localEulerAngles = savedRot;
		camTrans.localPosition = savedPos;

		PickPedestal();	
	}
	
	public void RotLeft()
	{
		speed = -100;
	}
	
	public void RotRight()
	{
		speed = 100;
	}
	
	public void RotReset()
	{
		speed = 0;
	}

	public void PickPedestal()
	{
		foreach(GameObject go in pedestals)
		{
			// Matching compares object names against the skin value's text, so each pedestal's
			// name must equal one of those values exactly.
			if(go.name == AsuraStats.stats.GetSkin().ToString())
			{
				go.SetActive(true);
			}
			else
			{
				go.SetActive(false);
			}
		}
	}
	
	public override void Update() 
	{
		if(GameManager.gManager.GetGameState() == GameStates.GameState.Pause || GameManager.gManager.GetGameState() == GameStates.GameState.MainMenu)
		{
			RotReset();

			if(Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.JoystickButton4))
			{
				RotLeft();
			}
			else if(Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.JoystickButton5) || Input.GetKey(KeyCode.JoystickButton5))
			{
				RotRight();
			}
		}
		

		// Runs outside the state check, so a speed set through the public Rot methods keeps
		// turning in other states until RotReset is called.
		camTrans.RotateAround(pivot.transform.position, Vector3.up, speed * Time.deltaTime);

		pedestal.RotateAround(pivot.transform.position, Vector3.up, -speed * Time.deltaTime);
	}
}
