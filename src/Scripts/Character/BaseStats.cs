using UnityEngine;
using System.Collections.Generic;

public class BaseStats : MonoBehaviour {
	public float attackRange;
	public float randAttackDelay = 2.5f;

	public float frostSlowDuration = 0f;
	public float stamina = 3;
	public float staminaMax = 6;

	//Lock on speed
	public float lockOnSpeed = 3.5f;

	public float delayBeforeAttack = 0.25f;

	//If enemy can inflict bleed status
	public bool canMaim;
	//Stun chance
	public float stunChance = 0f;
	//Naga
	public float asuraAttackRange = 6;

    //Fire archer multipshot!
    public float multiShot = 0;

    //Flee cooldown
    public float fleeCD = -1f;

    //Teleport, only for treants
    public bool canTp = false;
    
    //Banderlog
    public bool mouseSummoner = false;
    public List<string> champList;
}
