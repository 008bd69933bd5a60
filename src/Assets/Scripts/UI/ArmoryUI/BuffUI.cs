using UnityEngine;

// A line of an item's tab that shows one of its base stats ("Melee:12", or "Melee:10:14" for a damage range) and how
// much it gives or takes against the item equipped in its slot. "-1" clears the line.
public class BuffUI : OgreBehaviour
{
	[SerializeField]
	private UILabel statName;
	[SerializeField]
	private UILabel statValue;
	[SerializeField]
	private UILabel compare;
	[SerializeField]
	private Color better = Color.green;
	[SerializeField]
	private Color worse = Color.red;

	public void LoadBuff(string buff, string item)
	{
		if (buff == "-1")
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		string[] parts = buff.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
		statName.text = parts[0];
		statValue.text = parts.Length > 2 ? parts[1] + "-" + parts[2] : parts[1];

		float diff = ArmoryManager.aManager.CompareBaseStatValue(item, buff);
		if (diff == 0f)
		{
			compare.text = string.Empty;
		}
		else
		{
			compare.text = (diff > 0f ? "+" : string.Empty) + diff;
			compare.color = diff > 0f ? better : worse;
		}
	}
}
