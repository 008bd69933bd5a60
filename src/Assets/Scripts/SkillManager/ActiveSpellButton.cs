using UnityEngine;

// A spell slot: on the HUD (cast with its pad hotkey, or a click) and again on the spell dial (picked with the right
// stick and confirmed, or clicked); PlayerSkills keeps the two sets side by side. Its chakra fills with the kills
// (not with those of its own spell) until the spell can be cast; the rune data's "chakra" says how many it takes. A
// spell new to the slot comes charged. Casting empties it, and every slot waits a moment after any cast. While its
// spell lasts, it shows the time left.
public class ActiveSpellButton : OgreBehaviour
{
	[Header("Spell")]
	[SerializeField]
	private RuneManager.RuneType activeRune = RuneManager.RuneType.None;
	// the HUD's slot (it takes the hotkey), or the spell dial's
	[SerializeField]
	private bool hudButton;

	[Header("Sprites")]
	[SerializeField]
	private UISprite sprite;
	[SerializeField]
	private UISprite chakra;
	[SerializeField]
	private UISprite duration;
	[SerializeField]
	private UISprite hover;
	[SerializeField]
	private UISprite keySprite;

	[Header("Labels")]
	[SerializeField]
	private UILabel chakraLabel;
	[SerializeField]
	private UILabel shieldLabel;

	[Header("Flash")]
	[SerializeField]
	private TweenAlpha flash;

	[Header("Pop Up")]
	[SerializeField]
	private Transform popPos;
	[SerializeField]
	private RuneScreenPopUp runePop;

	private KeyCode hotKey = KeyCode.None;
	private int chakraCount;
	private int chakraNeeded = 1;
	private float cdTimer;
	private float dur;
	private float durTimer = -1f;
	private bool popOpen;

	#region Rune

	public RuneManager.RuneType GetActiveRune()
	{
		return activeRune;
	}

	// a spell taken into an empty slot comes charged; an upgrade keeps the count, and a reloaded run sets what it still
	// waited for after (PlayerSkills.LoadChakras). RefreshChakras brings the count within the spell's need, and empties
	// a slot left without one
	public void SetActiveRune(RuneManager.RuneType rune)
	{
		if (activeRune == RuneManager.RuneType.None)
		{
			chakraCount = int.MaxValue;
		}
		activeRune = rune;
		RefreshChakras();
	}

	private RuneManager.RuneType BaseRune(RuneManager.RuneType rune)
	{
		return RuneManager.rManager.GetUpgrade().DefaultRune(rune);
	}

	#endregion

	#region Chakra

	// the chakras the spell still waits for, which the run saves as the slot's cooldown ("ActiveSlotCD"): 0 is ready,
	// as a new spell comes and as a death leaves every slot
	public int GetChakra()
	{
		return chakraNeeded - chakraCount;
	}

	public void SetChakra(int value)
	{
		chakraCount = chakraNeeded - value;
		RefreshChakras();
	}

	// a kill charges every slot but the one whose spell made it, and none while its spell still runs
	public bool CanFillChakra(RuneManager.RuneType rune)
	{
		if (activeRune == RuneManager.RuneType.None || durTimer >= 0f)
		{
			return false;
		}
		return rune == RuneManager.RuneType.None || BaseRune(rune) != BaseRune(activeRune);
	}

	public void IncreaseChakra(int value)
	{
		if (activeRune == RuneManager.RuneType.None)
		{
			return;
		}
		bool wasFull = chakraCount >= chakraNeeded;
		chakraCount += value;
		RefreshChakras();
		if (!wasFull && chakraCount >= chakraNeeded)
		{
			Flash();
		}
	}

	public void RefreshChakras()
	{
		if (activeRune == RuneManager.RuneType.None)
		{
			chakraNeeded = 1;
			chakraCount = 0;
			sprite.spriteName = "NoneTex";
			chakra.fillAmount = 0f;
			chakraLabel.text = string.Empty;
			UpdateShields();
			return;
		}

		int need = RuneManager.rManager.FetchRuneDataInt(BaseRune(activeRune).ToString(), "chakra");
		chakraNeeded = need > 1 ? need : 1;
		chakraCount = Mathf.Clamp(chakraCount, 0, chakraNeeded);

		sprite.spriteName = RuneManager.rManager.FetchRuneDataStr(activeRune.ToString(), "texture");
		sprite.color = IsReady() ? StatsScreen.stats.GetColor(activeRune) : Color.grey;
		chakra.fillAmount = (float)chakraCount / chakraNeeded;
		if (cdTimer > 0f)
		{
			chakraLabel.text = ((int)Mathf.Floor(cdTimer) + 1).ToString();
		}
		else if (chakraCount < chakraNeeded)
		{
			chakraLabel.text = (chakraNeeded - chakraCount).ToString();
		}
		else
		{
			chakraLabel.text = string.Empty;
		}
		UpdateShields();
	}

	private bool IsReady()
	{
		return activeRune != RuneManager.RuneType.None && chakraCount >= chakraNeeded && cdTimer <= 0f;
	}

	// every slot waits a moment after a spell is cast
	public void ForceCD(int seconds)
	{
		cdTimer = Mathf.Max(cdTimer, seconds);
		RefreshChakras();
	}

