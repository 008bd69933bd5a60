/*
 * A cannon trap that drops fire mines around a random point near GetMidPt. LoadTrap starts the
 * endless MineRain loop, which plays the ShootOnce animation whenever the player is in range.
 * CannonShot, started through the public CannonShoot, spawns the pooled shell, the telegraph
 * marker and the falling mine. EnableMore chooses between reset-and-load and the destroyed state
 * from saved floor data, and FixedUpdate shows a selection ring while the cannon is under the
 * mouse or locked on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CannonTrap : TrapBase {
	public Transform shootPos;
	List<Vector3> shotPosList;

	protected GameObject selection;

    public override void Start() {
        AssignPlayerTrans();
        trapTrans = this.transform;
    }

    public override void LoadHpBar(bool enable) {
        hpBar = null;
    }

	public override void ResetTrap(){
		trapHP = maxHp;
		foreach (GameObject go in offObjects) {
			go.SetActive(true);
		}
		if (obType == ObstacleType.Cannon) {
			spikeAnim.Play("Hit");
		}
		CreateSelectionRing ();
	}

    public override void Destroyed() {
        trapHP = 0;
        foreach (GameObject go in offObjects) {
            go.SetActive(false);
        }
        spikeAnim.Play("Destruct");
        RemoveSelection();
    }

	public override void HitTrap(float damage) {
        // A damage of exactly 100 is ignored and leaves HP unchanged; any other value goes to the
        // base handling.
        if(damage == 100) {
            return;
        }
		base.HitTrap (damage);
	}

	public override void Death(bool load = false){
        base.Death(load);
        LootManager.manager.DropRoll(this);
    }

	public override void EnableMore() {
        // The id is taken from the trap pooler before the saved floor data is read, so the lookup
        // uses the id assigned to this cannon.
        id = TrapPooler.poolManager.GetCannonID();

        if (!FloorManager.fManager.FetchFloorData(id, GameSave.DataType.Traps)) {
			ResetTrap();
            LoadTrap();
		} else {
			Destroyed();
		}
	}

	public override void DisableMore() {
		RemoveSelection();
	}

	void CreateSelectionRing (){
		if (selection == null) {
			selection = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.SelectionRing, false);
			selection.transform.parent = transform;
			selection.transform.localPosition = new Vector3 (0, -1.4f, 0);
			selection.transform.localScale = new Vector3 (0.4f, 0.4f, 0.4f);
			selection.SetActive (true);
		}
	}
    void RemoveSelection() {
        if (selection != null) {
            selection.SetActive(false);
            selection = null;
        }
    }

	void SelectionCheck(){
		if (InputManager.input.IsKeyboard ()) {
			// Mouse Input
			if (Camera.main != null) {
				// Only colliders on the Default layer are tested, and the first hit within 1000
				// units must be this trap's transform for the ring to show; with no main camera
				// the ring is left as it is.
				int layerMask = 1 << (int)Layers.Layer.Default;

				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, 1000, layerMask)) {
					if(hit.transform == trapTrans){
						CreateSelectionRing ();
					}else{
						RemoveSelection ();	
					}
				} else {
					RemoveSelection ();
				}
			}
		} else {
			// Controller Lock On
			if (Player.player.GetPlayerLockOn().GetLockOn() == trapTrans.parent) {
				CreateSelectionRing();
			} else {
				RemoveSelection();
			}
		}
	}

	void FixedUpdate(){
        if (isTrapActive) {
            SelectionCheck();
        } else {
            RemoveSelection();
        }
	}

    // Update is called once per frame
    public override void Update() {
        if (obType == ObstacleType.Turret && bType == BuffType.Mine) {
            return;
        }

        // Once no creatures remain and the cannon is not hovered, culling goes back from
        // AlwaysAnimate to BasedOnRenderers so the animation can stop while off screen.
        if (isTrapActive && EnemyManager.eManager.GetCreatureCount() <= 0 && highlight!=null && !highlight.IsHovered() && isTrapActive && spikeAnim.cullingType == AnimationCullingType.AlwaysAnimate) {
            spikeAnim.cullingType = AnimationCullingType.BasedOnRenderers;
        }
    }

	Vector3 GetVec(){
		Transform mid = GetMidPt ();
		// Each offset comes from SystemRandValue(-5, 5); with the midpoint at (10, y, 20) and
		// offsets 3 and -2, the target is (13, 0.55, 18).
		float xOffset = TelriTor.OgreUltis.SystemRandValue (-5, 5);
		float zOffset = TelriTor.OgreUltis.SystemRandValue (-5, 5);
		Vector3 newVec = new Vector3 (mid.position.x + xOffset, 0.55f, mid.position.z + zOffset);
		shotPosList.Add (newVec);
		return newVec;
	}

	public void CannonShoot() {
		StartCoroutine(CannonShot());
	}

    public override bool CanShoot() {
        if (playerTrans == null) {
            return false;
        }

        Vector3 diff = playerTrans.position - this.transform.position;
        // Comparing the squared distance with 12 * 12 avoids a square root: a player 10 units away
        // gives 100 < 144, so the cannon can shoot if it still has HP.
        float distFromPlayer = diff.sqrMagnitude;

        if (trapHP > 0 && distFromPlayer < 12  * 12) {
            return true;
        } else {
            return false;
        }
    }

	IEnumerator CannonShot(){
		// The list is replaced on every shot, so it holds only the targets of the current volley.
		shotPosList = new List<Vector3>();
		// Spawn Cannonball
		for (int i = 0; i < 1; i++) {
			GameObject shell = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.FireMineUp, false);
			shell.transform.position = shootPos.position + new Vector3(0,0.1f,0);
			shell.transform.forward = shootPos.forward;
			yield return StartCoroutine(WaitForSecondsPausable(0.5f));
		}

		// Spawn Red Dots
		for (int i = 0; i < 1; i++) {
			// TELEGRAPH
			Vector3 temp2 = GetVec ();
			GameObject ring = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.ElephantFireMineTracker, false);
			ring.transform.position = temp2;

			yield return StartCoroutine(WaitForSecondsPausable(0.5f));

			// MINES
			GameObject temp = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.FireMineDown, false);
			temp.transform.up = Vector3.up;
			temp.transform.position = temp2 + new Vector3 (0, 60, 0);
			temp.GetComponent<IceRain> ().SetTrap (this);
		}
	}

	IEnumerator MineRain(){
        if (isTrapActive && CanShoot()) {
            spikeAnim.Play("ShootOnce");
        }

        // The interval is read from the trap manager on every cycle, and the coroutine restarts
        // itself, so it keeps repeating while this object runs coroutines.
        yield return StartCoroutine(WaitForSecondsPausable(TrapManager.trapManager.GetCannonAS()));
        StartCoroutine(MineRain());
		
	}

    public override TrapBase.BuffType LoadTrap() {
        isTrapActive = true;
        // Set Cannon
        foreach (GameObject go in offObjects) {
            go.SetActive(true);
        }

        if (obType == ObstacleType.Cannon) {
            StartCoroutine(MineRain());
        }
        // AlwaysAnimate keeps the shooting animation updating even when the cannon's renderers are
        // not visible.
        spikeAnim.cullingType = AnimationCullingType.AlwaysAnimate;
        return bType;
    }
}
