/*
 * Scales incoming enemy damage down by the armory's arrow, melee and mage resistances; ResetDamage
 * stops this behaviour's coroutines.
 */
using UnityEngine;

public class PlayerDamage : OgreBehaviour {

    [SerializeField]
    Player player;

    [SerializeField]
    AsuraMove hMove;

    [SerializeField]
    Animation heroAnim;

    [Header("Effects")]
    [SerializeField]
    GameObject slashEffect;

    public void ResetDamage() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Reductions stack multiplicatively. For example, 10 damage with a 0.2 melee resistance
    /// becomes 8, and a ranged mage gets only the mage reduction.
    /// </summary>
    public float DamageReduction(Enemy e , float dmg) {
        if (e == null) { return dmg; }

        if (e != null &&
            e.IsRangeUnit() &&
            !e.IsMageUnit() ) {
            dmg -= dmg * ArmoryManager.aManager.GetArrowResistance();
        }
        if (e != null && e.IsMeleeUnit() ){ 
            dmg -= dmg * ArmoryManager.aManager.GetMeleeResistance();
        }
        if (e != null && e.IsMageUnit() ) {
            dmg -= dmg * ArmoryManager.aManager.GetMageResistance();
        }
    
        return dmg;
    }
}
