/*
 * Drives one of two loot actions from a single button type, chosen by buttonID: 0 consumes loot
 * through LootManager and 1 scavenges it. A press arrives either through Event or through Update
 * polling the input process, and both paths run the same gated action and then replay the flash
 * tween. During the tutorial an action goes through only when the tutorial is in the matching
 * state and its typing has finished. Outside the tutorial, consuming is blocked once the player is
 * at max level. EnableMore picks a disabled or enabled tint for the button's labels, textures and
 * sprites from the tutorial state and the max-level check.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootButton : OgreButton
{
    [SerializeField]
    UISprite button;
    [SerializeField]
    [Header ("Colors")]
    List<UILabel> labelHighlight;
    [SerializeField]
    List<UISprite> spriteHighlight;
    [SerializeField]
    List<UITexture> buttonList;
    [SerializeField]
    Color disableColor;
    [SerializeField]
    Color enableColor;

    [SerializeField]
    [Header ("Tween")]
    TweenAlpha flash;

    public override void EnableMore ()
    {
        base.EnableMore ();

        // ID 0 is the consume button; any other ID takes the second branch and is tinted from the
        // absorb state.
        if (buttonID == 0)
        {
            if (TutorialManager.tManager.LootState() || PlayerProgression.progress.IsMaxedLeveledUp ())
                SetColor (disableColor);
            else
                SetColor (enableColor);
        }
        else
        {
            if (TutorialManager.tManager.AbsorbState ())
                SetColor (disableColor);
            else
                SetColor (enableColor);
        }
    }

    /// <summary>
    /// Applies one colour to every label, texture and sprite in the three lists; an empty list is
    /// simply skipped.
    /// </summary>
    void SetColor (Color c)
    {
        for (int i = 0; i < labelHighlight.Count; i++) {
            labelHighlight [i].color = c;
        }

        for (int i = 0; i < buttonList.Count; i++) {
            buttonList [i].color = c;
        }

        for (int i = 0; i < spriteHighlight.Count; i++) {
            spriteHighlight [i].color = c;
        }
    }

    void Consume ()
    {
        // In the tutorial the max-level check is not applied; only the absorb state plus finished
        // typing lets the consume go through.
        if (TutorialManager.tManager.IsTutorial ())
        {
            if (TutorialManager.tManager.AbsorbState () && TutorialManager.tManager.IsTypingComplete ())
                LootManager.manager.Consume ();
        }
        else if (!PlayerProgression.progress.IsMaxedLeveledUp ())
            LootManager.manager.Consume ();
    }

    void Scavenge ()
    {
        if (TutorialManager.tManager.IsTutorial ())
        {
            if (TutorialManager.tManager.LootState () && TutorialManager.tManager.IsTypingComplete ())
                LootManager.manager.Loot ();
        }
        else
            LootManager.manager.Loot ();
    }

    void Flash ()
    {
        // Rewinding before playing makes every press replay the whole flash from its start, even
        // if a previous flash is still running.
        flash.ResetToBeginning ();
        flash.PlayForward ();
    }

    public override void Event ()
    {
        if (buttonID == 0)
        {
            Consume ();
            Flash ();
        }
        else if (buttonID == 1)
        {
            Scavenge ();
            Flash ();
        }
    }

    public override void Update ()
    {
        // Polled input mirrors Event: ID 0 listens only for the consume input, ID 1 only for
        // scavenge, and other IDs do nothing here.
        if (buttonID == 0 && InputManager.input.GetProcess ().Consume ())
        {
            Consume ();
            Flash ();
        }
        else if (buttonID == 1 && InputManager.input.GetProcess ().Scavenge ())
        {
            Scavenge ();
            Flash ();
        }
    }
}
