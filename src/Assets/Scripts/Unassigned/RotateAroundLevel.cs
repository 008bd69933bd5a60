/*
 * Free camera for viewing a level. Nothing moves until Space is pressed once. After that, WASD
 * pans the camera in world space, and when no pan key is held the camera orbits the pivot about
 * the world up axis.
 */
using UnityEngine;
using MiteToStudio;

public class RotateAroundLevel : OgreBehaviour 
{
	[SerializeField]
	private Transform pivot;
	[SerializeField]
	private Transform camTrans;

	[Header("Auto Rotate")]
	[SerializeField]
	private bool autoRotate;
	private float speed;
	private bool startRotate;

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

	public override void Update() 
	{
		if(Input.GetKey(KeyCode.Space))
		{
			startRotate = true;
		}

		// startRotate is never cleared, so a single Space press keeps control unlocked for as long
		// as the object lives.
		if(!startRotate)
		{
			return;
		}

		if(Input.GetKey(KeyCode.W))
		{
			camTrans.Translate(Vector3.up * 5 * Time.deltaTime, Space.World);
		}
		else if(Input.GetKey(KeyCode.S))
		{
			camTrans.Translate(Vector3.down * 5 * Time.deltaTime, Space.World);
		}
		else if(Input.GetKey(KeyCode.A))
		{
			camTrans.Translate(Vector3.left * 5 * Time.deltaTime, Space.World);
		}
		else if(Input.GetKey(KeyCode.D))
		{
			camTrans.Translate(Vector3.right * 5 * Time.deltaTime, Space.World);
		}
		else
		{
			// Auto rotate forces 20 degrees per second; otherwise Q gives -100 and E gives 100,
			// and with neither held the orbit stops.
			if(autoRotate)
			{
				speed = 20;
			}
			else
			{
				RotReset();

				if(Input.GetKey(KeyCode.Q))
				{
					RotLeft();
				}
				else if(Input.GetKey(KeyCode.E))
				{
					RotRight();
				}
			}

			camTrans.RotateAround(pivot.transform.position, Vector3.up, speed * Time.deltaTime);
		}
	}
}
