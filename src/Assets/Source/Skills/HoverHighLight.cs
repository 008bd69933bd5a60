/*
 * Shows a highlight object while NGUI reports the pointer over it, and hides it on click unless
 * ignoreClick is set.
 */
using UnityEngine;

public class HoverHighLight : MonoBehaviour {
	public GameObject highlight;
    public bool ignoreClick;
	
	private void OnHover(bool isOver){
		if(isOver){
			highlight.SetActive(true);
		}
		else{
			highlight.SetActive(false);
		}
	}

	private void OnClick(){
        if(ignoreClick){
            return;
        }

		highlight.SetActive(false);
	}
}
