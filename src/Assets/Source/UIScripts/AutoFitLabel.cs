/*
 * Resizes a background sprite to fit its label's text each time the object is enabled.
 */
using UnityEngine;

public class AutoFitLabel : OgreBehaviour {
    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private string test = "Robin Says Hi!";

    private void FixIt(){
        // Turns literal backslash-n sequences into real line breaks before the size is measured.
        label.text = test.Replace("\\n", "\n");
        
        Transform t = label.transform;
        Vector3 pos = t.localPosition;
        Vector3 scale = t.localScale;

        Vector3 pSize = Vector3.zero;
        pSize = label.printedSize;
        pSize.x *= scale.x;
        pSize.y *= scale.y;

        if(bg != null){
            Vector4 b = bg.border;
            pSize.x += b.x + b.z + (pos.x - b.x) * 2f;
            // Example: printed height 40 at scale 1, border y and w of 8, and label y of -12 give
            // 40+8+8+(12-8)*2 = 64.
            pSize.y += b.y + b.w + (-pos.y - b.y) * 2f;

            bg.height = Mathf.RoundToInt(pSize.y);
        }
    }

    public override void EnableMore(){
        FixIt();
    }
    public override void DisableMore(){

    }
    public override void Update(){

    }
}
