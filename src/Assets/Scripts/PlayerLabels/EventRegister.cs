/*
 * Holds one coloured line of event text and keeps it for GetText until ResetEvent clears it.
 */
using UnityEngine;

public class EventRegister : OgreBehaviour {

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private TweenAlpha tween;

    private string saveText;

    public void Trigger(string text, Color c)
    {
        saveText = text;
        label.color = c;
        label.text = text;
        tween.ResetToBeginning();
        // A zero duration makes the tween jump straight to its end value instead of fading.
        tween.duration = 0f;
        tween.PlayForward();
    }

    public void ResetEvent()
    {
        label.color = Color.white;
        label.text = string.Empty;
        tween.ResetToBeginning();
        saveText = string.Empty;
    }

    /// <summary>
    /// Returns null before the first Trigger.
    /// </summary>
    public string GetText()
    {
        return saveText;
    }

}
