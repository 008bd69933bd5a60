/*
 * Counts calls and reports a hit every trigger-th call, redrawing trigger from min and max after
 * each hit.
 */
using UnityEngine;
using TelriTor;

public class CountStat
{
	int attackCounter;
	int min;
	int max;
	int trigger;
	public bool isRune;

	#region Init
	/// <summary>
	/// A trigger of 0 (both bounds zero, or either bound negative) disables hits.
	/// accountForAnimation lowers only the first trigger by one, never below 1.
	/// </summary>
	public CountStat(int _min, int _max, bool accountForAnimation = false, bool _isRune = false)
	{
		min = _min;
		max = _max;
		isRune = _isRune;
		if (min == 0 && max == 0 || min < 0 || max < 0)
		{
			trigger = 0;
		}
		else
		{
			trigger = Mathf.Max (1, OgreUltis.SystemRandValueMaxInclusive (min, max));
		}

		if (accountForAnimation)
		{
			trigger += -1;
			if (trigger <= 0)
			{
				trigger = 1;
			}
		}
	}
	#endregion

	#region Actions
	public bool Increment()
	{
		if (trigger > 0) 
		{
			attackCounter += 1;
			// With min and max both 3, every third call returns true.
			if ((attackCounter % trigger) == 0) 
			{
				trigger = Mathf.Max (1, OgreUltis.SystemRandValueMaxInclusive (min, max));
				attackCounter = 0;
				return true;
			}
		}
		return false;
	}
	#endregion

	public int GetMin()
	{
		return min;
	}

	public int GetMax()
	{
		return max;
	}
}
