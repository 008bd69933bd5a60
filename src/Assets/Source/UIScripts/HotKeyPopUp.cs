/*
 * A small popup naming a hotkey. Open fades it in, sets its text, and moves it under the given
 * parent, 65 units above the parent's origin. Close fades it out again.
 */
using UnityEngine;
using TelriTor;

public class HotKeyPopUp : OgreBehaviour {
    [SerializeField]
    private TweenAlpha popUp;
    private Transform popTrans;
    [SerializeField]
    private UILabel nameLabel;

    public void Awake(){
        popTrans = transform;
    }

    public void Open(HotKeys.HotKey _key, Transform parent){
        popUp.PlayForward();
        nameLabel.text = GetName(_key);
        
        // Reparenting before setting localPosition makes the offset relative to the new parent.
        popTrans.parent = parent;
        popTrans.localPosition = new Vector3(0f, 65f, 0);
    }

    public void Close(){
        popUp.PlayReverse();
    }

    /// <summary>
    /// Maps each handled hotkey to its display text; any other key gives an empty label.
    /// </summary>
    private string GetName(HotKeys.HotKey _key){
        if(_key == HotKeys.HotKey.Attack){
            return "Attack";
        }
        else if(_key == HotKeys.HotKey.Switch){
            return "Switch Weapons";
        }
        else if(_key == HotKeys.HotKey.Inventory){
            return "Inventory";
        }
        else if(_key == HotKeys.HotKey.RuneScreen){
            return "Rune Screen";
        }
        else if(_key == HotKeys.HotKey.QuickQuiver){
            return "Refill Quivers";
        }
        else if(_key == HotKeys.HotKey.QuickHeal){
            return "Eat Meat";
        }

        return string.Empty;
    }
}
