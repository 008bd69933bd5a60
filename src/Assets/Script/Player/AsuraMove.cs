using UnityEngine;
using GameStates;

// The Asura's motor: what the Asura is doing (its CharacterState), the clip that shows it, and how it moves. The
// player's input, attacks and spells point it (SetSpeed, UpdateMoveDir, SetCharState); it turns to the movement keys
// or the stick, runs, rolls, dashes and is knocked back, walking with the CharacterController.
//
// The clips it plays on the Asura's Animation are named after the states: Idle, Run, Attack, Attack2, StunAttack,
// Roll, Reaction, Stun, Charge, Chest, Death, FirstDeath, Entry, Hover, TakeOff, Spell1 ... Spell9End. Idle and the
// attacks have a clip of their own for each weapon class (SwordIdle, BowAttack, HammerStunAttack, ...); the unarmed
// Asura (Default weapon, or bare-handed as Maraka) uses the plain ones. A boss killed in its finisher cut-scene plays
// its own kill: AsuraVarjunaDeath (ArcherBoss), AsuraLomashDeath, AsuraMonkeyBossRangeDeath, else BossKill.
[RequireComponent(typeof(CharacterController))]
public class AsuraMove : OgreBehaviour
{
	public enum CharacterState
	{
		Idle,
		Running,
		Attacking,
		Attacking2,
		StunAttack,
		Roll,
		Reaction,
		Stun,
		Charge,
		Chest,
		Death,
		FirstDeath,
		Entry,
		Hover,
		TakeOff,
		BossKill,
		Spell1,
		Spell1End,
		Spell3,
		Spell4,
		Spell5,
		Spell5End,
		Spell6,
		Spell7,
		Spell8,
		Spell8End,
		Spell9,
		Spell9End
	}

	// the clips that differ with the weapon in hand
	private static readonly string[] weaponAnims = { "Idle", "Attack", "Attack2", "StunAttack" };

	[SerializeField]
	private Animation heroAnim;

	[Header("Movement")]
	[SerializeField]
	private float rollSpeed = 12f;
	[SerializeField]
	private float impulseDamping = 10f;

	private CharacterController controller;
	private Transform asuraTrans;
	private CharacterState charState = CharacterState.Idle;
	private string currentClip = string.Empty;
	private float speed;
	private Vector3 moveDir = Vector3.forward;
	// a dash or a knock-back, dying away
	private Vector3 impulse;

	private void Awake()
	{
		asuraTrans = transform;
		controller = GetComponent<CharacterController>();
		UpdateMoveDir();
	}

	#region States

	public CharacterState GetCharState()
	{
		return charState;
	}

	// what the game asks the Asura to do; a dead or stunned Asura does nothing until it is reset
	public void SetCharState(CharacterState state)
	{
		if (IsDeadState() || charState == CharacterState.Stun)
		{
			return;
		}
		Play(state);
	}

	// forces the state, whatever the Asura was doing
	public void ResetCharState(CharacterState state)
	{
		if (state != CharacterState.Running)
		{
			speed = 0f;
		}
		Play(state);
	}

	// back from the dead
	public void ReincarnateCharState(CharacterState state)
	{
		speed = 0f;
		impulse = Vector3.zero;
		Play(state);
	}

	// the poses of the main menu (hovering, taking off), played at once while the motor itself is off
	public void MenuAnimation(CharacterState state)
	{
		speed = 0f;
		impulse = Vector3.zero;
		charState = state;
		currentClip = ClipName(state);
		heroAnim.Play(currentClip);
	}

	public bool IsAttacking()
	{
		return charState == CharacterState.Attacking || charState == CharacterState.Attacking2 || charState == CharacterState.StunAttack;
	}

	// free, or late enough in a swing to chain the next one
	public bool CanAttack()
	{
		if (charState == CharacterState.Idle || charState == CharacterState.Running)
		{
			return true;
		}
		return IsAttacking() && Player.player.GetPlayerAttack().CanCancelAttack();
	}

	public bool CanRoll()
	{
		return CanAttack();
	}

	// whether the Asura may turn to face the mouse
	public bool RotateLook()
	{
		return charState == CharacterState.Idle || IsAttacking();
	}

	public bool IsSpellActive()
	{
		return charState >= CharacterState.Spell1 && charState <= CharacterState.Spell9End;
	}

	private bool IsDeadState()
	{
		return charState == CharacterState.Death || charState == CharacterState.FirstDeath;
	}

	// the states that wait for the game to end them: loops, death, and the spells that wait for their target
	private bool IsHeld(CharacterState state)
	{
		switch (state)
		{
			case CharacterState.Idle:
			case CharacterState.Running:
			case CharacterState.Stun:
			case CharacterState.Hover:
			case CharacterState.Death:
			case CharacterState.FirstDeath:
			case CharacterState.TakeOff:
			case CharacterState.Spell1:
			case CharacterState.Spell5:
			case CharacterState.Spell8:
			case CharacterState.Spell9:
				return true;
		}
		return false;
	}

