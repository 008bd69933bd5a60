/*
 * Tracks the player's stamina pool and drives the stamina and health sliders plus six status
 * labels: beam, burn, poison, stun, freeze and slow. The spending methods lower staminaValue and
 * zero delayRecharge, and Recharge, run each frame, eases the slider toward the current ratio and
 * refills stamina once the delay has passed. A status method given a positive duration takes a
 * free GUI index, registers it, sets the label and posts event text, while a non-positive duration
 * fades the bar. ResetBar restores full stamina and clears every label.
 */
using UnityEngine;

/// <summary>
/// PlayerBars maintains the player's health, stamina, and
/// the other temporary status effects bars that show up on the bottom right
/// hand corner.
/// </summary>
[System.Serializable]
public class PlayerBars {

    [SerializeField]
    UISlider staminaSlider;
    /// <summary>
    /// Starts at 10 until ResetBar or StaminaReplenish copies the attribute's Stamina into it.
    /// </summary>
    float staminaValue = 10;
    /// <summary>
    /// Seconds since stamina was last spent. Recharge sets it to -1 once stamina is full, so the
    /// next refill waits one extra second beyond StaminaDelay.
    /// </summary>
    float delayRecharge;

    /// <summary>
    /// The player's health bar
    /// </summary>
    [SerializeField]
    UISlider healthBar;

    /// <summary>
    /// beam-type enemies will lock onto player and cause damage
    /// </summary>
    [Header("Bars")]
    [SerializeField]
    PlayerGUILabel beamBar;

    /// <summary>
    /// The burn bar effect.
    /// </summary>
    [SerializeField]
    PlayerGUILabel burnBar;

    /// <summary>
    /// The poison bar.
    /// </summary>
    [SerializeField]
    PlayerGUILabel poisonBar;

    /// <summary>
    /// The stun bar.
    /// </summary>
    [SerializeField]
    PlayerGUILabel stunBar;

    /// <summary>
    /// freeze bar effect. cannot move or use runes, Asura, and Deva getting hit
    /// will cancel out the effects.
    /// 
    /// While Cersei has minor effects.
    /// </summary>
    [SerializeField]
    PlayerGUILabel freezeBar;

    /// <summary>
    /// Slow  effects. Can still move slowly and use runes, but Asura and Deva 
    /// getting hit will cancel out the effects.
    /// 
    /// Cersei still has minor effects.
    /// </summary>
    [SerializeField]
    PlayerGUILabel slowBar;


    /// <summary>
    /// Enemy whose beam currently owns beamBar; calls from any other enemy are ignored until this
    /// is cleared.
    /// </summary>
    Enemy beamGuy;


    public void ResetBar() {
        beamGuy = null;
        staminaValue = Player.player.GetAttribute().Stamina;
        beamBar.ResetLabel();
        burnBar.ResetLabel();
        poisonBar.ResetLabel();
        stunBar.ResetLabel();
        freezeBar.ResetLabel();
        slowBar.ResetLabel();
    }

    public float GetCurrentStamina() {
        return staminaValue;
    }

    /// <summary>
    /// Skipped in god mode or when the MaxStamina attribute is set. Nothing clamps the result at
    /// zero, so staminaValue can go negative.
    /// </summary>
    public void StaminaConsume() {
        if (HackManager.hack.GetGodMode()) { return; }
        if (Player.player.GetAttribute().MaxStamina) { return; }

        delayRecharge = 0;
        staminaValue -= AsuraStats.stats.RollStamina;
    }

