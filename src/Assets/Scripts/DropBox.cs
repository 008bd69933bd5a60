/*
 * Each frame copies a ScavengeDrop's ring and minimap visibility onto its own objects; Awake sets
 * up a grey-to-white ping-pong colour tween, adding TweenColor if it is missing.
 */
using UnityEngine;
using TelriTor;

public class DropBox : OgreBehaviour 
{
	[SerializeField]
	private ScavengeDrop scavenge;

	[SerializeField]
	private GameObject myRing;

	[SerializeField]
	private GameObject miniMap;

	private TweenColor color;
	private void Awake()
	{
		color = this.GetComponent<TweenColor>();
		if (color == null)
		{
			this.gameObject.AddComponent<TweenColor>();
			color = this.GetComponent<TweenColor>();
		}

		color.from = OgreUltis.OgreColor(148, 148, 148, 255);
		color.to = Color.white;
		color.style = UITweener.Style.PingPong;
	}

	public override void Update()
	{
		myRing.SetActive(scavenge.IsRingOn());
		miniMap.SetActive(scavenge.IsMiniMapVisible());
	}
}
