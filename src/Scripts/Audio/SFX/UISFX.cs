using UnityEngine;
using TelriTor;

// The menus' sounds, played flat (2D) through the SFXHandler.
public class UISFX : OgreBehaviour
{
	public static UISFX sfx;

	public void Awake()
	{
		sfx = this;
	}

	public void ButtonClick()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ButtonClick, false, false, SoundLibrary.SFX.SeventyFive, 1f);
	}

	// a choice that starts something (a new game, a profile, a floor)
	public void HeavyButton()
	{
		int num = OgreUltis.SystemRandValueMaxInclusive(1, 3);
		if (num == 1)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.main_menu_button_selection_01, false, false, SoundLibrary.SFX.SeventyFive, 1f);
		}
		else if (num == 2)
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.main_menu_button_selection_02, false, false, SoundLibrary.SFX.SeventyFive, 1f);
		}
		else
		{
			SFXHandler.sfx.Play(SoundLibrary.SFX.Name.main_menu_button_selection_03, false, false, SoundLibrary.SFX.SeventyFive, 1f);
		}
	}

	// the selection moves to another button
	public void Navigate()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ui_move, false, false, SoundLibrary.SFX.Fifty, 1f);
	}

	public void ShopOpen()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.ui_entrance, false, false, SoundLibrary.SFX.SeventyFive, 1f);
	}

	public void ShopBought()
	{
		SFXHandler.sfx.Play(SoundLibrary.SFX.Name.coin_drop, false, false, SoundLibrary.SFX.SeventyFive, 1f);
	}
}
