using UnityEngine;

// The pop-up that tells the player a new skin is unlocked (UIManager.NewSkinUnlocked): SetUI with the skin's class
// shows it, naming the skin; SetUI with no name closes it.
public class SkinUnlock : OgreBehaviour
{
	[SerializeField]
	private GameObject popUp;
	[SerializeField]
	private UILabel skinName;
	[SerializeField]
	private TweenAlpha fade;

	public void SetUI(string skin)
	{
		if (skin == string.Empty)
		{
			popUp.SetActive(false);
			return;
		}
		skinName.text = skin;
		popUp.SetActive(true);
		fade.ResetToBeginning();
		fade.PlayForward();
	}

	public bool IsOpen()
	{
		return popUp.activeInHierarchy;
	}
}
