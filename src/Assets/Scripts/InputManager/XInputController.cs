using UnityEngine;

// The pad's rumble: Vibrate runs the left and right motors at the strengths given, for the seconds given, when the
// player has vibration on; then they stop. It keeps the motors' values (the pad itself plays nothing here).
public class XInputController : MonoBehaviour
{
	public static XInputController instance;

	private float leftMotor;
	private float rightMotor;
	private float stopAt;

	void Awake()
	{
		instance = this;
	}

	public void Vibrate(float duration, float left, float right)
	{
		if (!Settings.set.IsVibrationOn())
			return;
		leftMotor = left;
		rightMotor = right;
		stopAt = Time.realtimeSinceStartup + duration;
	}

	void Update()
	{
		// A zero stopAt means no stop is pending. Real time is used, so the motors still stop
		// while Time.timeScale is zero.
		if (stopAt > 0f && Time.realtimeSinceStartup >= stopAt)
		{
			leftMotor = 0f;
			rightMotor = 0f;
			stopAt = 0f;
		}
	}
}
