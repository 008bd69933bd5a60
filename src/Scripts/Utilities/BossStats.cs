/*
 * Holds per-boss tuning values for attack range, attack delay, lock-on speed, fleeing and stun
 * chance.
 */
using UnityEngine;

public class BossStats : MonoBehaviour {
	public float attackRange;
	public float delayBeforeAttack = 0.25f;

	//Lock on speed
	public float lockSpeed = 4.5f;

	public float asuraAttackRange = -1;

	public float leapWaitDelay = -1;
	public float fleeCD = -1;

	public float stunChance = -1;
}
