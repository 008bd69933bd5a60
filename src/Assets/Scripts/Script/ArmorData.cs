/*
 * Holds inspector-editable freeze chance, duration, check interval and distance, plus one further
 * duration value.
 */
using UnityEngine;
using MiteToStudio;

public class ArmorBuffStats : MonoBehaviour 
{
	public float freezeChance = 25f;

	public float freezeDuration = 2;

	public float freezeCheckDuration = 4;

	public float freezeDistance = 6;

	public float darkPactInvulDuration = 3;
}
