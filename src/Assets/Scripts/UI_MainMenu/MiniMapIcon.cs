/*
 * Keeps a map icon lying flat at -90 pitch while it turns with the game camera.
 */
using UnityEngine;

public class MiniMapIcon : MonoBehaviour
{	
	void Update()
	{
		transform.forward = GameCam.cam.transform.TransformDirection(Vector3.down);
		transform.eulerAngles = new Vector3(-90, transform.eulerAngles.y , transform.eulerAngles.z);
	}
}
