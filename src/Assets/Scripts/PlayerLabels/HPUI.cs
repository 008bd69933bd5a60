using UnityEngine;

// A bar of the HUD that hangs on a point of the world (an enemy's rapid-fire bar, a boss's shield bar, at the
// transform the enemy keeps for it): each frame it goes where its target shows on the screen, as the NGUI camera
// sees that place.
public class HPUI : OgreBehaviour
{
	public Transform target;

	private Camera mainCam;
	private Camera nguiCam;

	void Awake()
	{
		mainCam = GameCam.cam.GetMainCam();
		nguiCam = GameObject.FindGameObjectWithTag(Tags.Tag.NGUIcam.ToString()).GetComponent<Camera>();
	}

	void LateUpdate()
	{
		if (target == null)
			return;
		Vector2 nguiPos = mainCam.WorldToScreenPoint(target.position);
		transform.position = nguiCam.ScreenToWorldPoint(nguiPos);
	}
}
