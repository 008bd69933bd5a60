/*
 * Central hub of static, parameterless C# events for UI updates, pause and resume, spell and
 * boss-spell moments, main-menu reset, focus changes and input changes. Listeners subscribe to the
 * static events directly, while senders call the matching instance method through the eManager
 * singleton set in Awake. Each raise method checks for null first, so raising an event that has no
 * subscribers does nothing. Handlers run synchronously, in the order they subscribed.
 */
using UnityEngine;
using TelriTor;

public class EventManager : MonoBehaviour
{
    public static EventManager eManager;

    void Awake()
    {
        eManager = this;
    }

    public delegate void UIEvent();
    /// <summary>
    /// Static events keep references to their handlers' targets until those handlers unsubscribe.
    /// </summary>
    public static event UIEvent uiEvent;

    public void UIEventTrigger()
    {
        // The event field is null when nothing is subscribed, which is the case this check covers.
        if (uiEvent != null)
        {
            uiEvent();
        }
    }

    public delegate void Pause();
    public static event Pause pause;

    public void PauseGame() {
        if (pause != null) { pause(); }
    }

    public delegate void Resume();
    public static event Resume resume;

    public void ResumeGame() {
        if (resume != null) { resume(); }
    }

    public delegate void SpellPause();
    public static event SpellPause spellPause;

    public void SpellMomentPause()
    {
        if (spellPause != null) { spellPause(); }
    }

    public delegate void SpellResume();
    public static event SpellResume spellResume;

    public void SpellMomentResume()
    {
        if (spellResume != null) { spellResume(); }
    }


    public delegate void BossSpell();
    public static event BossSpell bossSpell;

    public void BossSpellEvent()
    {
        if (bossSpell != null) { bossSpell(); }
    }

    public delegate void BossSpellEnd();
    public static event BossSpellEnd bossSpellEnd;

    public void BossSpellEndEvent()
    {
        if (bossSpellEnd != null) { bossSpellEnd(); }
    }

    public delegate void MainMenu();
    public static event MainMenu mainMenu;

    public void MainMenuReset() {
        if (mainMenu != null) { mainMenu(); }
    }

    public delegate void FocusChange();
    public static event FocusChange focus;

    public void FocusReset() {
        if (focus != null) { focus(); }
    }

    public delegate void RuneFocus();
    public static event RuneFocus runefocus;

    public void RuneFocusChange() {
        if (runefocus != null) { runefocus(); }
    }

    public delegate void InputChanged();
    public static event InputChanged inputChanged;

    public void InputChangedEvent() {
        if(inputChanged != null) { inputChanged(); }
    }

    public delegate void KeyBoardControl();
    public static event KeyBoardControl keyboardControl;

    public void KeyBoardControlEvent() {
        if (keyboardControl != null) { keyboardControl(); }
    }
}
