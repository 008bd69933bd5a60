/*
 * Shows one acquired rune aura at a time and switches to the next every 3.25 seconds through a
 * coroutine that restarts itself. AddBuff and RemoveBuff first map a rune to its default form,
 * then find the aura in buffList whose GameObject name matches it and add it to or drop it from
 * currentBuffs. DisableAuras hides the auras on demand, and ResetAura hides all of them and clears
 * the set on main menu, on reset or when the player dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// PlayerAuras keeps track of the Rune buffs,
/// the Player has acquired and is the GameObject that is responisble for
/// activating, deactivating the Buffs visual (auras)
/// 
/// turns the buffs off while the player is changing character modes
/// </summary>
public class PlayerAuras : OgreBehaviour {

    [Header("Total Buffs")]
    [SerializeField]
    List<GameObject> buffList;

    [Header("Buffs")]
    [SerializeField]
    List<GameObject> currentBuffs;

    [Header("Spell Parent")]
    [SerializeField]
    GameObject spellParent;

    /// <summary>
    /// While true, CycleBuffs still advances buffIndex but shows no aura; only DisableAuras(false)
    /// or ResetAura clears it.
    /// </summary>
    bool tempDisableAuras;

    /// <summary>
    /// index of the current active buff effect
    /// </summary>
    [Header("Debug Only")]
    [SerializeField]
    int buffIndex = -1;

    public override void MainMenuBehaviour() {
        ResetAura();
    }

    public override void ResetBehaviour() {
        ResetAura();
    }

    void ResetAura() {
        tempDisableAuras = false;
        foreach (var _buff in buffList) {
            _buff.SetActive(false);
        }
        currentBuffs.Clear();
        buffIndex = -1;
    }

    public override void Start() {
        /// starts up the Aura Effect for the first rune buff.
        StartCoroutine(CycleBuffs());
    }

    /// <summary>
    /// Passing true hides every current aura at once; passing false hides nothing but lets the next
    /// cycle step show an aura again.
    /// </summary>
    public void DisableAuras(bool enable) {
        tempDisableAuras = enable;
        if (enable) {
            foreach (var buff in currentBuffs) {
                buff.SetActive( false);
            }
        }
    }


    public void AddBuff(RuneManager.RuneType rune) {
        rune = RuneManager.rManager.GetUpgrade().DefaultRune(rune);
        GameObject _obj = null;
        foreach (var _buff in buffList) {
            // Matching needs the aura's GameObject name to equal the enum name; with no match
            // nothing is added.
            if (_buff.name == rune.ToString()) {
                _obj = _buff;
                break;
            }
        }
        if (_obj != null) {
            // No duplicate check, so adding the same rune twice gives it two slots in the
            // rotation.
            currentBuffs.Add( _obj);
        }
    }

    void FixedUpdate() {
        // ResetAura sets buffIndex back to -1, so after a death it runs again only once the next
        // cycle step has set an index.
        if (buffIndex != -1) {
            if (Player.player.IsDead()) {
                ResetAura();
            }
        }
    }

    public void RemoveBuff(RuneManager.RuneType rune) {
        rune = RuneManager.rManager.GetUpgrade().DefaultRune(rune);
        GameObject _obj = null;
        foreach (var _buff in buffList) {
            if (_buff.name == rune.ToString()) {
                _obj = _buff;
                break;
            }
        }
        if (_obj != null) {
            _obj.SetActive( false);
            currentBuffs.Remove( _obj);
        }
    }

    /// <summary>
    /// Rebuilds buffList in the array's order and drops any earlier entries.
    /// </summary>
    public void EditorPaste(Transform[] data) {
        buffList = new List<GameObject>();
        foreach (var _t in data) {
            buffList.Add( _t.gameObject);
        }
    }

    IEnumerator CycleBuffs() {
        yield return new WaitForSeconds(3.25f);

        foreach (var go in currentBuffs) {
            go.SetActive(false);
        }

        buffIndex++;
        // Wraps the index: with three buffs, index 2 steps to 3 and goes back to 0; with no buffs
        // it becomes 0 and no aura is shown.
        if (buffIndex >= currentBuffs.Count) {
            buffIndex = 0;
        }

        if (currentBuffs.Count > 0 && !tempDisableAuras) {
            currentBuffs[buffIndex].SetActive(true);
        }
        

        // Starts a new run of itself instead of looping, so one chain keeps running.
        StartCoroutine(CycleBuffs());
    }
}
