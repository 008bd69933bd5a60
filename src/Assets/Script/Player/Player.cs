/*
 * Drives the hero as a scene singleton: it holds the sibling player components, tracks current HP,
 * shield charge and the death and respawn flags, and hands all of these to other scripts through
 * getters. Each frame, Update syncs the health bar and the nav agent. Depending on the game state,
 * it then steers the hero toward a shop point, a cut-scene destination or an approached enemy, or
 * turns analog input into movement. Incoming hits go through HPLoss, which applies resistances,
 * ignores hits in invulnerable states, spends shield charge before HP, applies knockback and
 * resolves death or reincarnation. Healing, attribute refreshes and HP loss all finish in
 * UpdateHearts, which keeps the spell HP display, the HP label and the missing-HP damage buff in
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameStates;
using TelriTor;
using Tags;

/// <summary>
/// Awake overwrites the static field, so with several instances the last one awakened is the one
/// other scripts reach.
/// </summary>
public class Player : MonoBehaviour 
{	
	//Makes Player Script Accessable 
	public static Player player = null;
	
	//Variable Declaration
	[SerializeField]
	private PlayerInput pInput = null;
	/// <summary>
	/// Inspector-assigned sibling components; the getters below hand them out, so other systems
	/// reach player subsystems through this class.
	/// </summary>
	[Header("Player Components")]
	[SerializeField]
	private PlayerSpell pSpell = null;
    [SerializeField]
    private PlayerSkills pSkills = null;
	[SerializeField]  
    private PlayerDamage pDamage = null;
	[SerializeField]
    private PlayerAmmo pAmmo = null;
	[Header("Player Equips")]
	[SerializeField]
    private PlayerEquips equipment = null;
	[SerializeField]  
    private PlayerAttack pAttack = null;
    [SerializeField]
    private PlayerSFX pSound = null;
    [SerializeField]
    private AsuraStats pStats = null;
    [SerializeField]
    private AsuraMove hMove = null;
    [SerializeField]
    private Animation heroAnim = null;
    [SerializeField]
    private PlayerGUI playerGUI = null;
    [SerializeField]
    private PlayerTexture playerTexture = null;
	[SerializeField]
	private PlayerLockOn pLockOn = null;
	[SerializeField]
	private PlayerEffects pEffects = null;
	[Header("Special Components")]
	[SerializeField]
	private PlayerItemSwap itemSwap = null;
	[SerializeField]
	private Stamina staminaUI = null;
    [Header("Bars")]
    [SerializeField]
    private PlayerBars playerBar = null;
    [SerializeField]
    private UILabel hpLabel;

    // Misc
    [Header("Misc")]
    [SerializeField]
    private GameObject resolveHand1;
    [SerializeField]
    private GameObject resolveHand2;
    
    [SerializeField]
    private ParticleSystem orbPickUp;
    [SerializeField]
    private ParticleSystem oblation;
	[SerializeField]
	private ParticleSystem arogya;
	[SerializeField]
    private ParticleSystem goldPicked;
    [SerializeField]
    private GameObject baseMesh;
    [SerializeField]
    private ParticleSystem particle;
    [SerializeField]
    private GameObject lineGo;
    [SerializeField]
    private GameObject levelUpLight;

    [SerializeField]
    private float knockbackDistance = 15.0f;
    [SerializeField]
    private List<GameObject> entryTrail;

    //Player
    private Transform playerTrans = null;
	/// <summary>
	/// Created in Start and again in ResetPlayer; its Health is the HP cap used for clamping, the
	/// label and the bar fraction.
	/// </summary>
	private PlayerAttributes attribute = null;
	/// <summary>
	/// Float HP, clamped to the range 0 to Health by BloodHeal, SetBaseAttributes and HPLoss;
	/// SetBaseAttributes also raises it to at least 1.
	/// </summary>
	private float currentHP = 0;
	/// <summary>
	/// A counter rather than a flag, so overlapping stone effects nest: each GotStonned must be
	/// matched by a RemoveStonned before IsStonned turns false.
	/// </summary>
	private int stoneCounter = 0;

	/// <summary>
	/// Set only by Death and cleared by ResetPlayer; while true, HPLoss ignores hits and Update
	/// keeps the nav agent off.
	/// </summary>
	private bool deathConfirmed = false;
	private Vector3 origin;
	private PathNode room = null;
	/// <summary>
	/// Set when a fatal hit is survived through FoulDeal or a reincarnate item; while true, HPLoss
	/// ignores every hit.
	/// </summary>
	private bool respawn = false;
	private int bloodArrow = 0;
	
	/// <summary>
	/// False during the entry flight; Update skips shield, movement and input handling until
	/// AsuraEntry sets it.
	/// </summary>
	private bool flightEnd = false;
    private NavMeshAgent asuraAgent;
    
    //Levelup
    private float levelUpNotifyTimer = 0;

    //Focus Cam
    private Enemy approachEnemy;
    /// <summary>
    /// Compared squared against the squared distance in the cut-scene branch of Update, so a
    /// negative value works like its absolute value.
    /// </summary>
    private float approachDistance = 3.0f;
    
    //Rune disable from increasing after level up.
    private bool canOpenRuneScreen = false;
    private bool isPaused = false;
    /// <summary>
    /// Lets the InGameMenu branch of Update stop and idle the hero only on the first frame of each
    /// menu visit; it is cleared again once the state is back to Running.
    /// </summary>
    private bool reachedDest = false;
	/// <summary>
	/// Remaining shield charge, filled from ShieldHP by SetShieldValue and reduced by shieldBreak
	/// on each blocked hit.
	/// </summary>
	private float shieldValue = 0;
	private Transform cutsceneDestination;

	private Shop gameShop = null;

	

	/// <summary>
	/// Class name of the equipped weapon, compared with ArmoryEnums.ItemClass names in GetDamage
	/// and GetDmgBuff.
	/// </summary>
	private string weaponClass = "";
	

	/// <summary>
	/// The nav agent moves the transform, but its rotation is left to LookAt and
	/// TransformationRotate; the movement script starts disabled until PlayFly or Update enables
	/// it.
	/// </summary>
	private void Awake() {
		player = this;		

        asuraAgent = GetComponent<NavMeshAgent>();
        asuraAgent.updatePosition = true;
        asuraAgent.updateRotation = false;

		playerTrans = transform;
        hMove.enabled = false;
		origin = transform.position;
	}

	/// <summary>
	/// Attributes are built here rather than in Awake, so GetAttribute returns null to any caller
	/// that runs before Start.
	/// </summary>
	private void Start() {
		attribute = new PlayerAttributes();
		MenuHover();
		SampleAnimation();
		
	}

    /// <summary>
    /// Hooks the pause, UI hold, resume and main-menu events to the handlers in the Game States
    /// region and to MainMenu.
    /// </summary>
    public void OnEnable() {
        EventManager.pause                  += PauseGame;
        EventManager.uiEvent                += Hold;
        EventManager.resume                 += ResumeGame;
        EventManager.mainMenu               += MainMenu;
    }
	public bool IsInvul() {
        return invul;
    }
	public bool IsDead() {
		return deathConfirmed;
	}

	public PlayerSkills GetSkills() {
		return pSkills;
	}

    public PlayerDamage GetPlayerDamage() {
        return pDamage;
    }
    
    public PlayerSFX GetSFX() {
		return pSound;
	}

	public PlayerEquips GetEquipment() {
		return equipment;
	}

    public PlayerBars GetPlayerBar() {
        return playerBar;
    }

	public PlayerAttack GetPlayerAttack() {
        return pAttack;
    }

	public PlayerLockOn GetPlayerLockOn() {
        return pLockOn;
    }

	public PlayerGUI GetPlayerGUI() {
		return playerGUI;
	}

    public PlayerAmmo GetPlayerAmmo() {
        return pAmmo;
    }
    
    public PlayerEffects GetPlayerEffects() {
        return pEffects;
    }

	public PlayerInput GetPlayerInput() {
		return pInput;
	}

	public PlayerSpell GetSpell() {
		return pSpell;
	}

	public PlayerItemSwap GetSwap() {
		return itemSwap;
	}

	public PathNode GetRoom() {
		return room;
	}

	/// <summary>
	/// Returns null when the hero is not assigned to any room.
	/// </summary>
	public HeroUnit GetHeroStats() {
		if (GetRoom() != null) {
			return GetRoom().GetHeroStats();
		}
		return null;
	}

	public PlayerTexture GetRender() {
		return playerTexture;
	}

	/// <summary>
	/// Ends the entry flight: it shows the mesh, starts the rune-screen gate loop, hides every
	/// entry trail and sets flightEnd, so Update resumes normal handling.
	/// </summary>
	public void AsuraEntry() {
        TurnOnBaseMesh();
        StartCoroutine(CanOpenRuneScreen());
		SetEntryTrail(false);
        GameCam.cam.FogOfWarEnable(true);
        flightEnd = true;
        CutSceneCamera.cutScene.EntryTween();
        GetPlayerAttack().DisableAttack();
        GetPlayerAttack().RangReturn();
	}

	/// <summary>
	/// Ranger and Mage skins also swap the weapon set after the skin is applied.
	/// </summary>
	public void ReadyPlayer() {
		GetRender().SetSkin();
		if (AsuraStats.stats.GetSkin() == PlayerEnums.SkinType.Ranger || AsuraStats.stats.GetSkin() == PlayerEnums.SkinType.Mage) {
			GetSwap().SwitchWeapons();
		}
	}

	/// <summary>
	/// Starts the entry flight; flightEnd stays false so Update ignores input until AsuraEntry
	/// runs.
	/// </summary>
	public void PlayFly() {
		baseMesh.SetActive(true);
		flightEnd = false;
		hMove.enabled = true;
		ResumeAnim();
		hMove.SetCharState(AsuraMove.CharacterState.Entry);
		TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.Intro1);
		SetEntryTrail(true);
        GetPlayerAttack().DisableAttack();
	}

	/// <summary>
	/// For example, with the Mage skin and enable true, only the object named "Mage" is shown; with
	/// enable false, every trail is hidden.
	/// </summary>
	private void SetEntryTrail(bool enable) {
		string skinUsed = AsuraStats.stats.GetSkin().ToString();
		foreach (GameObject gm in entryTrail) {
			if (gm.name == skinUsed && enable) {
				gm.SetActive(true);
			}
			else {
				gm.SetActive(false);
			}
		}
	}

	public bool HasFlightEnded() {
		return flightEnd;
	}

	public void TurnOffBaseMesh() {
		baseMesh.SetActive(false);
	}

	public bool IsPlayingCutScene() {
		if (heroAnim.IsPlaying("AsuraVarjunaDeath") || heroAnim.IsPlaying("AsuraLomashDeath") || heroAnim.IsPlaying("BowAttack2") || heroAnim.IsPlaying("AsuraMonkeyBossRangeDeath")) {
			return true;
		}
		return false;
	}

	public void OrbPickUp() {
		pSound.ExpPickUp();
		orbPickUp.Play();
        GetRender().FlashAsura(Color.white, 0f);
	}

	/// <summary>
	/// Needs both a room and approachEnemy to be set. The hero keeps its own height while snapping
	/// to the room's hero point, the boss faces the opposite way, and the boss death animation
	/// starts one second later.
	/// </summary>
	public void CutSceneSetUp() {
		playerTrans.position = new Vector3(GetRoom().GetAsuraPoint().position.x, playerTrans.position.y, GetRoom().GetAsuraPoint().position.z);
		playerTrans.forward = GetRoom().transform.forward;
		approachEnemy.transform.position = GetRoom().GetBossPoint().position;
		approachEnemy.transform.forward = -GetRoom().transform.forward;
		
		StartCoroutine(KillEnemy());
		
	}

	
	private IEnumerator KillEnemy() {
		yield return new WaitForSeconds(1);
		approachEnemy.PlayAnimation("DeathFall");
	}

	public void FinishHim() {
		hMove.SetCharState(AsuraMove.CharacterState.BossKill);
	}

	/// <summary>
	/// Disables movement and puts the hero at a fixed menu position with no rotation.
	/// </summary>
	public void MenuHover () {
		hMove.MenuAnimation(AsuraMove.CharacterState.Hover);
		playerTrans.localRotation = Quaternion.identity;
        hMove.enabled = false;
        playerTrans.position = new Vector3(-0.382f, 0.654f, 2.15f);
	}

    public void ForceIdle() {
        Debug.LogWarning("Idle");
        hMove.UpdateIdleAnimation();
        heroAnim.CrossFade(hMove.GetAnimationName("Idle"));
    }

	/// <summary>
	/// Clearing the room calls RoomEnd on the old one; replacing it with another non-null room does
	/// not.
	/// </summary>
	public void SetPlayerRoom(PathNode p) {
		if (p == null && room != null) {
			room.RoomEnd();
		}
		room = p;
	}

	public void RenableRoom() {
		if (room != null) {
			room.Renable();
		}
		room = null;
	}

	/// <summary>
	/// Counts scaled frame time by hand; BarAnimate runs it through StartCoroutine. The "new
	/// WaitForSeconds" yields elsewhere in this class refer to Unity's type, not to this method.
	/// </summary>
	private IEnumerator WaitForSeconds(float numberOfSeconds) {
		float t = 0f;
		while (t < numberOfSeconds) {
			t += Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Counts time only while the game state is Running, so a 1 s wait with a 0.5 s pause in the
	/// middle lasts 1.5 s of play.
	/// </summary>
	private IEnumerator WaitForSecondsPausable(float numberOfSeconds) {
		float t = 0f;
		while (t < numberOfSeconds) {
			if (GameManager.gManager.GetGameState() == GameState.Running) {
				t += Time.deltaTime;
			}
			yield return null;
		}
	}

	public void NextLevel () {
		ResetPlayerPos();
		StartPlayer();
	}

	public void MainMenu () {
		ResetPlayer();
		playerTrans.localRotation = Quaternion.identity;
		MenuHover();
	}

	/// <summary>
	/// The agent is disabled before the saved position is applied, because an enabled agent with
	/// updatePosition on drives the transform itself; Update re-enables it when creatures exist. A
	/// teleport skips the distance-check restart and the stop.
	/// </summary>
	public void ResetPlayerPos(bool onlyResetPos = false, bool teleport = false) {
        asuraAgent.enabled = false;
        LoadPos();
		playerTrans.localRotation = Quaternion.identity;
		if (!teleport) {
            LevelGenerator.levelGen.StartDistanceCheck(true);
			heroAnim.enabled = true;
			Stop();
		}
	}

	/// <summary>
	/// A non-null point switches the state to CutScene; null only clears the target and leaves the
	/// state unchanged.
	/// </summary>
	public void SetCutScenePoint (Transform t) {
		cutsceneDestination = t;
		if (t != null) {
			GameManager.gManager.SetGameState(GameState.CutScene);
		}
	}

	/// <summary>
	/// StopAllCoroutines comes early, so pending invulnerability, delayed heals and the rune gate
	/// loop are cancelled. Attributes are recreated before SetBaseAttributes, so buffs apply to a
	/// fresh set. currentHP itself is not zeroed here; SetBaseAttributes clamps it to the range 1
	/// to Health.
	/// </summary>
	public void ResetPlayer () {
		savedHp = 0;
        damageSuffered = 0;
		GetPlayerEffects().DeathParticles(false);
		cutSceneHits = 0;
		GetPlayerEffects().ResetEffects();
        pInput.Reset();
        StopAllCoroutines();
        pSpell.ResetAllSpells();
        pAttack.ResetAttack();
        hMove.ResetCharMove();
        PlayerInventory.inventory.ResetInvent();
		canOpenRuneScreen = false;
		flightEnd = false;
		room = null;
		bloodArrow = 0;
		respawn = false;
		stoneCounter = 0;
		gameShop = null;
		cutsceneDestination = null;
		approachEnemy = null;
		shieldValue = 0;
		heroAnim.enabled = true;
		deathConfirmed = false;
		pSkills.ResetSkills(false);
        ResetPlayerPos();
		PlayIdle();
		attribute = new PlayerAttributes();
        playerBar.ResetBar();
		origin = transform.position;
		isPaused = false;
        ArmoryManager.aManager.ResetEquipment();
		SetBaseAttributes();
		DeactivateBlock();
		ResumeAnim();
		GetRender().ResetTexture();
	}

	/// <summary>
	/// Counted per cut-scene hit; the fourth hit switches to FirstDeath and the GameWon state.
	/// </summary>
	private int cutSceneHits = 0;
	public void CutSceneHit() {
		cutSceneHits++;
		EnemySFX.sfx.MageImpact(playerTrans, Enemy.SpecialAttack.Pyro, false);
		if (cutSceneHits >= 4) {
			GetAsuraMove().ResetCharState(AsuraMove.CharacterState.FirstDeath);
			GameManager.gManager.SetGameState(GameState.GameWon);
		}
	}

	public bool CanRespawn () {
		return respawn;
	}

	public void SetRespawn(bool enable) {
		respawn = enable;
	}

	public bool IsHpFull() {
		return currentHP >= GetAttribute().Health;
	}

    
	/// <summary>
	/// Returns false without healing when poisoned, when Tyaag is above 0, when a pickup arrives at
	/// full HP, or when the heal comes to 0 or less. A heal of 100 or more means a full heal: with
	/// Health 10 and HP 6.4 it becomes Round(3.6) = 4, and HP rises to 10.4 and is clamped to 10.
	/// </summary>
	public bool BloodHeal(float heal, bool pickUp = false, bool particlePlay = true, float delay = 0, RuneManager.RuneType rune = RuneManager.RuneType.None) {
		if (GetPlayerEffects().IsPoisonned()) {
			GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat);
			return false;
		}

		if (GetAttribute().Tyaag > 0) {
			GetPlayerGUI().SetLabel(Statuses.Status.PlayerCantDoThat);
			return false;
		}

		bool fullHeal = false;
		if (heal >= 100) {
			fullHeal = true;
			heal = Mathf.Round(GetHpDiff());
		}
        // Runs before the full-HP and zero checks, so it fires on every heal call that is not
        // blocked by poison or Tyaag.
        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.RefillQuiver, -1);
        if (IsHpFull() && pickUp) {
			GetPlayerGUI().SetLabel(Statuses.Status.HealthFull);
			return false;
		}

		// A full heal at full HP rounds the missing HP to 0 and ends here.
		if (heal <= 0) {
			return false;
		}
		if (pickUp) {
			GetSFX().AsuraEatMeat();
		}
		
		if (particlePlay) {
            // Only rune None and rune Heal show effects; other runes heal silently.
            if (rune == RuneManager.RuneType.None) {
                StartCoroutine(BarAnimate(Color.green));
                GetRender().FlashAsura(Color.green, 0f);
                oblation.Play();
                pSound.Heal();
                if (fullHeal) {
					GetPlayerGUI().SetLabel(Statuses.Status.HealthRestored);
				}
				else {
					GetPlayerGUI().DynamicLabel(Statuses.Status.HealthUsed, heal.ToString(), delay);
				}
            }
            else if (rune == RuneManager.RuneType.Heal) {
				StartCoroutine(BarAnimate(Color.yellow));
				GetRender().FlashAsura(Color.yellow, 0f);
                arogya.Play();
				pSound.Heal();
				if (fullHeal) {
					GetPlayerGUI().SetLabel(Statuses.Status.HealthRestored);
				}
				else {
					GetPlayerGUI().DynamicLabel(Statuses.Status.HealthUsed, heal.ToString(), delay);
				}
			}
        }

		// Full heals are logged as 100 rather than as the amount actually restored.
		if (fullHeal) {
			EventList.eventList.Heal(100);
		}
		else {
			EventList.eventList.Heal((int)heal);
		}
        currentHP += heal;
        if (currentHP > GetAttribute().Health) {
            currentHP = GetAttribute().Health;
        }
        UpdateHearts();
		return true;
	}

	public void SetShieldValue() {
		float shieldV = GetAttribute().ShieldHP;
		shieldValue = shieldV;
		GetSkills().ShieldUpdate();
	}

	public float GetShieldValue () {
		return shieldValue;
	}

    /// <summary>
    /// Raised for 0.525 s of scaled time by each InvulPlayer run.
    /// </summary>
    private bool invul = false;
    public void RemoveInvul() {
        invul = false;
        StopCoroutine(InvulPlayer());
    }

	public PlayerAttributes GetAttribute() {
		return attribute;
	}

	public float GetHP() {
		return currentHP;
	}

	/// <summary>
	/// Fraction of the HP cap, for example 3 of 12 gives 0.25.
	/// </summary>
	public float GetHPValue() {
		return currentHP / GetAttribute().Health;
	}

	public string GetWeaponClass() {
		return weaponClass;
	}

    public float GetHpDiff() {
        return GetAttribute().Health - currentHP;
    }

    /// <summary>
    /// Takes exactly 1 HP, and only in the tutorial at full HP; otherwise it only refreshes the
    /// display.
    /// </summary>
    public void LooseOneHeart () {
        if (TutorialManager.tManager.IsTutorial() && IsHpFull()) {
            currentHP--;
        }
        UpdateHearts();
    }

	public bool CanHeal () {
		return currentHP < GetAttribute().Health;
	}

	/// <summary>
	/// GetSavedHp returns one less than the stored value; after SaveHP at 5 it returns 4.
	/// </summary>
	private float savedHp = 0;
	public float GetSavedHp () {
		return savedHp - 1;
	}
	public void SaveHP () {
		savedHp = currentHP;
	}

	/// <summary>
	/// Picks weaponClass from the melee or ranged weapon data by hero type, applies armory buffs,
	/// then adds hpVal and clamps. When Tyaag is above 0, HP is capped at 1. For example, with
	/// Health 8, HP 7 and hpVal 3, HP becomes 10 and is clamped to 8; HP 0 is raised to 1. Gear,
	/// speeds, buttons, stamina, stats and the HP display are then refreshed.
	/// </summary>
	public void SetBaseAttributes(float hpVal = 0, bool swap = false) {
		HackManager.hack.ResetWeaponDamage();
		pAttack.ResetAttackType();
		if (itemSwap.GetHeroType() == PlayerEnums.HeroType.Melee) {
			weaponClass = ArmoryManager.aManager.GetWeaponData().weaponClass;
		}
		else if (itemSwap.GetHeroType() == PlayerEnums.HeroType.Range) {
			weaponClass = ArmoryManager.aManager.GetRangedWeaponData().weaponClass;
		}

		ArmoryManager.aManager.SetBuffs(swap);
        currentHP += hpVal;
        if (GetAttribute().Tyaag > 0 && currentHP > 1) {
            currentHP = 1;
        }

        if (currentHP > GetAttribute().Health) {
            currentHP = GetAttribute().Health;
        }
        else if (currentHP < 1) {
            currentHP = 1;
        }
        equipment.EquipGear();
		GetAsuraMove().SetSpeeds();
		pSkills.RefreshButtons();
		staminaUI.SetStamina();
		hMove.UpdateIdleAnimation();
        StatsScreen.stats.UpdateStats();
		UpdateHearts();
        GetSpell().RemoveBlinkStrikeWeapon();
        GetRender().ArmorUpdate();
	}

	public void StaminaFlash() {
		staminaUI.StaminaFlash();
	}

	public void StaminaShake() {
		staminaUI.StaminaShake();
	}

	public AsuraMove GetAsuraMove () {
		return hMove;
	}

	/// <summary>
	/// Position is stored as "x:y:z"; empty saved data leaves the default vector.
	/// </summary>
	public void LoadPos() {
		string[] pos = GameSave.LoadStrData(GameSave.DataType.CharPos).Split(new char [] {':'}, System.StringSplitOptions.RemoveEmptyEntries);
		Vector3 p = new Vector3(0, 0.6f, 0);
		if (pos.Length > 0) {
			p = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), float.Parse(pos[2]));
		}
		playerTrans.position = p;
	}

	/// <summary>
	/// In Running, drops the shield once its charge is gone or HP is 0; otherwise the shield is
	/// left as it is.
	/// </summary>
	private void ActivateBlock() {
		if (GameManager.gManager.GetGameState() == GameState.Running) {
			if (shieldValue > 0 && currentHP > 0) {
				
			}
			else {
				DeactivateBlock();
			}
		}
	}

	public bool IsShieldActive() {
		return GetSpell().IsShieldActive();
	}

	public void DeactivateBlock() {
		GetSpell().DisableShield();
	}

	/// <summary>
	/// Midpoint of hero and approached enemy, for example hero (0,0,0) and enemy (4,0,2) give
	/// (2,0,1); with no enemy the result is the zero vector.
	/// </summary>
	public Vector3 FocalPoint() {
		Vector3 pos = playerTrans.position;
		if (approachEnemy != null) {
			pos += approachEnemy.transform.position;
		}
		else {
			return Vector3.zero;
		}
		return pos / 2;
	}

	public void CloseChest() {
		if (ArmoryUI.armory.IsShopOpen()) {
			StatsScreen.stats.Advance();
		}
		else if (ArmoryUI.armory.IsOpen()) {
			StatsScreen.stats.Advance();
		}
	}

	public void DisableFocusCam() {
		approachEnemy = null;
	}

	/// <summary>
	/// Requires approachEnemy to be set.
	/// </summary>
	public Transform GetApproachEnemy() {
		return approachEnemy.transform;
	}

	/// <summary>
	/// With the default distance of -1, the squared check in Update stops the hero within 1 unit.
	/// </summary>
	public void ActivateCutSceneRun(Enemy e, float distance = -1) {
		approachEnemy = e;
		approachDistance = distance;
	}

	/// <summary>
	/// The current shop is closed before it is replaced, so passing null closes it and clears the
	/// reference.
	/// </summary>
	public void AssingGameShop (Shop s) {
		if (gameShop != null) {
			gameShop.CloseShop();
		}
		gameShop = s;
	}

	/// <summary>
	/// Requires a shop to be assigned.
	/// </summary>
	public Transform GetShopDrop() {
		return gameShop.GetShopPos();
	}

	public Transform GetShopTrans() {
		if (gameShop == null) {
			return null;
		}
		return gameShop.transform;
	}

	/// <summary>
	/// Upgraded runes are first mapped to their base rune, so any upgrade of the five shield runes
	/// counts.
	/// </summary>
	public bool IsShieldRune(RuneManager.RuneType shield) {
		shield = RuneManager.rManager.GetUpgrade().DefaultRune(shield);
		if (shield == RuneManager.RuneType.WindShield || shield == RuneManager.RuneType.FireShield || shield == RuneManager.RuneType.StunShield || shield == RuneManager.RuneType.BlastShield || shield == RuneManager.RuneType.DamageShield) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each shield rune is active only while its own attribute is positive; DamageShield reads
	/// ShieldDamage.
	/// </summary>
	public bool IsShieldActive(RuneManager.RuneType shield) {
		shield = RuneManager.rManager.GetUpgrade().DefaultRune(shield);
		if (shield == RuneManager.RuneType.WindShield && GetAttribute().WindShield > 0) {
			return true;
		}
		else if (shield == RuneManager.RuneType.FireShield && GetAttribute().FireShield > 0) {
			return true;
		}
		else if (shield == RuneManager.RuneType.StunShield && GetAttribute().StunShield > 0) {
			return true;
		}
		else if (shield == RuneManager.RuneType.BlastShield && GetAttribute().BlastShield > 0) {
			return true;
		}
        else if (shield == RuneManager.RuneType.DamageShield && GetAttribute().ShieldDamage > 0) {
            return true;
        }

		return false;
	}

	/// <summary>
	/// The label prints the float values, so 6.5 of 10 shows "6.5/10". Passing false removes the
	/// missing-HP buff once HP is full.
	/// </summary>
	private void UpdateHearts() {
		GetSpell().HpUpdate();
		hpLabel.text = currentHP.ToString() + "/" + GetAttribute().Health.ToString();

        DamageRuneLogic(false);
	}

	public void Input() {
		pInput.PressAndHold(true);
	}

	public void Release() {
		pInput.PressAndHold(false);
	}

	/// <summary>
	/// The health bar and nav agent are synced before any early return, so they update even during
	/// spells, flight or stun.
	/// </summary>
	private void Update() {
        GetPlayerBar().UpdateHealthBar(currentHP / GetAttribute().Health);
        
		if (!hMove.IsAttacking()) {
			equipment.SwitchOffTrail();
		}

        TransformationRotate();

        float vert = InputManager.input.GetAxis().GetVertical();
        float horiz = InputManager.input.GetAxis().GetHorizontal();

        // The agent is on only while alive, with creatures present and not rolling.
        if (deathConfirmed) {
            asuraAgent.enabled = false;
        }
        else if (EnemyManager.eManager.GetCreatureCount() > 0 && hMove.GetCharState() != AsuraMove.CharacterState.Roll) {
            asuraAgent.enabled = true;
        }
        else {
            asuraAgent.enabled = false;
        }
        
        // An active spell skips everything below, including stamina recharge.
        if (pSpell.IsSpellActive()) {
            return;
        }

        playerBar.Recharge();
        
        if (!HasFlightEnded()) {
            return;
        }
        if (GetPlayerEffects().IsStunned()) {
            return;
        }
        if (!flightEnd) {
            return;
        }
		if (GetAttribute().CanUseShield) {
			ActivateBlock();
		}

        // Movement and input processing run only while HP is above 0.
        if (currentHP > 0) { //Movement
			if (GameManager.gManager.GetGameState() == GameState.InGameMenu) {
				if (gameShop != null) {
                    // Walks to the shop's nearest point and stops within 0.5 units, since 0.25 is
                    // the squared distance.
                    Vector3 dir = (playerTrans.position - gameShop.GetNearestPoint().position);
                    float dist = dir.sqrMagnitude;
                    LookAt(gameShop.GetNearestPoint().position);
                    hMove.UpdateMoveDir();
                    if (dist < 0.25f) {
                        Stop();
                    }
                    else {
                        MoveTo();
                    }
                }
            } 
            else if (GameManager.gManager.GetGameState() == GameState.Running) {
                // The timer resets whenever no level-up is pending, so the 2 s count starts over
                // each time.
                if (IsLevelUpPending()) {
                    levelUpNotifyTimer += Time.deltaTime;
                    if (levelUpNotifyTimer > 2) {
                        StatsScreen.stats.OpenRuneWeb();
                    }
                }
                else {
                    levelUpNotifyTimer = 0;
                }
            }
            //Change Mode
            pInput.InputProcess();
		}
		gameObject.layer = 10;
		// Rolling only keeps the move direction updated and skips cut-scene, state and input
		// handling.
		if (hMove.GetCharState() == AsuraMove.CharacterState.Roll) {
			hMove.UpdateMoveDir();
			return;
		}

		if (GameManager.gManager.GetGameState() == GameState.CutScene) {
			
			// A cut-scene destination takes priority over an approached enemy; the hero stops
			// within 1.5 units of it.
			if (cutsceneDestination != null) {
				Vector3 dir = (playerTrans.position - cutsceneDestination.position);
				float dist = dir.sqrMagnitude;
				LookAt(cutsceneDestination.position);
				hMove.UpdateMoveDir();
				if (dist < 1.5f * 1.5f) {
				
					Stop();
				}
				else {
					
					MoveTo();
				}
			}
			else if (approachEnemy != null) {
				Vector3 dir = (playerTrans.position - approachEnemy.transform.position);
				float dist = dir.sqrMagnitude;
				LookAt(approachEnemy.transform.position);
				hMove.UpdateMoveDir();
				if (dist < approachDistance * approachDistance) {
					Stop();
				}
				else {
					// Inside the radius the hero stops; outside it, the hero does not chase an
					// enemy that is already dead.
					if (!approachEnemy.IsDead()) {
						MoveTo();	
					}
					
				}
			}
		}
			
		// Outside Running the rest is skipped. The first InGameMenu frame stops and idles the hero
		// once, and turns movement off when no shop is being walked to.
		if (GameManager.gManager.GetGameState() != GameState.Running) {
			if (GameManager.gManager.GetGameState() == GameState.InGameMenu) {
				if (reachedDest == false) {
					Stop();
					PlayIdle();
					if (gameShop == null) {
						hMove.enabled = false;
					}
					reachedDest = true;
					return;
				}
			} 
			return;
		}
        if (hMove.enabled == false) {
            hMove.enabled = true;
        }
		reachedDest = false;
		
		if (currentHP <= 0) {
			return;
		}

		// While the attack is cancellable, any stick movement or attack input ends it and returns
		// the hero to Idle.
		if (pAttack.CanCancelAttack()) {
			if (vert != 0 || horiz != 0 || InputManager.input.GetProcess().IsAttacking()) {
				if (hMove.IsAttacking()) {
					Stop();
					pAttack.CancelAttack(false);
					hMove.SetCharState(AsuraMove.CharacterState.Idle);
				}
			}
		}

		// Speed is set from the axes here only for non-keyboard input, and only when the tutorial
		// is not waiting and its text has finished typing.
		if (!InputManager.input.IsKeyboard()) {
			if (!TutorialManager.tManager.IsWait() && TutorialManager.tManager.IsTypingComplete()) {
				if (vert == 0 && horiz == 0) {
					Stop();
				}
				else {
					MoveTo();
				}
			}
		}
	}

	/// <summary>
	/// Stops without resetting to idle, so the attack animation is not replaced by Idle.
	/// </summary>
	public void Attack(PlayerEnums.HeroType _hType) {
		Stop(false);
		GetPlayerAttack().AsuraAttack();
	}

	private bool IsLevelUpPending () {
        if (EnemyManager.eManager.GetCreatureCount() == 0 && !TutorialManager.tManager.IsTutorial() && PlayerProgression.progress.IsLevelUpNotify() && canOpenRuneScreen) {
			return true;
		}
		return false;
	}

	public void RollForward() {
		Vector3 loc = playerTrans.position + (playerTrans.forward * 10);
		hMove.SetSpeed(1);
	}

	public bool IsStonned() {
		if (stoneCounter > 0) {
			return true;
		}
		return false;
	}

	public void GotStonned() {
		stoneCounter++;
	}

	public void RemoveStonned() {
		stoneCounter--;
	}

	/// <summary>
	/// Acts only while moving: at speed 0 nothing happens, so an idle animation is not replayed.
	/// </summary>
	public void Stop(bool animReset = true) {
		if (hMove.GetSpeed() > 0) {
			GetPlayerInput().Stop();
			hMove.SetSpeed(0);
			if (animReset) {
				PlayIdle();
			}
		}
	}

	/// <summary>
	/// Unlike Stop, it always zeroes speed and requests idle.
	/// </summary>
	public void ForceStop() {
		hMove.SetSpeed(0);
		PlayIdle();
	}

	/// <summary>
	/// reachedDest is set so the InGameMenu branch of Update does not stop and idle the hero over
	/// the chest animation.
	/// </summary>
	public void OpenChest() {
        GetPlayerAttack().DisableAttack();
		reachedDest = true;
		Stop(false);
		hMove.SetCharState(AsuraMove.CharacterState.Chest);
	}


	/// <summary>
	/// Ignored once dead; cut-scene hits pass 0.5 instead of 1 as the second slow-motion argument.
	/// </summary>
	public void Reaction(bool cutScene) {
        if (!IsDead()) {
            hMove.SetCharState(AsuraMove.CharacterState.Reaction);
            if (!cutScene) {
                GameManager.gManager.SetSlowMo(0.1f, 1f, 0.1f);
            }
            else {
                GameManager.gManager.SetSlowMo(0.1f, 0.5f, 0.1f);
            }
        }
	}

	public void StartPlayer() {
		Stop();
		ForcePlayIdle();
		approachEnemy = null;
	}

	/// <summary>
	/// After 1.5 s, calls SetSlowMo with 1, following the slow motion set on the hit.
	/// </summary>
	private IEnumerator DeathSlow () {
		yield return new WaitForSeconds(1.5f);
		GameManager.gManager.SetSlowMo(1f, -1);
	}

	private void RestoreMotion () {
		StartCoroutine(DeathSlow());
	}

	/// <summary>
	/// Each run holds invul for 0.525 s; when runs overlap, the first one to finish clears the
	/// flag.
	/// </summary>
	private IEnumerator InvulPlayer() {
		invul = true;
		GetRender().FlashAsura(Color.white, 0f);
		yield return new WaitForSeconds(0.525f);
		invul = false;
	}
	
	/// <summary>
	/// Sets the gate and restarts itself every 0.5 s, so the flag is raised again after DelayHeal
	/// clears it. The loop ends only with StopAllCoroutines in ResetPlayer or when the object is
	/// disabled.
	/// </summary>
	private IEnumerator CanOpenRuneScreen() {
		GameObject[] trapList = GameObject.FindGameObjectsWithTag(Tag.Trap.ToString());
		
		canOpenRuneScreen = true;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(CanOpenRuneScreen());
	}

	/// <summary>
	/// Recharge is allowed when that shield rune is inactive, or when it is active and the charge
	/// is exactly 0.
	/// </summary>
	public bool CanRechargeShield(RuneManager.RuneType shield) {
		if (IsShieldActive(shield)) {
			if (shieldValue == 0) {
				return true;
			}
			return false;
		}
		return true;
	}

	private IEnumerator DelayBuffAnimate() {
		
		yield return new WaitForSeconds(0.5f);
		float dmgInc = GetAttribute().BAHpDamage;
		GetSFX().BuffActivate();
		GetPlayerGUI().DynamicLabel(Statuses.Status.DmgIncreaseForMissingHP, dmgInc.ToString());
        EventList.eventList.AddRuneEvent(RuneManager.RuneType.DmgIncreaseForMissingHP, dmgInc.ToString());
		GetSkills().SetBuffOnTrigger(RuneManager.RuneType.DmgIncreaseForMissingHP);
		GetSpell().AsuraRedLightning(true);
	}

	/// <summary>
	/// HPLoss passes true: with BAHpDamage above 0 and HP below full, the buff is announced after
	/// 0.5 s. UpdateHearts passes false: at full HP the buff is removed.
	/// </summary>
	private void DamageRuneLogic(bool isAdd) {
		float dmgInc = GetAttribute().BAHpDamage;
		if (dmgInc > 0 && isAdd && !IsHpFull()) {
			StartCoroutine(DelayBuffAnimate());
		}
		if (!isAdd && IsHpFull()) {
			GetSkills().RemoveBuff(RuneManager.RuneType.DmgIncreaseForMissingHP);
		}
	}

	/// <summary>
	/// Counts every HPLoss call, including hits that are later ignored or blocked, so any incoming
	/// hit rules out the no-damage achievement.
	/// </summary>
	private int damageSuffered = 0;
	public void AchivementCheck() {
		if (damageSuffered == 0) {
			if (SteamManager.Instance != null) {
				SteamManager.Instance.GetStats().AchivementTracker(AchivementState.NoDamage, 1);
			}
		}
	}


	/// <summary>
	/// The RangeInvul attribute selects a different message and skips the evasion event.
	/// </summary>
	public void EvasionTriggered (Enemy enemyType) {
        EnemySFX.sfx.HammerWoosh(playerTrans);
        GameObject dG = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Miss).gameObject;
		dG.transform.position = playerTrans.position + new Vector3(0f,1.1f,0f);
		if (!player.GetAttribute().RangeInvul) {
			EventList.eventList.AddPlayerEvasionEvent(enemyType);
			playerGUI.SetLabel(Statuses.Status.PlayerMiss);
			EventList.eventList.AddText(Statuses.Status.PlayerMiss);
		}
        else {
			EventList.eventList.AddText(Statuses.Status.RangeInvul);
		}
	}

    /// <summary>
    /// Vibrates the controller after a hit that is not stoned, fatal or saved by Ashcharya.
    /// </summary>
    private void HitDirection () {
        float angle = Vector3.Angle(Vector3.right, playerTrans.forward);
        if (angle <= 180) {
            XInputController.instance.Vibrate(0.5f, 0, 0.5f);
        }
        else {
            XInputController.instance.Vibrate(0.5f, 0.5f, 0);
        }
    }
    
    public void HPLoss (
		Enemy enemyType, float dmg, Enemy.SpecialAttack sp, Vector3 knock, 
		int knockBackType = 0, int shieldBreak = 1
	) {
		// Counted before any early return.
		damageSuffered++;
        float orgDmg = dmg;

        // ThickSkin only reduces melee hits: damage 5 with ThickSkin 2 becomes 3, and with
        // ThickSkin 7 it is clamped to 0.
        if (enemyType != null && enemyType.IsMeleeUnit()) {
            dmg -= GetAttribute().ThickSkin;
            dmg = Mathf.Clamp(dmg, 0, 999f);
            if (GetAttribute().ThickSkin > 0) {
                playerGUI.SetLabel(Statuses.Status.PlayerResisted);
            }
        }
		// Called before the ignore checks, so it runs even for hits that deal no damage.
		pSpell.DamageTaken(false);
		if (GameManager.gManager.GetGameState() == GameState.CutScene || GameManager.gManager.GetGameState() == GameState.Pause) {
			return;
		}

		if (HackManager.hack.GetGodMode() || TutorialManager.tManager.IsInvul()) {
			return;
		}

		if (invul || pSpell.IsSpellInvul() || deathConfirmed || respawn) {
			return;
		}

		GetPlayerEffects().BlackBlood();
		if (pSpell.IsBhasmaActive() && enemyType != null) {
			enemyType.Burnt(GetAttribute().GetBurn().duration);
		}

        // shieldBreak 0 bypasses the shield. Otherwise HP is untouched and the charge drops by
        // shieldBreak: a charge of 3 goes to 2, while a charge of 1 hit with 2 goes to -1,
        // shatters the shield and is reset to 0.
        if (GetSpell().IsShieldActive() && shieldBreak != 0) {
            StartCoroutine(InvulPlayer());
            GameCam.cam.PlayerHit();
            GetPlayerEffects().ArrowSlashHit(null);
            UIManager.manager.ShieldFlash();
            pSpell.SmallWind(knock);
            if (GetAttribute().StunShield > 0 && enemyType != null) {
                GameObject sM = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.StunMeteor);
                // Spawned 15 units along the enemy's up axis and aimed at it.
                sM.transform.position = enemyType.transform.position + (enemyType.transform.up * 15);
                sM.GetComponent<StunMeteor>().SetTarget(enemyType);
                GetSFX().NirdayaAsuraShout();
            }

			GetPlayerGUI().SetLabel(Statuses.Status.Block);
			EventList.eventList.AddText(Statuses.Status.Block);
			shieldValue -= shieldBreak;

			GetSkills().ShieldUpdate();
			if (GetAttribute().FireShield > 0 && enemyType != null) {
				enemyType.Burnt(GetAttribute().GetBurn().duration);
			}
			else if (pSpell.IsBhasmaActive() && enemyType != null) {
				enemyType.Burnt(GetAttribute().GetBurn().duration);
			}
			if (GetAttribute().ShieldDamage > 0 && enemyType != null) {
				GameObject g = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.NarakKavachParticle);
				g.transform.position = playerTrans.position + (playerTrans.up * 1.5f);
				g.GetComponent<HomingShot>().SetTarget(enemyType);
			}

			if (shieldValue <= 0) {
                XInputController.instance.Vibrate(0.75f, 0.5f, 0.5f);
				GetSFX().ShieldDestroyed();
				playerGUI.SetLabel(Statuses.Status.PlayerShattered);
				EventList.eventList.AddText(Statuses.Status.PlayerShattered);
				pSpell.ShieldBearer();
				GameCam.cam.ShakeCam();
				EventList.eventList.AddText(Statuses.Status.Shattered);
				shieldValue = 0;
				DeactivateBlock();
			}
			return;
		}

        if (enemyType != null) {
            enemyType.PlayerHitDetected();
        }

		pSound.PlayerHit();
        // Evasion applies only to melee hits, after the hit sound has played.
        if (enemyType != null && enemyType.IsMeleeUnit() && GetAttribute().GetEvasion()) {
            EvasionTriggered(enemyType);
            return;
        }

        EventList.eventList.AddEnemyEvent(dmg.ToString(), enemyType);

        if (dmg > 0) {
			GameCam.cam.PlayerHit();
			UIManager.manager.RedFlash();
        }

        GetPlayerEffects().SetStunCounter();

        // Invulnerability starts only for positive damage while not stunned or while the stun
        // counter is positive.
        if (dmg > 0) {
            if (!GetPlayerEffects().IsStunned() || GetPlayerEffects().GetStunCounter() > 0) {
                StartCoroutine(InvulPlayer());
            }
        }
        

        // Triggers only when crossing down to 1 HP or below from above 1: with HP 3 and damage
        // 2.5, HP would be 0.5, so Ashcharya is tried; on success HP is set to 1 and the hero is
        // knocked back with intensity 10.
        bool ashcharyaActivated = false;
        if (currentHP > 1 && currentHP - dmg <= 1) {
            ashcharyaActivated = GetSpell().AscharyaActivate();
            if (ashcharyaActivated) {
                PlayerKnockBack(knock, 10, false);
            }
        }
        
        if (ashcharyaActivated) {
            currentHP = 1;
        }
        else {
            currentHP -= dmg;
        }

        // The tutorial never lets HP go below 1.
        if (TutorialManager.tManager.IsTutorial() && currentHP <= 1) {
            currentHP = 1;
        }
        
		if (enemyType != null) {
			enemyType.DamagedPlayer();
		}

        if (currentHP < 0) {
            currentHP = 0;
        }
		// Knockback needs the hero to be unstoned, alive and not saved by Ashcharya. Type -2 with
		// an enemy uses the hero-to-enemy direction with knockbackDistance. Types 1 to 4 become 4,
		// and larger types are kept; with an enemy, knockbackDistance replaces the type, and
		// without one, the knock vector uses the type as intensity. Type 0 only shakes and
		// vibrates.
		if (!IsStonned() && currentHP > 0 && !ashcharyaActivated) {
			GameCam.cam.ShakeCam();
			if (enemyType != null && knockBackType == -2)
            {
				LookAt(enemyType.transform.position);
				hMove.UpdateMoveDir();
				PlayerKnockBack((enemyType.transform.position - playerTrans.position), knockbackDistance, false);
            }
            else if (knockBackType > 0) {
                if (knockBackType <= 4) {
                    knockBackType = 4;
                }
				//Force Attached
				if (enemyType != null) {
					LookAt(enemyType.transform.position);
					hMove.UpdateMoveDir();
					PlayerKnockBack((enemyType.transform.position - playerTrans.position), knockbackDistance, true);
				}
				else {
		            PlayerKnockBack(knock, knockBackType, true);
				}
            }
            HitDirection();
        }
		UpdateHearts();

        DamageRuneLogic(true);
		
        // Death is resolved only while movement is enabled. FoulDeal is tried first, then a
        // reincarnate item, then a real death; both survival paths set respawn, so later hits are
        // ignored.
        if (currentHP <= 0 && hMove.enabled) {
            asuraAgent.enabled = false;
			if (pSpell.FoulDeal()) {
				respawn = true;
				if (SteamManager.Instance != null) {
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Reincarnate, 1);
				}
				hMove.ResetCharState(AsuraMove.CharacterState.Death);
			}
            else if (PlayerInventory.inventory.CanReincarnate()) {
                respawn = true;
				if (SteamManager.Instance != null) {
					SteamManager.Instance.GetStats().AchivementTracker(AchivementState.Reincarnate, 1);
				}
				PlayerInventory.inventory.UseReincarnate();
                hMove.ResetCharState(AsuraMove.CharacterState.Death);
            }
            else {
				EndScreenUI.endScreen.KilledUnit(enemyType);
                hMove.ResetCharState(AsuraMove.CharacterState.Death);
                Death();
            }
        }
		else {
			// The label truncates, so 2.7 damage shows "2".
			GUIManager.gui.SetPlayerDamageLabel(((int)dmg).ToString(), playerTrans, Color.red, 0.25f);
		}

		// Check if armor has Return Damage on it, and Reflect the damage.
		if (ArmoryManager.aManager.GetReturnDamage() > 0 && enemyType != null) {
			// Reflection runs after fatal hits too, but not after ignored, blocked or evaded hits,
			// since those return earlier.
			enemyType.DepleteHP(RuneManager.RuneType.None, DamageType.Spell, ArmoryManager.aManager.GetReturnDamage(), true);
		}
	}

	/// <summary>
	/// Logs and counts the death, strips gear and sets deathConfirmed so HPLoss and Update stop
	/// treating the hero as alive. Death particles play only when the saved life count is 0, and
	/// slow motion is restored 1.5 s later.
	/// </summary>
	public void Death() {
        GameSave.IncrementData(GameSave.DataType.Stats_DeathCount, 1);
        AnalyticsManager.manager.Death();
		EndScreenUI.endScreen.YouDied();
		if (GameSave.LoadIntData(GameSave.DataType.Lives) == 0) {
			GetPlayerEffects().DeathParticles(true);
		}
		equipment.Strip();
		GetPlayerEffects().ResetEffects();
		Stop();
		hMove.enabled = false;
		deathConfirmed = true;
		RestoreMotion();
		currentHP = 0;
		pSound.PlayerDeath();
		RemoveInvul();
		ResumeAnim();
        EnemyManager.eManager.DeathFog();
		hMove.enabled = true;
		GetRender().DeathTexture();
	}

	public void SampleAnimation() {
		heroAnim.Sample();
	}

	public void TurnOnBaseMesh() {
		baseMesh.SetActive(true);
	}

	public void AsuraFly() {
		hMove.MenuAnimation(AsuraMove.CharacterState.TakeOff);
	}

	public void ForcePlayIdle() {
		hMove.SetCharState(AsuraMove.CharacterState.Idle);
	}

	/// <summary>
	/// Does not interrupt the Roll, Stun or Charge states.
	/// </summary>
	public void PlayIdle() {
		if (hMove.GetCharState() != AsuraMove.CharacterState.Roll && hMove.GetCharState() != AsuraMove.CharacterState.Stun && hMove.GetCharState() != AsuraMove.CharacterState.Charge) {
            hMove.SetCharState(AsuraMove.CharacterState.Idle);
        }
    }

	public void MoveTo() {
        hMove.SetSpeed(1);
    }

    //Deal Damage
	#region Deal Damage

	public float GetDamage (bool isRange = false, bool isMage = false) {
		// A positive hack damage overrides everything. The flat bonus is spell gain plus buffs,
		// plus Ashchray at 1 HP or less, plus the hammer bonus; non-mage ranged weapons also add
		// bounty damage. With MaxDmg, the top value replaces the random roll. The total is divided
		// by the fear penalty: flat 2 plus a melee roll of 5 with a penalty of 1.5 gives about
		// 4.67.
		float damage = 0;
		if (HackManager.hack.GetDamage() > 0) {
			return HackManager.hack.GetDamage();
		}
		
		float flatVal = pSpell.DamageGain() + GetAttribute().BuffDamage();
		if (GetHP() <= 1) {
			flatVal += GetAttribute().Ashchray;
		}

        if (GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString()) {
            flatVal += GetAttribute().IncreasesHammerDamage;
        }

		if (itemSwap.GetHeroType() == PlayerEnums.HeroType.Range || isRange) {
			float dmg = 0;
			if (weaponClass == ArmoryEnums.ItemClass.Mage.ToString() || isMage) {
				dmg = OgreUltis.SystemRandValue(GetAttribute().MageDmgRange, GetAttribute().MageDamage);
				if (GetAttribute().MaxDmg) {
					dmg = GetAttribute().MageDamage;
				}
			}
			else {
				flatVal += EnemyManager.eManager.BountyDamage();
				dmg = OgreUltis.SystemRandValue(GetAttribute().RangeDmgRange, GetAttribute().RangeDamage);
				if (GetAttribute().MaxDmg) {
					dmg = GetAttribute().RangeDamage;
				}
			}
			
			float total = flatVal + dmg;
			damage = total / GetPlayerEffects().GetFearPenalty();
		}
		else {
			float dmg = flatVal + OgreUltis.SystemRandValue(GetAttribute().MeleeDmgRange, GetAttribute().MeleeDamage);
			if (GetAttribute().MaxDmg) {
				dmg = flatVal + GetAttribute().MeleeDamage;
			}
			damage = dmg / GetPlayerEffects().GetFearPenalty();
		}
		return damage;
	}

	/// <summary>
	/// Same flat bonus as GetDamage without bounty damage, rounded with Mathf.RoundToInt, which
	/// rounds halves to even, so 2.5 gives 2.
	/// </summary>
	public float GetDmgBuff () {
		float baHp = pSpell.DamageGain() + GetAttribute().BuffDamage();
        if (GetWeaponClass() == ArmoryEnums.ItemClass.Hammer.ToString()) {
            baHp += GetAttribute().IncreasesHammerDamage;
        }
		if (GetHP() <= 1) {
			baHp += GetAttribute().Ashchray;
		}
		return Mathf.RoundToInt(baHp);
	}

	#endregion


	#region Game States

	public void PauseGame () {
		isPaused = true;
		Stop();
		PauseAnim();
	}
	/// <summary>
	/// Unlike PauseGame, it leaves animation speeds running.
	/// </summary>
	public void Hold() {
		isPaused = true;
		Stop();
	}

	public void ResumeGame () {
		isPaused = false;
		ResumeAnim();
	}

	/// <summary>
	/// Freezes every animation state; ResumeAnim sets them back to 1, then SetSpeeds reapplies the
	/// movement-specific speeds.
	/// </summary>
	public void PauseAnim() {
		foreach (AnimationState anim in heroAnim) {
			anim.speed = 0;
		}
	}

	public void ResumeAnim () {
		foreach (AnimationState anim in heroAnim) {
			anim.speed = 1;
		}
		GetAsuraMove().SetSpeeds();
	}



	#endregion
	
	/// <summary>
	/// Ignored while stunned; the direction is normalized and scaled, so (3,0,4) with intensity 10
	/// slams by (6,0,8).
	/// </summary>
	public void PlayerKnockBack (Vector3 dir, float intensity, bool kb, bool cutScene = false) {
        if (!GetPlayerEffects().IsStunned()) {
            hMove.Slam(dir.normalized * intensity * 1, kb, cutScene);
        }
	}

	public void GoldPickUp() {
		goldPicked.Play();
	}

	/// <summary>
	/// Healing needs no poison, a positive LevelupHeal and HP below full; rune consumption needs
	/// the rune-screen gate to be open.
	/// </summary>
	public void LeveledUp () {
		if (!player.GetPlayerEffects().IsPoisonned()) {
			if (GetAttribute().LevelupHeal > 0 && !IsHpFull()) {
				StartCoroutine(DelayHeal());	
			}
		}
		if (canOpenRuneScreen) {
			RuneConsume();
		}
		lineGo.SetActive(true);
		StartCoroutine(LightOff());
		particle.Play();
		GameCam.cam.ShakeCam();
		UIManager.manager.Flash(0.3f);
		pSound.LevelUp();
        EventList.eventList.LeveledUp();
	}

	/// <summary>
	/// Waits six 0.25 s steps, 1.5 s in all, clearing the rune gate at each step before casting the
	/// level-up heal.
	/// </summary>
	private IEnumerator DelayHeal () {
		int c = 0;
		while (c < 6) {
			yield return new WaitForSeconds(0.25f);
			canOpenRuneScreen = false;
			c++;
		}
		GetSpell().CastSpell(RuneManager.RuneType.HealOnLevelUp);

	}

	private IEnumerator LightOff () {
        levelUpLight.SetActive(true);
		yield return new WaitForSeconds(0.5f);
        levelUpLight.SetActive(false);
    }

    /// <summary>
    /// Enters Charge only when no creatures remain.
    /// </summary>
    public void RuneConsume() {
		if (EnemyManager.eManager.GetCreatureCount() == 0) {
			hMove.SetCharState(AsuraMove.CharacterState.Charge);
		}
		
	}
	
	private void FixedUpdate() {
		BloodTrail();
        pInput.FixedUpdate();
    }

	/// <summary>
	/// The trail shows at 2 HP or less, only in Running.
	/// </summary>
	private void BloodTrail() {
		if (GetHP() <= 2 && GameManager.gManager.GetGameState() == GameState.Running) {
			GetPlayerEffects().BloodTrail(true);
		}
		else {
			GetPlayerEffects().BloodTrail(false);
		}
	}

	public void SavePlayerData() {
        GameSave.SaveData(GameSave.DataType.CurrentHearts, currentHP.ToString());
        GameSave.SaveData(GameSave.DataType.CurrentArrows, GetPlayerAmmo().GetArrows().ToString());
	}
	/// <summary>
	/// A saved value of 0 or less leaves the current HP as it is; the quiver is filled either way.
	/// </summary>
	public void LoadPlayerData() {
		float heartsNum = GameSave.LoadFloatData(GameSave.DataType.CurrentHearts);
		if (heartsNum > 0) {
			currentHP = heartsNum;
			UpdateHearts();
		}
        GetPlayerAmmo().FillQuiver();
	}

	/// <summary>
	/// Uses the target's x and z at the hero's own height, so the hero turns without tilting.
	/// </summary>
	public void LookAt (Vector3 _dir) {
		playerTrans.LookAt(new Vector3(_dir.x,playerTrans.position.y,_dir.z));
	}

	public void SetPlayerRotation (Quaternion q) {
		playerTrans.rotation = q;
	}
	
	/// <summary>
	/// Runs this class's scaled-time wait for 0.5 s, then sets the bar back to red.
	/// </summary>
	public IEnumerator BarAnimate (Color c) {
		GetPlayerBar().HealthBarColor(c);
		yield return StartCoroutine(WaitForSeconds(0.5f));
		GetPlayerBar().HealthBarColor(Color.red);
	}

    /// <summary>
    /// While a transformation spell plays Spell4, the hero turns toward the camera on the
    /// horizontal plane; at 0.02 s per frame, the slerp factor is 0.1.
    /// </summary>
    private void TransformationRotate() {
		if (GetSpell().IsTransformationSpell(GetSpell().GetCurrentSpell()) && heroAnim.IsPlaying("Spell4")) {
            Vector3 loc = new Vector3(GameCam.cam.GetTrans().position.x, playerTrans.position.y, GameCam.cam.GetTrans().position.z);
            Vector3 dir = loc - playerTrans.position;
            Quaternion resRot = Quaternion.LookRotation(dir.normalized);
            playerTrans.rotation = Quaternion.Slerp(playerTrans.rotation, resRot, Mathf.Clamp01(5f * Time.deltaTime));
        }
    }
    
    public enum DamageType {
        Physical,
        Double,
        Fire,
        Electrical,
        None,
		Spell,
		Buff,
    }
	
	public enum Hand {
		Left, Dual, Right, None,
		All,
	}
}
