/*
 * Draws a beam whose moving end shrinks toward the origin after the object is enabled, and replays
 * any attached position and alpha tweens from their start. With yAxis the end eases down from 10
 * along Y and the object switches off after 1 s; otherwise the first point eases along Z and the
 * renderer hides after 0.8 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineBeam : MonoBehaviour 
{
	public LineRenderer beamLine;

	//if not using anim, toggle it off
	public bool autoOff;
	
	public bool yAxis;
	
	float y = 100f;
	
	public float speed = 10f;

	public List<TweenPosition> tweenList;
	public TweenAlpha lineTween;

	void OnEnable()
	{
		beamLine.enabled = true;
		if(autoOff)
		{
			StartCoroutine(DelayOff());
		}
		if(yAxis)
		{
			y = 10f;
		}
		for(int i = 0; i < tweenList.Count; i++)
		{
			tweenList[i].gameObject.SetActive(true);
			tweenList[i].ResetToBeginning();
			tweenList[i].PlayForward();
		}
		if(lineTween != null)
		{
			lineTween.ResetToBeginning();
			lineTween.PlayForward();
		}
	}
	
	void Update()
	{
		if(yAxis)
		{
			// Lerp by Time.deltaTime * speed moves y a fixed fraction of its remaining distance
			// each frame, e.g. speed 10 at 0.016 s steps cuts y from 10 to 8.4, so it approaches 0
			// without reaching it.
			y = Mathf.Lerp(y, 0f, Time.deltaTime * speed);
			Vector3 pos = new Vector3(0f, y, 0f);
			beamLine.SetPosition(1, pos);
		}
		else
		{
			y = Mathf.Lerp(y, 0f, Time.deltaTime * speed);
			Vector3 pos = new Vector3(0f, 0f, y);
			beamLine.SetPosition(0, pos);
		}
	}
	
	IEnumerator DelayOff()
	{
		if(yAxis)
		{
			yield return new WaitForSeconds(1f);
			gameObject.SetActive(false);
		}
		else
		{
			yield return new WaitForSeconds(0.8f);
			beamLine.enabled = false;
		}
	}
}