	private bool IsLoop(CharacterState state)
	{
		return state == CharacterState.Idle || state == CharacterState.Running || state == CharacterState.Stun || state == CharacterState.Hover;
	}

	private void Play(CharacterState state)
	{
		charState = state;
		currentClip = ClipName(state);
		if (!IsLoop(state))
		{
			// an action starts from its beginning, even when it plays already
			heroAnim.Stop();
		}
		heroAnim.CrossFade(currentClip);
		if (state == CharacterState.Roll)
		{
			UpdateMoveDir();
		}
	}

	// when a one-shot action has played out, the Asura stands or runs again
	private void UpdateState()
	{
		if (charState == CharacterState.Idle || charState == CharacterState.Running)
		{
			CharacterState free = speed > 0f ? CharacterState.Running : CharacterState.Idle;
			if (free != charState)
			{
				Play(free);
				return;
			}
		}

		if (heroAnim.IsPlaying(currentClip))
		{
			return;
		}

		if (IsLoop(charState))
		{
			heroAnim.CrossFade(currentClip);
		}
		else if (!IsHeld(charState))
		{
			Play(speed > 0f ? CharacterState.Running : CharacterState.Idle);
		}
	}

	#endregion

	#region Animations

	public string GetAnimationName(string anim)
	{
		foreach (string weaponAnim in weaponAnims)
		{
			if (weaponAnim == anim)
			{
				return WeaponClass() + anim;
			}
		}
		return anim;
	}

	// the weapon class whose clips the Asura uses; the unarmed ones have no prefix
	private string WeaponClass()
	{
		if (Player.player == null || Player.player.GetAttribute() == null || Player.player.GetAttribute().OneShotOneKill > 0)
		{
			return string.Empty;
		}
		string weapon = Player.player.GetWeaponClass();
		if (weapon == ArmoryEnums.ItemClass.Default.ToString() || weapon == ArmoryEnums.ItemClass.None.ToString())
		{
			return string.Empty;
		}
		return weapon;
	}

	private string ClipName(CharacterState state)
	{
		switch (state)
		{
			case CharacterState.Idle:
				return GetAnimationName("Idle");
			case CharacterState.Running:
				return GetAnimationName("Run");
			case CharacterState.Attacking:
				return GetAnimationName("Attack");
			case CharacterState.Attacking2:
				return GetAnimationName("Attack2");
			case CharacterState.StunAttack:
				return GetAnimationName("StunAttack");
			case CharacterState.BossKill:
				return FinisherClip();
		}
		return state.ToString();
	}

	private string FinisherClip()
	{
		switch (GameManager.gManager.GetBoss())
		{
			case BossType.ArcherBoss:
				return "AsuraVarjunaDeath";
			case BossType.Lomash:
				return "AsuraLomashDeath";
			case BossType.MonkeyRangeBoss:
				return "AsuraMonkeyBossRangeDeath";
		}
		return "BossKill";
	}

	// seconds that the state's clip plays at its speed
	public float GetAnimationLength(CharacterState state)
	{
		AnimationState clip = heroAnim[ClipName(state)];
		if (clip == null)
		{
			return 0f;
		}
		if (clip.speed > 0f)
		{
			return clip.length / clip.speed;
		}
		return clip.length;
	}

	// the weapon in hand changed: stand with it
	public void UpdateIdleAnimation()
	{
		if (charState == CharacterState.Idle)
		{
			currentClip = ClipName(CharacterState.Idle);
			heroAnim.CrossFade(currentClip);
		}
	}

	// the clips' speeds that follow the attributes: the attack speed and the slowed run
	public void SetSpeeds()
	{
		PlayerAttributes attribute = Player.player.GetAttribute();
		if (attribute == null)
		{
			return;
		}

		bool ranged = Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Range;
		float attackSpeed = ranged ? RangeAttackSpeed(attribute) : attribute.GetMeleeAS;
		foreach (string anim in weaponAnims)
		{
			if (anim == "Idle")
			{
				continue;
			}
			AnimationState clip = heroAnim[GetAnimationName(anim)];
			if (clip != null)
			{
				clip.speed = attackSpeed;
			}
		}

		AnimationState run = heroAnim[GetAnimationName("Run")];
		if (run != null)
		{
			run.speed = Player.player.GetPlayerEffects().GetDebuffMS();
		}
	}

