/*
 * Places a world-anchored text label on the NGUI camera, either for a consumable buff or for an
 * enemy. Each SetLabel overload activates the label, sets its target and text, and stops running
 * coroutines. FixedUpdate then projects the target from the main camera to screen space and back
 * into NGUI space every physics step.
 */
using UnityEngine;
using TelriTor;

public class StaticLabel : GUILabel {
	private Enemy enemy;

	public override void SetLabel (string item, Transform e){

        NGUITools.SetActive(this.gameObject, true);
		targetTrans = e;
		// Clearing the enemy sends FixedUpdate down the plain transform-following branch.
		enemy = null;

		StopAllCoroutines ();
		// The buff data is looked up twice by item key, once for the display name and once for a
		// hex colour string.
		label.text = ConsumableBuff.buff.FetchBuffData (item, "name");
		label.color = OgreUltis.HexToColor (ConsumableBuff.buff.FetchBuffData(item, "color"));
	}
	public void SetLabel(string enemyName, Enemy e){
        NGUITools.SetActive(this.gameObject, true);
		enemy = e;
		targetTrans = e.transform;
		StopAllCoroutines ();
		label.text = enemyName;
		label.color = Color.white;
	}

	void FixedUpdate(){
		if(enemy != null){
			Vector2 loc = mainCam.WorldToScreenPoint(enemy.transform.position + enemy.GetGUI().GetDeathTextPos());
			// An enemy label shows at its death-text offset only once no creatures remain;
			// otherwise it is parked far away at (1000,1000,1000).
			if(EnemyManager.eManager.GetCreatureCount() == 0){
                labelTrans.position = nguiCam.ScreenToWorldPoint(loc);
			}else{
				labelTrans.position = new Vector3(1000,1000,1000);
			}
		}else{
			Vector2 loc = mainCam.WorldToScreenPoint(targetTrans.position);
            labelTrans.transform.position = nguiCam.ScreenToWorldPoint(loc);
		}
	}

	/// <summary>
	/// Replaces the base Update with an empty one, so only FixedUpdate moves the label.
	/// </summary>
	public override void Update(){}
}
