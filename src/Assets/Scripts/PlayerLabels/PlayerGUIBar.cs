/*
 * Countdown bar shown in a player label slot. SetBar sets the duration and slot, Update drains the
 * slider while the game runs, and spell pause events freeze it. ResetLabel gives the slot back to
 * the player GUI.
 */
using UnityEngine;

public class PlayerGUIBar : PlayerGUILabel {

    [Header("Bar")]
    [SerializeField]
    private UISlider slider;

    private int savedIndex;

    private bool isSpell;

    public override void EnableMore()
    {
        base.EnableMore();
        // These subscriptions are paired with the removals in DisableMore, so a hidden bar stops
        // reacting to spell events.
        EventManager.spellPause += SpellPause;
        EventManager.spellResume += SpellResume;
    }

    public override void DisableMore()
    {
        base.DisableMore();
        EventManager.spellPause -= SpellPause;
        EventManager.spellResume -= SpellResume;
    }


    public virtual void SpellResume()
    {
        isSpell = false;
    }

    public virtual void SpellPause()
    {
        isSpell = true;
    }

    public override void SetBar(Statuses.Status status, Transform playerTrans, int _index, float _duration)
    {
        slider.gameObject.SetActive(true);

        timer = 0f;

        duration = _duration;

        savedIndex = _index;
        targetTrans = playerTrans;

        offset = targetTrans.up * (savedIndex * indexMultiplier);

        NGUITools.SetActive(gameObject, true);
    }

    public override void ResetLabel()
    {
        base.ResetLabel();

        Player.player.GetPlayerGUI().RemoveIndex(savedIndex);
        isSpell = false;
    }

    public override void Update()
    {
        base.Update();

        // A duration of -1 marks a bar that does not count down; its value then changes only
        // through SetBarValue.
        if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && !isSpell && duration != -1f)
        {
            timer += Time.deltaTime;
            // With a duration of 4 and a timer of 1, the bar reads 0.75; it reaches 0 when the
            // timer equals the duration.
            slider.value = 1f - (timer / duration);
        }
    }


    public override void SetBarValue(float val)
    {
        slider.value = val;
    }

    public override void ResetTimer(float duration)
    {
        base.ResetTimer(duration);

        // The timer restarts after the base restarts the hide coroutine, so the bar refills to
        // full.
        timer = 0f;
    }
}
