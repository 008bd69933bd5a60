/*
 * Each frame, turns the fog, a child of the camera, to face against the camera's forward, and when
 * isCenter keeps it positionVal units in front.
 */
using UnityEngine;

public class FogOfWar : MonoBehaviour {

	//	public
	public float positionVal = 0.2f;
	public bool isCenter;

	//	private
	Transform fogOfWar;
	Transform cam;
	Renderer fogRender;

	void Start () {
		fogOfWar = transform;
		cam = fogOfWar.parent.transform;
		fogRender = GetComponent<Renderer> ();
	}

	void Update () {
		fogOfWar.forward = -cam.forward;
		if(isCenter)
			fogOfWar.position = cam.position + (cam.forward * positionVal);
	}
}
