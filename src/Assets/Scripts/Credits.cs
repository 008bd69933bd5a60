/*
 * Scrolls a credits node upward at scrollSpeed and lets the player nudge it with the stick, the
 * D-pad or the mouse wheel. Each frame it also shows the button prompts for the pad in use.
 * inputDetected acts as a timer: -1 means automatic scrolling, while zero or more means manual
 * control, which eases node toward targetPos. After two seconds without input it returns to
 * automatic scrolling. EnableMore rewinds both, and CreditsOpen shows the object or fades it out
 * before hiding it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Credits : OgreBehaviour
{
    [SerializeField]
    [Header("Data")]
    Transform node;
    [SerializeField]
    float maxY;
    [SerializeField]
    [Header("Tween")]
    TweenAlpha fade;

    [SerializeField]
    [Header("Xbox UI")]
    List<GameObject> x360UI;

    [SerializeField]
    [Header("PC UI")]
    List<GameObject> pcUI;

    [SerializeField]
    [Header("PS UI")]
    List<GameObject> psUI;

    Vector3 targetPos;

    float inputDetected = -1f;

    [SerializeField]
    float scrollSpeed = 1f;

    public Credits()
    {

    }

    public override void EnableMore()
    {
        node.localPosition = Vector3.zero;
        inputDetected = -1f;
    }

    public void CreditsOpen(bool enable)
    {
        if (enable)
        {
            gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(DelayOff());
        }
    }

    IEnumerator DelayOff()
    {
        fade.PlayReverse();
        // Waits the tween's duration so the object is deactivated only after the reverse fade has
        // had time to run.
        yield return new WaitForSeconds(fade.duration);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Xbox prompts are for X360 or Xbox One pads, PS prompts for PS3 or PS4, and PC prompts for
    /// anything else.
    /// </summary>
    void UIUpdate()
    {
        if (InputManager.input.IsX360() || InputManager.input.IsXBone())
        {
            foreach (GameObject g in x360UI)
            {
                g.SetActive(true);
            }
            foreach (GameObject g in pcUI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in psUI)
            {
                g.SetActive(false);
            }
        }

        else if (InputManager.input.IsPS3() || InputManager.input.IsPS4())
        {
            foreach (GameObject g in x360UI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in pcUI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in psUI)
            {
                g.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject g in x360UI)
            {
                g.SetActive(false);
            }
            foreach (GameObject g in pcUI)
            {
                g.SetActive(true);
            }
            foreach (GameObject g in psUI)
            {
                g.SetActive(false);
            }
        }
    }

    public override void Update()
    {
        float axis = InputManager.input.GetAxis().GetVertical();
        float dPad = InputManager.input.GetAxis().GetDpadY();
        float scroll = InputManager.input.GetAxis().GetMouseScroll();

        float multi = 1f;

        UIUpdate();

        // Wheel movement multiplies every step by 15, so holding the stick while scrolling turns a
        // 100-unit step into 1500.
        if (scroll != 0f)
        {
            multi = 15f;
        }

        // Stick and D-pad take priority over the wheel. Each input frame resets the timer to zero
        // and aims one step from the current position, or returns early if the node is already at
        // the limit in that direction.
        if (axis != 0f || dPad != 0f)
        {
            
            inputDetected = 0f;
            if (axis > 0f || dPad > 0f)
            {
                if (node.localPosition.y >= maxY)
                    return;
                targetPos = node.localPosition + node.up * 100f * multi;
            }
            else
            {
                if (node.localPosition.y <= 0f)
                    return;
                targetPos = node.localPosition + node.up * 100f * -multi;
            }
        }
        else if(scroll != 0f)
        {
            inputDetected = 0f;
            if (scroll > 0f)
            {
                if (node.localPosition.y >= maxY)
                    return;
                targetPos = node.localPosition + node.up * 20f * multi;
            }
            else
            {
                if (node.localPosition.y <= 0f)
                    return;
                targetPos = node.localPosition + node.up * 20f * -multi;
            }
        }

        // Lerp by deltaTime*4 covers a fraction of the remaining distance each frame, about 7% at
        // 60 fps, so manual movement eases out.
        if (inputDetected != -1f)
            node.localPosition = Vector3.Lerp(node.localPosition, targetPos, Time.deltaTime * 4f);

        // Returning at maxY also skips the timer below, so the timer does not advance while the
        // node sits at the top.
        if (node.localPosition.y >= maxY)
            return;
       
        if(inputDetected == -1)
            node.Translate(Vector3.up * Time.deltaTime * scrollSpeed);

        if (inputDetected >= 0f)
        {
            inputDetected += Time.deltaTime;
            if (inputDetected > 2f)
            {
                inputDetected = -1f;
            }
        }
        
    }
}
