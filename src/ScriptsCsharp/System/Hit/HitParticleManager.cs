/*
 * Picks a hit-particle colour, either from a one-letter code or from which inspector-set weapon
 * list holds a weapon type, with white as the fallback.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitParticleManager : OgreBehaviour
{
    public static HitParticleManager hitParticle;

    public List<ArmoryEnums.WeaponType> greenList;
    public List<ArmoryEnums.WeaponType> purpleList;
    public List<ArmoryEnums.WeaponType> yellowList;
    public List<ArmoryEnums.WeaponType> redList;
    public List<ArmoryEnums.WeaponType> blueList;

    public Color greenColor;
    public Color purpleColor;
    public Color yellowColor;
    public Color redColor;
    public Color blueColor;
    public Color whiteColor = Color.white;

    private void Awake()
    {
        hitParticle = this;
    }

    public Color GetColor(string cType)
    {
        // "B" gives blue and "Y" gives yellow. Any other value, including null, gives white.
        return cType == "B" ? blueColor : cType == "Y" ? yellowColor : whiteColor;
    }

    public Color GetColor(ArmoryEnums.WeaponType weaponType)
    {
        // The lists are checked in the order green, purple, blue, yellow, red. A weapon in more
        // than one list takes the first match.
        return greenList.Contains(weaponType) ? greenColor : purpleList.Contains(weaponType) ? purpleColor :
            blueList.Contains(weaponType) ? blueColor : yellowList.Contains(weaponType) ? yellowColor :
            redList.Contains(weaponType) ? redColor : whiteColor;
    }
}
