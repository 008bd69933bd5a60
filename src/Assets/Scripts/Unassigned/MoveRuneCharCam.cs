/*
 * Each frame eases the camera's local position toward the pivot's world position; ActivateCam
 * turns the whole object on or off.
 */
using UnityEngine;
using MiteToStudio;

public class MoveRuneCharCam : OgreBehaviour 
{
	[SerializeField]
	private Transform pivot;
	[SerializeField]
	private Transform camTrans;

	public override void Update()
	{
		camTrans.localPosition = Vector3.Lerp(camTrans.localPosition, pivot.position, Time.deltaTime * 2);
	}

	public void ActivateCam(bool enable)
	{
		gameObject.SetActive(enable);
	}
}
