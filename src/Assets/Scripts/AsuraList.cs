using System.Collections.Generic;
using UnityEngine;

public class AsuraList : MonoBehaviour {
    public List<GameObject> spellList;
    public List<GameObject> weaponsList; //Mayve make this weapons.Path ~Path ~Path
    public List<GameObject> shoulderArmors;
    public List<GameObject> handArmors;
    public List<GameObject> legArmors;
    public List<GameObject> pickupList; //general for asura
    public List<GameObject> debuffsList;
    public List<GameObject> effectsList;
}
