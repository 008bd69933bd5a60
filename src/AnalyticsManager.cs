using UnityEngine;

// The game's front to its analytics service: it reports what killed the player, the deaths and the runes picked.
// The service isn't there, so each event goes to the log.
public class AnalyticsManager : MonoBehaviour
{
	public static AnalyticsManager manager;

	void Awake()
	{
		manager = this;
	}

	public void Murderer(Enemy e)
	{
		Event("Murderer", e.GetUnitName().ToString());
	}

	public void Murderer(TrapBase trap)
	{
		Event("Murderer", trap.GetObType().ToString());
	}

	public void Death()
	{
		Event("Death", string.Empty);
	}

	public void RunePicked(RuneManager.RuneType rune)
	{
		Event("RunePicked", rune.ToString());
	}

	private void Event(string name, string value)
	{
		Debug.Log(("Analytics: " + name + " " + value).Trim());
	}
}
