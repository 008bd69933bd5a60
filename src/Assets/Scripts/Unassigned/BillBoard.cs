/*
 * Each frame turns this object to face the same way as the active camera, then pins its X and Z
 * angles to serialized values while keeping the Y angle that facing produced.
 */
using UnityEngine;

public class BillBoard : OgreBehaviour 
{
	Transform billTrans;
	[SerializeField]
	private float rotX;
	[SerializeField]
	private float rotZ = 180.0f;

	public void Awake()
	{
		billTrans = transform;
	}

	public override void Update () 
	{
		if(GameCam.cam == null)
		{
			// Falls back to the main camera while the game camera is unset.
			billTrans.forward = Camera.main.transform.forward;
			billTrans.eulerAngles = new Vector3(rotX, billTrans.eulerAngles.y, rotZ);
		}
		else
		{
			billTrans.forward = GameCam.cam.transform.forward;
			billTrans.eulerAngles = new Vector3(rotX, billTrans.eulerAngles.y, rotZ);
		}
	}
}
