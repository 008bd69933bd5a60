/*
 * Shows the pop-up for a chest type and hides it when the chest is None. PopUp picks the tutorial
 * or game position and records the target transform. OpenPopUp enables the child whose name
 * matches the chest type and fades it in. PopUpOff fades it out only if a chest is current. Start
 * stores the main camera, the NGUI-tagged camera and the pop-up's own transform in protected
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestPopUp : OgreBehaviour
{
	[SerializeField, Header("Positions")]
	private Vector3 tutorialPos;
	[SerializeField]
	private Vector3 gamePos;

	[SerializeField, Header("Popups")]
	private List<GameObject> popUps;

	[SerializeField, Header("Transition")]
	private TweenAlpha tweenAlpha;
	[SerializeField]
	private ChestDrop.ChestType currentChest;

	protected Camera mainCam, nguiCam;
	protected Transform popUpTrans;
	protected Transform targetTrans;

	public override void Start()
	{
		mainCam = GameCam.cam.GetMainCam();
		nguiCam = GameObject.FindGameObjectWithTag(Tags.Tag.NGUIcam.ToString()).GetComponent<Camera>();
		popUpTrans = transform;
	}

	public void PopUp(ChestDrop.ChestType _chest, Transform t)
	{
		if(_chest != ChestDrop.ChestType.None)
		{
			currentChest = _chest;
			// OpenPopUp runs before targetTrans is assigned, so its null check sees the previous
			// call's target. After a None call has cleared the target, the next chest refreshes
			// the panels and the fade.
			OpenPopUp();
			targetTrans = t;
			if(TutorialManager.tManager.IsTutorial())
			{
				transform.localPosition = tutorialPos;
			}
			else
			{
				transform.localPosition = gamePos;
			}
		}
		else
		{
			// PopUpOff runs before currentChest is set to None, so the fade-out still plays when a
			// chest was showing.
			targetTrans = null;
			PopUpOff();
			currentChest = _chest;
		}
	}

	private void OpenPopUp()
	{
		if(targetTrans == null)
		{
			foreach(GameObject items in popUps)
			{
				// Panels are matched by GameObject name against the chest type name. Every other
				// panel is hidden.
				if(items.name == currentChest.ToString())
				{
					items.SetActive(true);
				}
				else
				{
					items.SetActive(false);
				}
			}

			// Resetting before playing forward restarts the fade-in from the beginning, even if a
			// previous tween was still in progress.
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
	}

	public void PopUpOff()
	{
		// When no chest is current there is nothing to fade out, so the tween is left alone.
		if(currentChest != ChestDrop.ChestType.None)
		{
			tweenAlpha.PlayReverse();
		}
	}
}
