using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerAmmo
{

    [SerializeField]
    [Header("Label")]
    private List<UILabel> arrowLabels;

    [SerializeField]
    [Header("Arrows")]
    private int arrows;

    [SerializeField]
    [Header("Particle")]
    private ParticleSystem arrowPicked;

    #region Arrows

    //Method GetArrows: returns the amount of arrows the player has
    public int GetArrows()
    {
        return arrows;
    }

    //Method UseArrow: decrements the arrow count, afterwards it updates to keep you informed
    public void UseArrow()
    {
        arrows--;

        //if a tutorial is active, the arrow count will never go below 1
        if (TutorialManager.tManager.IsTutorial())
        {
            if (arrows <= 1)
            {
                arrows = 1;
            }
        }

        else
        {
            if (arrows <= 0)
            {
                arrows = 0;
            }
        }

        UpdateArrowCount();
    }

    //Method UpdateArrowCount: goes through each label and updates them to the current arrowCount
    private void UpdateArrowCount()
    {
        string label = arrows + "/" + MaxArrows();

        if (Player.player.GetSpell().IsDesperate())
        {
            label = "Infinity";
        }
        

        foreach(UILabel arrowLabel in arrowLabels)
        {
            arrowLabel.text = label;
        }
    }

    //Method MaxArrows: returns the max number of arrows the player has stored
    private int MaxArrows()
    {
        return Player.player.GetAttribute().QuiverCap;
    }

    //Method SetCutSceneAmmo: sets the ammo of the player incremented by one for cutscenes
    public void SetCutSceneAmmo()
    {
        arrows++;
    }

    //Method ResetArrows: caps the arrow count at the max number
    public void ResetArrows()
    {
        if (arrows >= MaxArrows())
        {
            arrows = MaxArrows();
        }

        UpdateArrowCount();
    }

    //Method FillQuiver: fills the quiver after a scene transition with the correct number
    public void FillQuiver()
    {
        if (GameSave.LoadIntData(GameSave.DataType.CurrentHearts) != 0)
        {
            arrows = GameSave.LoadIntData(GameSave.DataType.CurrentArrows);
        }
        else
        {
            arrows = MaxArrows();
        }

        UpdateArrowCount();
    }

    //Method IsQuiverFull: returns whether the player's quiver is filled up or not
    public bool IsQuiverFull()
    {
        return arrows >= MaxArrows();
    }

    //Method AmmoOver: decides what to do when your weapon is out of ammo
    public void AmmoOver()
    {
        if (arrows <= 0)
        {
            if (Player.player.GetWeaponClass() == ArmoryEnums.ItemClass.Bow.ToString() || Player.player.GetWeaponClass() == ArmoryEnums.ItemClass.Spear.ToString())
            {
                if (!Player.player.GetSpell().IsDesperate())
                {
                    Player.player.GetPlayerGUI().SetLabel(Statuses.Status.NoAmmo, 0, true);
                    Player.player.GetSwap().SwitchWeapons();
                }
            }
        }

        UpdateArrowCount();
    }

    //Method CanBuyArrows: returns whether or not the player can buy arrows from the shop
    public bool CanBuyArrows()
    {
        return arrows < MaxArrows();
    }

    public bool ArrowPickUp(int arrowCount, bool blockMessage = false)
    {
        if (IsQuiverFull())
        {
            if (!blockMessage)
            {
                Player.player.GetPlayerGUI().SetLabel(Statuses.Status.QuiversFull, 0, true);
            }

            return false;
        }

        if (!blockMessage)
        {
            arrowPicked.Play();
            Player.player.GetRender().FlashAsura(Color.white, 0);
            Player.player.GetSFX().AsuraRefillArrows();
        }

        EventList.eventList.QuiverUse(arrowCount.ToString());
        //increase the arrows
        arrows += arrowCount;

        //need to make sure it doesn't increase over the max arrows
        if (arrows > MaxArrows())
        {
            arrows = MaxArrows();
        }

        UpdateArrowCount();

        return true;
    }

    #endregion
}
