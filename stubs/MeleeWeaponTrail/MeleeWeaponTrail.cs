// Stand-in for MeleeWeaponTrail, the weapon-trail script from the Asset Store: while it emits, a swung weapon leaves
// a trail. It keeps whether it emits and draws nothing; the host's "show" lists an emitting trail.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	[SerializeField]
	bool emit = true;

	public bool Emit
	{
		set { emit = value; }
	}

	internal override string Describe()
	{
		return emit ? "trail" : null;
	}
}
