/*
 * Switches the player's equipment visuals on and off by matching GameObject names against item
 * mesh names from ArmoryManager. EquipGear is the main path: it strips everything, shows the armor
 * buff particles, the weapon and the three armor pieces that are equipped, then calls
 * EquipVisualGear for the weapon of the other hero type. Weapon trails and hand glows are switched
 * separately during attacks and turned off together by SwitchOffTrail.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerEquips
{
    #region state
    [HeaderAttribute("Hands")]
    [SerializeField]
    private List<GameObject> leftHandGlow;
    [SerializeField]
    private List<GameObject> rightHandGlow;

    [HeaderAttribute("Weapons")]
    [SerializeField]
    private List<GameObject> weaponList;

    [HeaderAttribute("Armors")]
    [SerializeField]
    private List<GameObject> shoulderArmorList;
    [SerializeField]
    private List<GameObject> handArmorList;
    [SerializeField]
    private List<GameObject> legArmorList;

    [HeaderAttribute("Buff")]
    [SerializeField]
    private List<GameObject> buffParticleList;

    [HeaderAttribute("Trails")]
    [SerializeField]
    private List<MeleeWeaponTrail> weaponTrails;
    [SerializeField]
    private List<MeleeWeaponTrail> leftWeaponTrails;
    [SerializeField]
    private List<MeleeWeaponTrail> rightWeaponTrails;

    [HeaderAttribute("Visual")]
    [SerializeField]
    private List<GameObject> meleeList;
    [SerializeField]
    private List<GameObject> rangeList;
    #endregion

    #region Interface
    /// <summary>
    /// Hides the weapons, the melee and ranged visuals and all three armor lists. Buff particles,
    /// hand glows and trails are left unchanged.
    /// </summary>
    public void Strip()
    {
        foreach (GameObject e in meleeList)
        {
            e.SetActive(false);
        }
        foreach (GameObject e in rangeList)
        {
            e.SetActive(false);
        }
        foreach (GameObject e in weaponList)
        {
            e.SetActive(false); ;
        }
        foreach (GameObject a in shoulderArmorList)
        {
            a.SetActive(false);
        }
        foreach (GameObject a in legArmorList)
        {
            a.SetActive(false);
        }
        foreach (GameObject a in handArmorList)
        {
            a.SetActive(false);
        }
    }

    /// <summary>
    /// Copies each list, so later changes to the caller's lists do not change what this class
    /// iterates.
    /// </summary>
    public void AddArmors(List<GameObject> hand, List<GameObject> shoulders, List<GameObject> legs)
    {
        shoulderArmorList = new List<GameObject>(shoulders);
        handArmorList = new List<GameObject>(hand);
        legArmorList = new List<GameObject>(legs);
    }

    public void AddWeapons(List<GameObject> weapons)
    {
        weaponList = new List<GameObject>(weapons);
    }

    public void AddBackPack(List<GameObject> backPack)
    {
    }

    public void DisableAllWeapons()
    {
        foreach (GameObject w in weaponList)
        {
            w.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the weapon of the other hero type: a melee hero gets the current ranged weapon from
    /// rangeList, any other hero type gets the current melee weapon from meleeList. It only
    /// activates; nothing is hidden here.
    /// </summary>
    public void EquipVisualGear()
    {
        string str = string.Empty;
        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Melee)
        {
            str = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentRangedWeapon().ToString(), "meshName");
            foreach (GameObject w in rangeList)
            {
                if (w.name == str)
                {
                    w.SetActive(true);
                }
            }
        }
        else
        {
            str = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentWeapon().ToString(), "meshName");
            foreach (GameObject w in meleeList)
            {
                if (w.name == str)
                {
                    w.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Strip runs first so that a previously equipped item whose name no longer matches stays
    /// hidden. Any list entry whose name equals the looked-up mesh name is shown, and if nothing
    /// matches, that slot shows nothing.
    /// </summary>
    public void EquipGear()
    {
        Strip();
        string str = string.Empty;
        string sArmor = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentArmor().ToString(), "meshName");
        string lArmor = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentLegArmor().ToString(), "meshName");
        string hArmor = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentHandArmor().ToString(), "meshName");

        // A buff particle is shown if its name matches any of the three armor mesh names, e.g. a
        // particle named like the leg armor mesh lights up whichever slot that armor sits in.
        foreach (GameObject b in buffParticleList)
        {
            if (b.name == lArmor || b.name == sArmor || b.name == hArmor)
            {
                b.SetActive(true);
            }
            else
            {
                b.SetActive(false);
            }
        }
        // The weapon shown in the hands follows the hero type: the melee weapon for a melee hero,
        // otherwise the ranged weapon.
        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Melee)
        {
            str = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentWeapon().ToString(), "meshName");
        }
        else
        {
            str = ArmoryManager.aManager.FetchItemData(ArmoryManager.aManager.GetCurrentRangedWeapon().ToString(), "meshName");
        }

        foreach (GameObject w in weaponList)
        {
            if (w.name == str)
            {
                w.SetActive(true);
            }
        }

        foreach (GameObject a in shoulderArmorList)
        {
            if (a.name == sArmor)
            {
                a.SetActive(true);
            }
        }

        foreach (GameObject a in legArmorList)
        {
            if (a.name == lArmor)
            {
                a.SetActive(true);
            }
        }

        foreach (GameObject a in handArmorList)
        {
            if (a.name == hArmor)
            {
                a.SetActive(true);
            }
        }

        EquipVisualGear();

        // With OneShotOneKill above 0, everything just shown is stripped again. Only the buff
        // particles set above stay visible, because Strip does not touch them.
        if (Player.player.GetAttribute().OneShotOneKill > 0)
        {
            Strip();
        }
    }

    /// <summary>
    /// Starts emission on every trail whose object is active in the hierarchy.
    /// </summary>
    public void SwitchOnTrail()
    {
        foreach (MeleeWeaponTrail w in weaponTrails)
        {
            if (w.gameObject.activeInHierarchy)
            {
                w.Emit = true;
            }
        }
    }

    /// <summary>
    /// Starts only the first active left trail; the break leaves later active entries off.
    /// </summary>
    public void SwitchLeftTrail()
    {
        foreach (MeleeWeaponTrail w in leftWeaponTrails)
        {
            if (w.gameObject.activeInHierarchy)
            {
                w.Emit = true;
                break;
            }
        }
    }

    public void SwitchRightTrail()
    {
        foreach (MeleeWeaponTrail w in rightWeaponTrails)
        {
            if (w.gameObject.activeInHierarchy)
            {
                w.Emit = true;
                break;
            }
        }
    }

    /// <summary>
    /// Skipped entirely while BurnActive is on. Otherwise it turns on each entry of leftHandGlow
    /// whose parent object is active.
    /// </summary>
    public void RightHandGlow()
    {
        if (!Player.player.GetAttribute().BurnActive)
        {
            foreach (GameObject w in leftHandGlow)
            {
                if (w.transform.parent.gameObject.activeInHierarchy)
                {
                    w.SetActive(true);
                }
            }
        }
    }

    public void LefttHandGlow()
    {
        if (!Player.player.GetAttribute().BurnActive)
        {
            foreach (GameObject w in rightHandGlow)
            {
                if (w.transform.parent.gameObject.activeInHierarchy)
                {
                    w.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Turns off all glows and stops every trail in all three lists, whether or not their objects
    /// are active.
    /// </summary>
    public void SwitchOffTrail()
    {
        foreach (GameObject glow in rightHandGlow)
        {
            glow.SetActive(false);
        }
        foreach (GameObject glow in leftHandGlow)
        {
            glow.SetActive(false);
        }
        foreach (MeleeWeaponTrail w in weaponTrails)
        {
            w.Emit = false;
        }
        foreach (MeleeWeaponTrail w in leftWeaponTrails)
        {
            w.Emit = false;
        }
        foreach (MeleeWeaponTrail w in rightWeaponTrails)
        {
            w.Emit = false;
        }
    }
    #endregion
}
