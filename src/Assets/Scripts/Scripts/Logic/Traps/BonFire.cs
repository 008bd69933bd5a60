/*
 * A breakable bonfire trap that burns the player on contact and breaks after a set number of arrow
 * hits. EnableMore uses the floor's saved trap state to choose between ResetTrap and Destroyed.
 * HitTrap counts down HP and, on the last hit, runs the break effects, Death, the loot roll and
 * Destroyed. While the bonfire stands, FixedUpdate shows a pooled selection ring when it is the
 * cursor or lock-on target; that ring is held in the selection field shared with RemoveSelection.
 */
using UnityEngine;

public class BonFire : TrapBase {
	// GENERAL
	protected GameObject selection;
	[HeaderAttribute("Particle Break")]
	[SerializeField]
	private ParticleSystem breakParticle;
	[SerializeField]
	private ParticleSystem hitParticle;

	public override void EnableMore() {
		// A true result from the floor data means this bonfire was saved as broken, so it is
		// restored in its destroyed state instead of being reset.
		if (!FloorManager.fManager.FetchFloorData(id, GameSave.DataType.Traps)) {
			ResetTrap();
		} else {
			Destroyed();
		}
	}

	
	public override void ResetTrap(){
		gameObject.tag = Tags.Tag.Trap.ToString();

		trapHP = maxHp;
		foreach (GameObject go in offObjects) {
			go.SetActive(true);
		}
		flash.Hit();
	}

	public override void Destroyed(){
		trapHP = 0;
		foreach(GameObject go in offObjects){
			go.SetActive(false);
		}
		gameObject.tag = Tags.Tag.None.ToString();
	}

	public override void HitTrap(float damage) {
		if (trapHP > 0) {
			// The damage argument is ignored and each hit removes exactly one HP, so with maxHp 3
			// the bonfire breaks on the third hit whatever the damage.
			trapHP--;
			EnemySFX.sfx.BonFireHit(transform);
           
            if (trapHP <= 0) {
				XInputController.instance.Vibrate(0.5f, 0.25f, 0.25f);
				GameCam.cam.LowShakeCam();
				Death();
				Destroyed();
				EnemySFX.sfx.BonFireBreak(transform);
				RemoveSelection();
				breakParticle.Play();
               
                LootManager.manager.DropRoll(this);
                
			} else {
				flash.Hit();
				hitParticle.Play();
			}
		}
	}

	public override void OnTriggerEnter(Collider other){
		// Only a standing bonfire reacts; once Destroyed sets HP to 0, arrows are not consumed and
		// the player is not burnt.
		if (trapHP > 0) {
			if (other.gameObject.CompareTag (Tags.Tag.PlayerArrow.ToString())) {
				HitTrap(1);

				other.GetComponent<RangeAttack>().TrapHit(true);
			}
            
			if (other.gameObject.CompareTag (Tags.Tag.Player.ToString())) {
				Player.player.GetPlayerEffects().Burnt(null);
				Player.player.GetSFX().MageShotImpact(RangeAttack.AttackType.Fire);
			}
		}
	}
    
	void RemoveSelection(){
		if (selection != null) {
			selection.SetActive(false);
			selection = null;
		}
	}

	void CreateSelectionRing (){
		if (selection == null) {
			selection = ObjectPooler.poolManager.LoadObject (ObjectPooler.PrefabName.SelectionRing, false);
			selection.transform.parent = trapTrans;
			selection.transform.localPosition = new Vector3 (0, -0.5f, 0);
			selection.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		}
	}

	void FixedUpdate(){
		if (GameManager.gManager.GetGameState () == GameStates.GameState.Running && trapHP > 0) {
			SelectionCheck();
		}
	}

	void SelectionCheck(){
		if (InputManager.input.IsKeyboard ()) {
			if (OgreCursor.cursor.GetTrans () == trapTrans) {
				CreateSelectionRing ();
			} else {
				RemoveSelection ();	
			}
		} else {
			if (Player.player.GetPlayerLockOn().GetLockOn() == trapTrans) {
				CreateSelectionRing();
			} else {
				RemoveSelection();
			}
		}
	}
}