	public void ResetSpell()
	{
		chakraCount = 0;
		cdTimer = 0f;
		FinishSpell();
		ResetFlash();
		RefreshChakras();
	}

	#endregion

	#region Casting

	public void ActiveSpell()
	{
		if (activeRune == RuneManager.RuneType.None)
		{
			return;
		}
		if (!IsReady())
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerSpellNotReady, 0f, true);
			return;
		}
		if (!Player.player.GetSkills().CanCastSpell(activeRune) || (Player.player.IsShieldRune(activeRune) && !Player.player.CanRechargeShield(activeRune)))
		{
			Player.player.GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat, 0f, true);
			return;
		}

		chakraCount = 0;
		RefreshChakras();
		// the same slot in the other set shows the cast too
		Player.player.GetSkills().UpdateSpellDial(activeRune, !hudButton);
		Player.player.GetSkills().SpellActivation(activeRune);
	}

	// the same spell was cast from the other set's slot
	public void UpdateSpellCast()
	{
		chakraCount = 0;
		RefreshChakras();
	}

	public void TriggerDuration(float time)
	{
		dur = Mathf.Max(time, 0.01f);
		durTimer = time;
		duration.enabled = true;
		duration.fillAmount = 1f;
	}

	public void FinishSpell()
	{
		durTimer = -1f;
		duration.fillAmount = 0f;
		duration.enabled = false;
	}

	public void UpdateShields()
	{
		if (activeRune != RuneManager.RuneType.None && Player.player.IsShieldRune(activeRune) && Player.player.IsShieldActive(activeRune))
		{
			shieldLabel.text = Player.player.GetShieldValue().ToString();
		}
		else
		{
			shieldLabel.text = string.Empty;
		}
	}

	private void OnClick()
	{
		ActiveSpell();
		if (!hudButton)
		{
			Player.player.GetSkills().CloseSpellDial();
		}
	}

	#endregion

	#region Looks

	public void Flash()
	{
		flash.enabled = true;
		flash.ResetToBeginning();
		flash.PlayForward();
	}

	public void ResetFlash()
	{
		flash.ResetToBeginning();
		flash.enabled = false;
	}

	// picked on the spell dial: lit, with the rune's description above it
	public void SelectHover(bool enable)
	{
		hover.enabled = enable;
		if (runePop == null)
		{
			return;
		}
		if (enable && activeRune != RuneManager.RuneType.None)
		{
			runePop.OpenRune(this);
			popOpen = true;
		}
		else if (popOpen)
		{
			runePop.Off();
			popOpen = false;
		}
	}

	public Transform GetTrans()
	{
		return popPos != null ? popPos : transform;
	}

	public void SetPos(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	#endregion

	#region Input

	public KeyCode GetKey()
	{
		return hotKey;
	}

	public void SetHotKey(KeyCode key)
	{
		hotKey = key;
		InputChanged();
	}

	// shows the hotkey's pad button (the keyboard has none)
	public override void InputChanged()
	{
		string texture = hotKey == KeyCode.None ? string.Empty : InputManager.input.GetTextureName(hotKey);
		keySprite.spriteName = texture;
		keySprite.alpha = texture == string.Empty ? 0f : 1f;
	}

	// the dial's slot that the right stick points at, if it is this one
	public ActiveSpellButton StartingNode(Vector3 stick)
	{
		Vector2 dir = new Vector2(stick.x, stick.y);
		Vector2 slot = new Vector2(transform.localPosition.x, transform.localPosition.y);
		if (dir.x * dir.x + dir.y * dir.y < 0.25f || slot.x * slot.x + slot.y * slot.y < 1e-4f)
		{
			return null;
		}
		return Vector3.Angle(new Vector3(dir.x, dir.y, 0f), new Vector3(slot.x, slot.y, 0f)) < 45f ? this : null;
	}

	public override void Update()
	{
		bool running = GameManager.gManager.GetGameState() == GameStates.GameState.Running;
		if (running && cdTimer > 0f)
		{
			cdTimer -= Time.deltaTime;
			RefreshChakras();
		}
		if (running && durTimer >= 0f)
		{
			durTimer -= Time.deltaTime;
			duration.fillAmount = Mathf.Clamp01(durTimer / dur);
			if (durTimer < 0f)
			{
				FinishSpell();
			}
		}

		PlayerSkills skills = Player.player.GetSkills();
		if (hudButton)
		{
			if (running && hotKey != KeyCode.None && skills.GetSpellDialAlpha() == 0f && InputManager.input.GetProcess().SpellButtonPressed(hotKey))
			{
				ActiveSpell();
			}
		}
		else if (skills.GetSpellDialAlpha() == 1f && skills.GetCurrentSelected() != this && skills.CanTakeInput() && !InputManager.input.IsKeyboard())
		{
			Vector3 stick = new Vector3(InputManager.input.GetAxis().GetRightAnalogX(), InputManager.input.GetAxis().GetRightAnalogY(), 0f);
			if (StartingNode(stick) == this)
			{
				skills.SetCurrentSelectedSpell(this);
			}
		}
	}

	#endregion
}
