using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The Asura's looks: the skin's material on its body and worn armour, tinted by what ails it (burning, poisoned),
// the frost texture while the cold slows it, the dead body, and the short flashes of colour that heals, hits and
// spells give it.
public class PlayerTexture : OgreBehaviour
{
	[Header("Body")]
	[SerializeField]
	private List<Renderer> bodyParts;
	[SerializeField]
	private List<Renderer> armorParts;

	[Header("Materials")]
	// one for each PlayerEnums.SkinType, in its order
	[SerializeField]
	private List<Material> skins;
	[SerializeField]
	private Material frozenSkin;
	[SerializeField]
	private Material deathSkin;

	[Header("Tints")]
	[SerializeField]
	private Color burnColor = new Color(1f, 0.55f, 0.25f, 1f);
	[SerializeField]
	private Color poisonColor = new Color(0.45f, 1f, 0.45f, 1f);
	[SerializeField]
	private float flashTime = 0.15f;

	private Material skin;
	private bool frozen;
	private bool dead;
	private Coroutine flashing;

	public void SetSkin()
	{
		int index = (int)AsuraStats.stats.GetSkin();
		if (skins != null && index < skins.Count)
		{
			skin = skins[index];
		}
		ResetAsuraBody();
	}

	// the body as the Asura's state has it now (called whenever a status comes or goes)
	public void ResetAsuraBody()
	{
		frozen = false;
		Apply(StatusColor());
	}

	public void FreezeTextureChange()
	{
		frozen = true;
		Apply(StatusColor());
	}

	// a flash of colour, held for the given seconds, then the body as it was
	public void FlashAsura(Color color, float hold = 0f)
	{
		if (dead)
		{
			return;
		}
		if (flashing != null)
		{
			StopCoroutine(flashing);
		}
		if (gameObject.activeInHierarchy)
		{
			flashing = StartCoroutine(Flash(color, hold));
		}
	}

	private IEnumerator Flash(Color color, float hold)
	{
		Apply(color);
		yield return new WaitForSeconds(flashTime + hold);
		flashing = null;
		Apply(StatusColor());
	}

	// the armour worn changed: the new pieces take the body's looks
	public void ArmorUpdate()
	{
		Apply(StatusColor());
	}

	public void DeathTexture()
	{
		StopFlash();
		dead = true;
		Apply(Color.white);
	}

	public void ResetTexture()
	{
		StopFlash();
		dead = false;
		frozen = false;
		Apply(Color.white);
	}

	private void StopFlash()
	{
		if (flashing != null)
		{
			StopCoroutine(flashing);
			flashing = null;
		}
	}

	private Color StatusColor()
	{
		PlayerEffects effects = Player.player.GetPlayerEffects();
		if (effects.IsBurning())
		{
			return burnColor;
		}
		if (effects.IsPoisonned())
		{
			return poisonColor;
		}
		return Color.white;
	}

	private Material BodyMaterial()
	{
		if (dead && deathSkin != null)
		{
			return deathSkin;
		}
		if (frozen && frozenSkin != null)
		{
			return frozenSkin;
		}
		return skin;
	}

	private void Apply(Color tint)
	{
		Material body = BodyMaterial();
		Paint(bodyParts, body, tint);
		Paint(armorParts, body, tint);
	}

	private static void Paint(List<Renderer> parts, Material body, Color tint)
	{
		if (parts == null)
		{
			return;
		}
		foreach (Renderer part in parts)
		{
			if (part == null || !part.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (body != null)
			{
				part.sharedMaterial = body;
			}
			part.material.color = tint;
		}
	}
}
