using System.Collections.Generic;
using UnityEngine;

// A layout of traps in a room or corridor (PathNode). A corridor shows at most one of its patterns; a room loads
// the traps of its patterns that are shown when the player enters it.
public class TrapPattern : OgreBehaviour
{
	[SerializeField]
	private List<TrapBase> traps;

	// shows the pattern and sets its traps going
	public void LoadPattern()
	{
		// Activated before the traps load, so each LoadTrap call runs with the pattern already
		// active.
		gameObject.SetActive(true);

		for (int i = 0; i < traps.Count; i++)
			traps[i].LoadTrap();
	}

	// hides the pattern with its traps
	public void OffPattern()
	{
		gameObject.SetActive(false);
	}
}
