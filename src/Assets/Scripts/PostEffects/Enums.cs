/*
 * Declares enumerations of mode choices for image effects, covering lens flare, bloom and
 * antialiasing settings.
 */
namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Members take implicit values from zero in declaration order, so reordering any enum here
	/// changes their numbers.
	/// </summary>
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}

	public enum TweakMode34
	{
		Basic,
		Complex
	}

	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}

	public enum BloomScreenBlendMode
	{
		Screen,
		Add
	}

	public enum AAMode
	{
		FXAA2,
		FXAA3Console,
		FXAA1PresetA,
		FXAA1PresetB,
		NFAA,
		SSAA,
		DLAA
	}
}
