/*
 * Switches a legacy Animation between Run, Idle and a bow attack from input, and twists an
 * upper-body bone in LateUpdate, after animation has posed it. Attack sets animationPlaying, which
 * freezes Update until AnimationEnd clears it and zeroes animDelay.
 */
using UnityEngine;

public class MixTest : MonoBehaviour {
  
  // Start is called before the first frame update
  void Start() {
    Run();
  }

  float animDelay;
  // Update is called once per frame
  void Update() {
		if(animationPlaying) return;

		animDelay += Time.deltaTime;
		if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.1f)
		{
        	Run();
		}
		else
		{
			Idle();
		}

		// animDelay only grows while no attack is playing, so a new attack needs 0.1 seconds of
		// unblocked frames after AnimationEnd.
		if ((animDelay > 0.1f) &&Input.GetMouseButtonDown(0) && !animationPlaying)
		{
			Attack();
		}
	}

	public void AnimationEnd()
	{
		Debug.Log("Stop");
		animDelay = 0;
		animationPlaying = false;
	}

	public void Attack()
	{
		Debug.Log("Play");
		animationPlaying = true;
		asuraAnim.CrossFade("BowAttack",0.3f,PlayMode.StopAll);
	}	
	public void Run()
	{
		asuraAnim.CrossFade("Run",0.3f,PlayMode.StopAll);
	}	
	public void Idle()
	{
		asuraAnim.CrossFade("Idle",0.3f,PlayMode.StopAll);
	}	
	[SerializeField]
	Transform upperBody;
	[SerializeField]
	float spineSpin = -60;
	void LateUpdate() {
		// Full axis input moves the yaw 5 degrees per frame (input 1 takes -60 to -65), and the
		// two checks below keep it within -120 to 0.
		spineSpin += (Input.GetAxis("Horizontal") * -5);

		if (spineSpin <= -120) {
			spineSpin = -120;
		}

		if (spineSpin >= 0) {
			spineSpin = 0;
		}

		upperBody.eulerAngles = new Vector3(upperBody.eulerAngles.x,spineSpin,upperBody.eulerAngles.z);
		upperBody.rotation = transform.rotation * upperBody.rotation;
	}


	[SerializeField]
	Animation asuraAnim = null;
	
	[SerializeField]
	bool animationPlaying = false;

}