	// a shot lasts its clip and the weapon's delay (negative when fast), at most twice as fast as the clip
	private float RangeAttackSpeed(PlayerAttributes attribute)
	{
		AnimationState clip = heroAnim[GetAnimationName("Attack")];
		if (clip == null)
		{
			return 1f;
		}
		float length = clip.length;
		return length / Mathf.Max(length * 0.5f, length + attribute.GetRangeAS);
	}

	#endregion

	#region Movement

	public void SetSpeed(float value)
	{
		speed = Mathf.Max(0f, value);
	}

	public float GetSpeed()
	{
		return speed;
	}

	// the Asura moves the way it faces
	public void UpdateMoveDir()
	{
		Vector3 facing = transform.forward;
		facing.y = 0f;
		if (facing.sqrMagnitude > 1e-6f)
		{
			moveDir = facing.normalized;
		}
	}

	public void AsuraDash(Vector3 force)
	{
		impulse += Flat(force);
	}

	// knocked back from where the force points; kb staggers the Asura (whatever it does when it is a cut-scene's)
	public void Slam(Vector3 force, bool kb, bool cutScene)
	{
		impulse = -Flat(force);
		if (!kb || IsDeadState())
		{
			return;
		}
		if (cutScene || charState == CharacterState.Idle || charState == CharacterState.Running || IsAttacking())
		{
			Player.player.GetPlayerAttack().CancelAttack(false);
			speed = 0f;
			Play(CharacterState.Reaction);
		}
	}

	// stops, unless the movement keys still drive the Asura
	public void TryStop()
	{
		if (InputDirection() != Vector3.zero && CanSteer())
		{
			return;
		}
		speed = 0f;
	}

	// the player may not move now: the Asura stops running (a knock-back still carries it)
	public void ResetMove()
	{
		speed = 0f;
	}

	public void ResetCharMove()
	{
		speed = 0f;
		impulse = Vector3.zero;
		UpdateMoveDir();
		Play(CharacterState.Idle);
	}

	private static Vector3 Flat(Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	// the movement keys or the left stick, turned to the camera's view of the ground
	private Vector3 InputDirection()
	{
		if (InputManager.input == null)
		{
			return Vector3.zero;
		}
		float vert = InputManager.input.GetAxis().GetVertical();
		float horiz = InputManager.input.GetAxis().GetHorizontal();
		if (vert == 0f && horiz == 0f)
		{
			return Vector3.zero;
		}

		Vector3 forward = Vector3.forward;
		Vector3 right = Vector3.right;
		if (Camera.main != null)
		{
			Transform cam = Camera.main.transform;
			forward = Flat(cam.forward);
			if (forward.sqrMagnitude < 1e-4f)
			{
				// looking straight down: up on the screen is the camera's up
				forward = Flat(cam.up);
			}
			right = Flat(cam.right);
		}
		Vector3 dir = forward.normalized * vert + right.normalized * horiz;
		return dir.sqrMagnitude > 1e-6f ? dir.normalized : Vector3.zero;
	}

	// the player is in control of a free Asura
	private bool CanSteer()
	{
		if (GameManager.gManager.GetGameState() != GameState.Running || Time.timeScale == 0f)
		{
			return false;
		}
		if (charState != CharacterState.Idle && charState != CharacterState.Running)
		{
			return false;
		}
		if (!Player.player.HasFlightEnded() || Player.player.IsDead() || Player.player.GetPlayerEffects().IsStunned() || Player.player.GetSpell().IsSpellActive())
		{
			return false;
		}
		return !PlayerInventory.inventory.IsInventOpen() && !StatsScreen.stats.IsRuneScreenOpen();
	}

	private float MoveSpeed()
	{
		return Player.player.GetAttribute().Agility * Player.player.GetPlayerEffects().GetDebuffMS();
	}

	private void Move()
	{
		Vector3 velocity = Vector3.zero;
		if (charState == CharacterState.Running)
		{
			velocity = moveDir * speed * MoveSpeed();
		}
		else if (charState == CharacterState.Roll)
		{
			velocity = moveDir * rollSpeed;
		}
		velocity += impulse;

		impulse = Vector3.Lerp(impulse, Vector3.zero, impulseDamping * Time.deltaTime);
		if (impulse.sqrMagnitude < 0.01f)
		{
			impulse = Vector3.zero;
		}

		if (velocity != Vector3.zero && controller.enabled)
		{
			controller.SimpleMove(velocity);
		}
	}

	#endregion

	public override void Update()
	{
		Vector3 keys = InputDirection();
		if (keys != Vector3.zero && CanSteer())
		{
			asuraTrans.forward = keys;
			moveDir = keys;
			// the stick runs the Asura through Player.MoveTo; the keyboard's keys run it here
			if (InputManager.input.IsKeyboard() && TutorialManager.tManager.IsTypingComplete() && !TutorialManager.tManager.IsWait())
			{
				speed = 1f;
			}
		}

		UpdateState();
		Move();
	}
}
