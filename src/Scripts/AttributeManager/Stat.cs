// A damage over time: how much a tick takes and for how long it lasts (burn, poison).
[System.Serializable]
public class Stat
{
	/// <summary>
	/// Public fields on a serializable class, so Unity saves both and shows them in the inspector.
	/// </summary>
	public float damage;
	public float duration;
}
