using UnityEngine;

public class ScrollJoy : OgreBehaviour
{

    public UIScrollView scrollView;
    public float scrollSpeed = 1f;

    void Awake()
    {

    }
    void Start()
    {
        
    }

    void Update()
    {
        float h = Input.GetAxisRaw("Horizontal");
        // Raw axis value, without smoothing, so the D-pad gives a step input.
        float v = Input.GetAxisRaw("DPadY");

        // Scaling by deltaTime makes the scroll rate per second instead of per frame; at 60 fps
        // with full input and speed 1, each frame passes about 0.017.
        scrollView.Scroll(v * Time.deltaTime * scrollSpeed);
    }
}
