/*
 * Zooms the big map camera by changing its orthographic size. Mouse scroll is used on keyboard; on
 * a controller, the right trigger or joystick button 6 shrinks the size and joystick button 5
 * grows it. The size is clamped every frame.
 */
using UnityEngine;

public class MiniMapBig : MonoBehaviour
{
	Camera minicam;
	public float minZoomValue = 100f;
	public float maxZoomValue = 150f;
	
	public float speed = 5f;
	
	public float controllerSpeed = 5f;
	
	void Awake()
	{
		minicam = GetComponent<Camera>();
	}
	
    // Update is called once per frame
    void Update()
    {
		if(InputManager.input.IsKeyboard())
		{
			if(InputManager.input.GetAxis().GetMouseScroll() != 0)
			{
				minicam.orthographicSize += InputManager.input.GetAxis().GetMouseScroll() * Time.deltaTime * speed;
			}
		}
		else
		{
			if(Input.GetAxisRaw(InputSources.Axes.XboxRT.ToString()) > 0 || Input.GetKey(KeyCode.JoystickButton6) || Input.GetKey(KeyCode.JoystickButton6))
			{
				minicam.orthographicSize += Time.deltaTime * -controllerSpeed;
			}
			else if(Input.GetKey(KeyCode.JoystickButton5) || Input.GetKey(KeyCode.JoystickButton5) || Input.GetKey(KeyCode.JoystickButton5))
			{
				minicam.orthographicSize += Time.deltaTime * controllerSpeed;
			}
		}
		
		// With the defaults, size stays within 100 to 150 however long input is held.
		minicam.orthographicSize = Mathf.Clamp(minicam.orthographicSize, minZoomValue, maxZoomValue);
    }
}