    /// <summary>
    /// The cost comes from the melee or ranged requirement, depending on hero type. A zero cost
    /// leaves delayRecharge alone, so a free attack does not pause regeneration.
    /// </summary>
    public void AttackStaminaConsume() {
        if (HackManager.hack.GetGodMode()) { return; }
        if (Player.player.GetAttribute().MaxStamina) { return; }

        float _usedStamina = 0;
        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Melee) {
            _usedStamina = ArmoryManager.aManager.GetMeleeStaminaRequired();    
        } else {
            _usedStamina = ArmoryManager.aManager.GetRangeStaminaRequired();   
        }
        if (_usedStamina != 0) {
            staminaValue -= _usedStamina;
            delayRecharge = 0;
        }
    }

    public void Recharge() {
        if (Player.player.GetAttribute().Stamina != 0) {
            // The guard above prevents division by zero. For example, 5 of 20 stamina gives a
            // ratio of 0.25.
            float test = (float)staminaValue / Player.player.GetAttribute().Stamina;
            // The factor deltaTime*50 is about 0.83 at 60 fps, so the slider covers most of the
            // gap each frame; Mathf.Lerp clamps a factor above 1 to the target.
            staminaSlider.value = Mathf.Lerp(staminaSlider.value, test, Time.deltaTime * 50);
        }
        
        delayRecharge += Time.deltaTime;
        if (delayRecharge >= AsuraStats.stats.StaminaDelay) {
            // Refills at Stamina/StaminaRechargeTime per second. With Stamina 20 and a recharge
            // time of 4, that is 5 per second, so empty to full takes 4 seconds.
            staminaValue += Time.deltaTime * (Player.player.GetAttribute().Stamina / AsuraStats.stats.StaminaRechargeTime);
            // Clamps any overshoot back to the maximum.
            if (staminaValue > Player.player.GetAttribute().Stamina) {
                delayRecharge = -1;
                staminaValue = Player.player.GetAttribute().Stamina;
            }
        }
    }

    public void StaminaReplenish() {
        staminaValue = Player.player.GetAttribute().Stamina;
    }

    /// <summary>
    /// A positive duration takes a fresh GUI index on every call; zero or negative only fades the
    /// bar.
    /// </summary>
    public void Freeze(float dur) {

        if (dur > 0) {
            int _addFrozen = Player.player.GetPlayerGUI().GetFreeIndex();
            Player.player.GetPlayerGUI().AddIndex(_addFrozen);
            freezeBar.SetBar(
                Statuses.Status.PlayerFreeze,
                Player.player.transform,
                _addFrozen,
                dur);
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerFreeze, 0, true);
            EventList.eventList.AddText( Statuses.Status.PlayerFreeze);
        } else {
            freezeBar.TriggerFade();
        }
    }

    /// <summary>
    /// Same flow as Freeze, using slowBar and the PlayerSlow status.
    /// </summary>
    public void Slow(float dur) {

        if (dur > 0) {
            int _addSlowed = Player.player.GetPlayerGUI().GetFreeIndex();
            Player.player.GetPlayerGUI().AddIndex(_addSlowed);
            slowBar.SetBar(
                Statuses.Status.PlayerSlow,
                Player.player.transform,
                _addSlowed,
                dur);
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerSlow, 0, true);
            EventList.eventList.AddText(Statuses.Status.PlayerSlow);
        } else {
            slowBar.TriggerFade();
        }
    }

    public void Stun(float dur) {

        if (dur > 0) {
            int _addStun = Player.player.GetPlayerGUI().GetFreeIndex();
            Player.player.GetPlayerGUI().AddIndex(_addStun);
            stunBar.SetBar(
                Statuses.Status.PlayerStun,
                Player.player.transform,
                _addStun,
                dur);
            Player.player.GetPlayerGUI().SetLabel( Statuses.Status.PlayerStun, 0, true);
            EventList.eventList.AddText( Statuses.Status.PlayerStun);
        } else {
            stunBar.TriggerFade();
        }
    }

    /// <summary>
    /// Same flow as Freeze, but the duration is an int.
    /// </summary>
    public void Burn(int dur) {

        if (dur > 0) {
            int _addBurn = Player.player.GetPlayerGUI().GetFreeIndex();
            Player.player.GetPlayerGUI().AddIndex(_addBurn);
            burnBar.SetBar(
                Statuses.Status.PlayerBurn,
                Player.player.transform,
                _addBurn,
                dur);
            Player.player.GetPlayerGUI().SetLabel( Statuses.Status.PlayerBurn, 0, true);
            EventList.eventList.AddText( Statuses.Status.PlayerBurn);
        } else {
            burnBar.TriggerFade();
        }
    }

    /// <summary>
    /// Unlike the other status methods, a repeat poison while the bar is active only restarts its
    /// timer and takes no new GUI index.
    /// </summary>
    public void Poison(int dur, bool usedAntiDote) {
        
        if (dur > 0) {

            /// if the bar does not exist, set-create a new one.
            if (!poisonBar.isActive()) {
                int _addPoison = Player.player.GetPlayerGUI().GetFreeIndex();
                Player.player.GetPlayerGUI().AddIndex(_addPoison);
                poisonBar.SetBar(
                    Statuses.Status.PlayerPoison,
                    Player.player.transform,
                    _addPoison,
                    dur);
            } else {
                poisonBar.ResetTimer(dur);
            }

        
            Player.player.GetPlayerGUI().SetLabel( Statuses.Status.PlayerPoison, 0, true);
            EventList.eventList.AddText( Statuses.Status.PlayerPoison);
        } else {
            /// if no antidote was used, and the player was poisoned for the full
            /// duration, the poison deals its damage.
            if (poisonBar.isActive() && 
                !usedAntiDote &&
                Player.player.GetHP() > 2) {
                // Applied only when HP is above 2, which is more than the 2 points dealt here.
                EventList.eventList.AddPlayerPoisonEvent(2);
                Player.player.HPLoss(null, 2, Enemy.SpecialAttack.None, Player.player.transform.forward, 0, 1);
            } 


            // The damage check reads poisonBar.isActive(), so it has to run before this fade.
            poisonBar.TriggerFade();
        }
    }

    /// <summary>
    /// The first positive value from an enemy claims the bar with duration -1, so the value drives
    /// it rather than a timer. Later calls from the same enemy update the value, and a value of
    /// zero or less releases the claim and fades the bar.
    /// </summary>
    public void SetBeamBarValue(float freezeBarValue, Enemy _beamer) {

        if (beamGuy != null && beamGuy != _beamer) { return;}

        if ( beamGuy == null && freezeBarValue > 0) {
            beamGuy = _beamer;
            int _addFreeze = Player.player.GetPlayerGUI().GetFreeIndex();
            Player.player.GetPlayerGUI().AddIndex(_addFreeze);
            beamBar.SetBar(Statuses.Status.PlayerFreeze,
                Player.player.transform,
                _addFreeze,
                -1);
            // The label uses PlayerFreezing while the bar itself is set with PlayerFreeze.
            Player.player.GetPlayerGUI().SetLabel( Statuses.Status.PlayerFreezing,
                0,
                true);
        }
        beamBar.SetBarValue(freezeBarValue);
        if (freezeBarValue <= 0) {
            beamGuy = null;
            beamBar.TriggerFade();
        }
    }

    public void HealthBarColor(Color fgc) {
        healthBar.foregroundWidget.color = fgc;
    }

    /// <summary>
    /// A factor of deltaTime*3 is about 0.05 per frame at 60 fps, much slower than the stamina
    /// slider's easing.
    /// </summary>
    public void UpdateHealthBar(float val) {
        healthBar.value = Mathf.Lerp(healthBar.value, val, Time.deltaTime * 3);
    }
}
