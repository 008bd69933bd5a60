/*
 * Runs the player's rune spells, from the start of a cast through its effect to its cleanup.
 * CastSpell stores the rune in currentSpell, sets an animation state, camera and sound, and pauses
 * play through SpellFreeze. CastRespectiveSpell (or CastRespectiveSpell2 for BurnAll) later reads
 * currentSpell, applies the effect and resets it to None, so it must run after CastSpell. Targeted
 * runes go through SpellReadyPicker, StartSeek/PickDuration and AddSpellenemy to fill
 * spellEnemyList, then EndSeeker and RestoreCam resume play. Most buffs start a coroutine that
 * sets a player attribute, waits a pausable duration and clears it. BuffDurationEnd and
 * RemoveTransformations end buffs early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelriTor;

public class PlayerSpell : OgreBehaviour
{
    [HeaderAttribute("Cache")]
    [SerializeField] private Player player;
    [SerializeField] private AsuraMove hMove;
    [SerializeField] private PlayerSFX pSound;
    [SerializeField] private Animation heroAnim;
    [SerializeField] private TweenScale charScale;

    [SerializeField] private PlayerAuras playerAura;

    [HeaderAttribute("Spell Links")]
    [SerializeField] private TargetSeeker seeker;
    [SerializeField] private UISlider spellBar;

    /// <summary>
    /// SpellMarker matches these objects by GameObject name against RuneManager.RuneType names, so
    /// each loop must be named exactly after the rune it marks.
    /// </summary>
    [HeaderAttribute("Spell Loops")]
    [SerializeField] private List<GameObject> spellLoops;

    /// <summary>
    /// damageParticles are switched as one group by DamageIncreased, which the Ardhar,
    /// UnfairAdvantage and DamageStolen buffs share.
    /// </summary>
    [HeaderAttribute("Warrior")]
    [SerializeField] private List<GameObject> damageParticles;
    [SerializeField] private GameObject thickSkin;
    [SerializeField] private GameObject damageElectric;
    [SerializeField] private GameObject daggerGo;
    [SerializeField] private GameObject blinkStrikeWeapon;
    [SerializeField] private GameObject blinkStrikeLoop;
    [SerializeField] private ParticleSystem anyaay;
    [SerializeField] private ParticleSystem destroyWeapon;
    [SerializeField] private ParticleSystem destroyHandWeapon;
    [SerializeField] private ParticleSystem damageSteal;
    [SerializeField] private List<GameObject> anyaayList;
    [SerializeField] private List<GameObject> ashcharya;
    [SerializeField] private List<GameObject> ardhar;
    [SerializeField] private List<GameObject> tyaag;
    [SerializeField] private GameObject tyaagLoop;
    [SerializeField] private ParticleSystem anyaayHit;

    [HeaderAttribute("Ranger")]
    [SerializeField] private ParticleSystem staminaSteal;
    [SerializeField] private ParticleSystem tejas;
    [SerializeField] private GameObject tejbaz;
    [SerializeField] private ParticleSystem tejbazParticle;
    [SerializeField] private ParticleSystem agramanSpell;
    [SerializeField] private ParticleSystem ajooba;
    [SerializeField] private ParticleSystem parivartan;
    [SerializeField] private ParticleSystem kalatma;
    [SerializeField] private List<GameObject> vaidhurya;
    [SerializeField] private List<GameObject> vistaraSpell;
    [SerializeField] private List<GameObject> rangeInvul;

    [HeaderAttribute("Mage")]
    [SerializeField] private ParticleSystem lightningStrikeOneShot;
    [SerializeField] private GameObject burnAllBeam;
    [SerializeField] private GameObject ghorParakramaLine;
    [SerializeField] private ParticleSystem decreaseHpEffect;
    [SerializeField] private ParticleSystem akrozati;
    [SerializeField] private ParticleSystem maraka;
    [SerializeField] private ParticleSystem sauraloka;

    [SerializeField] private List<GameObject> burnActive;
    [SerializeField] private List<GameObject> agniPrana;
    [SerializeField] private List<GameObject> resolveEffects;
    [SerializeField] private List<GameObject> bhasmaList;
    [SerializeField] private List<GameObject> whirlwindCharge;
    /// <summary>
    /// Enabled together by RevolingOrbs and disabled when its duration ends or in ResetAllSpells.
    /// </summary>
    [SerializeField] private List<LingeringSpherule> lingeringSpherules;

    [HeaderAttribute("Paladin")]
    [SerializeField] private GameObject hammerGo;
    [SerializeField] private ParticleSystem arogya;
    [SerializeField] private ParticleSystem bhadur;
    [SerializeField] private ParticleSystem bali;
    [SerializeField] private TweenColor baliTween;
    [SerializeField] private TweenColor destroyShield;
    [SerializeField] private TweenColor gyaaniTween;
    [SerializeField] private ParticleSystem corruptedSmithing;
    [SerializeField] private GameObject hammerThrowLoop;
    [SerializeField] GameObject daggerLoop;

    [HeaderAttribute("Shields")]
    [SerializeField] private ParticleSystem stunShieldBlast;
    [SerializeField] private GameObject windShield;
    [SerializeField] private GameObject fireShield;
    [SerializeField] private GameObject stunShield;
    [SerializeField] private GameObject blastShield;
    [SerializeField] private GameObject damageShield;

    [HeaderAttribute("Misc")]
    [SerializeField] private GameObject aoeParent;
    /// <summary>
    /// Pool of ring indicators reused by RingOn; it grows only when no inactive ring with the
    /// needed name is found.
    /// </summary>
    [SerializeField] private List<GameObject> aoeList;
    /// <summary>
    /// Enemies picked by the seeker for the current targeted spell. GhorParakrama and
    /// SpellIntermediate act only on index 0, and Vidyut picks one of them at random.
    /// </summary>
    [SerializeField] private List<Enemy> spellEnemyList;


    [HeaderAttribute("Buff One Shots")]
    [SerializeField] private ParticleSystem bonusDmgPerArmor;
    [SerializeField] private ParticleSystem spellIncreaseDamage;

    /// <summary>
    /// True between the spellPause and spellResume events. It freezes WaitForSecondsSpellPausable,
    /// is what IsSpellActive returns, and decides whether SpellMomentResume is sent.
    /// </summary>
    private bool spellPauseGame;
    private Transform playerTrans;
    /// <summary>
    /// The rune being cast, from CastSpell until CastRespectiveSpell or CastRespectiveSpell2 resets
    /// it to None; AsuraFlash, SpellResume, ShieldVO and AddSpellenemy read it in between.
    /// </summary>
    private RuneManager.RuneType currentSpell;
    private List<Enemy> cursedList = new List<Enemy>();
    /// <summary>
    /// Stacked damage from DamageGainCheck, capped at DamageGainMax and reset to 0 when the
    /// EveryKillIncreasesDmg buff ends.
    /// </summary>
    private float damageGain;
    private bool infiniteArrows;
    private Enemy cursedEnemy;
    private bool spellInvul;
    private bool bhasmaActive;
    private GameObject staticWard;
    private GameObject freezeWard;
    private GameObject tornado;
    private GameObject agniVarzha;
    /// <summary>
    /// Rune the seeker is picking targets for; set in SpellReadyPicker and used by EndSeeker to
    /// choose the closing animation.
    /// </summary>
    private RuneManager.RuneType spellRune;
    /// <summary>
    /// Number of targets to collect. CastSpell sets it to 0, so StartSeek starts a pick only after
    /// a targeted branch has called SpellReadyPicker.
    /// </summary>
    private int searchCount = 1;
    /// <summary>
    /// Length of a target pick in seconds; Update also uses it to set how fast spellBar drains.
    /// </summary>
    private float searchDuration = 5f;
    /// <summary>
    /// Last enemy reported to AddSpellenemy. The camera follows it after EndSeeker, and RestoreCam
    /// waits before restoring only while it is set.
    /// </summary>
    private Enemy spellFocusEnemy;
    /// <summary>
    /// Counts scale-ups that overlap, so only the ScaleDown that brings it to 0 or below plays the
    /// shrink tween.
    /// </summary>
    private int asuraScaleCounter;
    /// <summary>
    /// Handles of the Tyaag, BurnActive and Maraka duration coroutines, kept so
    /// RemoveTransformations can stop those exact coroutines.
    /// </summary>
    private List<IEnumerator> transformationCoroutines;

    /// <summary>
    /// Set through DamageTaken and reset to true at room start and in ResetAllSpells.
    /// </summary>
    private bool noDamageTaken = true;

    private void Awake()
    {
        // transformationCoroutines is created here in Awake, so it exists before any spell
        // coroutine adds to it.
        playerTrans = transform;
        currentSpell = RuneManager.RuneType.None;
        transformationCoroutines = new List<IEnumerator>();
    }

    public override void Start()
    {
        // Plays the red lightning particle at the player without starting the fog.
        AsuraRedLightning(false);
    }

    public override void EnableMore()
    {
        // spellPauseGame follows these two events, and the main menu event refills chakra through
        // Refresh.
        EventManager.spellPause += SpellPauseGame;
        EventManager.spellResume += SpellResumeGame;
        EventManager.mainMenu += Refresh; ;

    }

    private void SpellPauseGame()
    {
        spellPauseGame = true;
    }

    private void SpellResumeGame()
    {
        spellPauseGame = false;
    }

    private void Refresh()
    {
        // Refills chakra by 100 and clears the seeker rune when the main menu opens.
        ChakraIncrease(100, RuneManager.RuneType.None);

        spellRune = RuneManager.RuneType.None;
    }

    /// <summary>
    /// Hides held spell weapons and the latest pooled ward, tornado and meteor objects. These four
    /// fields stay null until their spell has been cast once, hence the null checks.
    /// </summary>
    public void TurnOffAllSpells()
    {
        // The counter is zeroed without playing the shrink tween; a later ScaleDown drops it to
        // -1, clamps it back to 0 and plays the reverse.
        asuraScaleCounter = 0;
        // Passing false hides the damage particles only if the Ardhar, UnfairAdvantage and
        // DamageSteal attributes are all zero.
        DamageIncreased(false);

        hammerGo.SetActive(false);
        hammerThrowLoop.SetActive(false);
        daggerLoop.SetActive(false);
        daggerGo.SetActive(false);
        tejbaz.SetActive(false);
        SpellMarker(RuneManager.RuneType.None);
        if (staticWard != null)
        {
            staticWard.SetActive(false);
        }
        if (freezeWard != null)
        {
            freezeWard.SetActive(false);
        }
        if (tornado != null)
        {
            tornado.SetActive(false);
        }
        if (agniVarzha != null)
        {
            agniVarzha.SetActive(false);
        }
    }

    /// <summary>
    /// Full reset: runs TurnOffAllSpells, hides every buff visual, clears targets and flags, and
    /// ends the current room's buffs.
    /// </summary>
    public void ResetAllSpells()
    {
        TurnOffAllSpells();

        blinkStrikeLoop.SetActive(false);
        damageElectric.SetActive(false);
        blinkStrikeWeapon.SetActive(false);
        thickSkin.SetActive(false);
        tyaagLoop.SetActive(false);

        foreach (GameObject go in tyaag)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in ardhar)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in anyaayList)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in vaidhurya)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in rangeInvul)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in burnActive)
        {
            go.SetActive(false);
        }

        foreach (LingeringSpherule go in lingeringSpherules)
        {
            go.Enable(false);
        }

        foreach (GameObject go in resolveEffects)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in vistaraSpell)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in agniPrana)
        {
            go.SetActive(false);
        }

        spellEnemyList.Clear();
        // Halts every duration timer, target pick and delayed heal this component started. The
        // closing steps those coroutines would have run do not run from here.
        StopAllCoroutines();

        cursedList.Clear();
        cursedEnemy = null;
        spellInvul = false;
        infiniteArrows = false;
        spellPauseGame = false;

        currentSpell = RuneManager.RuneType.None;
        damageGain = 0f;
        noDamageTaken = true;

        // Passing false takes the end-of-room path, which removes room buffs, may heal, and clears
        // the player's room.
        RoomTrigger(false);

        damageElectric.SetActive(false);
    }

    public bool IsSpellActive()
    {
        // Returns the spell-pause flag, not whether a buff is running.
        return spellPauseGame;
    }

    public bool IsDesperate()
    {
        return infiniteArrows;
    }

    public bool IsSpellInvul()
    {
        return spellInvul;
    }

    public float DamageGain()
    {
        // Rounds the stacked gain to the nearest whole number but returns it as a float;
        // Mathf.RoundToInt rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        return Mathf.RoundToInt(damageGain);
    }

    public bool IsBhasmaActive()
    {
        return bhasmaActive;
    }

    public RuneManager.RuneType GetCurrentSpell()
    {
        return currentSpell;
    }

    public void ChakraIncrease(int value = 1, RuneManager.RuneType rune = RuneManager.RuneType.None)
    {
        // Defaults give one point of chakra with no rune attached.
        player.GetSkills().ChakraGain(value, rune);
    }

    public void Idle()
    {
        ghorParakramaLine.SetActive(false);
    }

    public void SwitchOffGhorParakramaLine()
    {
        ghorParakramaLine.SetActive(false);
    }

    /// <summary>
    /// GainDmgPerEnemyInRoom and BonusDmgOnLowHP set their own labels later, in UnfairAdvantage and
    /// Ashcharya.
    /// </summary>
    private bool CanShowSpellLabel(RuneManager.RuneType r)
    {
        if (r == RuneManager.RuneType.GainDmgPerEnemyInRoom)
        {
            return false;
        }
        if (r == RuneManager.RuneType.DestroyMeleeWeaponForDmg)
        {
            return false;
        }
        if (r == RuneManager.RuneType.BonusDmgOnLowHP)
        {
            return false;
        }
        if (r == RuneManager.RuneType.ElementalHeal)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// These runes are left out of the rune event list, though their spell label may still show.
    /// </summary>
    private bool CanShowEventLabel(RuneManager.RuneType r)
    {
        if (r == RuneManager.RuneType.DamageSteal)
        {
            return false;
        }
        if (r == RuneManager.RuneType.RangeInvul)
        {
            return false;
        }
        if (r == RuneManager.RuneType.BlinkStrike)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Cast-time feedback. It shows this rune's loop marker and, for some runes, applies the effect
    /// at once instead of waiting for CastRespectiveSpell.
    /// </summary>
    public void SpellParticles(RuneManager.RuneType _rune)
    {
        SpellMarker(_rune);

        if (CanShowSpellLabel(_rune))
        {
            // A label is shown only when the rune's enum name is also a Statuses.Status name;
            // Enum.IsDefined with a string compares names case-sensitively, so Heal needs a Status
            // named Heal.
            if (System.Enum.IsDefined(typeof(Statuses.Status), _rune.ToString()))
            {
                Player.player.GetPlayerGUI().SetSpellLabel((Statuses.Status)System.Enum.Parse(typeof(Statuses.Status), _rune.ToString()), 1f);

                if (CanShowEventLabel(_rune))
                {
                    EventList.eventList.AddRuneEvent(_rune);
                }
            }
        }

        if (_rune == RuneManager.RuneType.SplitShot)
        {
            // The green flash here is why AsuraFlash(true) later skips SplitShot.
            player.GetRender().FlashAsura(Color.green);

            foreach (GameObject go in vistaraSpell)
            {
                go.SetActive(true);
            }
        }
        else if (_rune == RuneManager.RuneType.GoldHeal)
        {
            kalatma.Play();
            // GoldHeal heals during CastSpell itself; CastRespectiveSpell has no case for it.
            player.BloodHeal(player.GetAttribute().GoldHeal, false, true, 1.05f, RuneManager.RuneType.None);
        }
        else if (_rune == RuneManager.RuneType.GoldRefillQuiver)
        {
            parivartan.Play();
            // Refills the quiver with 100 arrows at cast time.
            player.GetPlayerAmmo().ArrowPickUp(100, false);
        }
        else if (_rune == RuneManager.RuneType.InfiniteArrows)
        {
            // Shows the InfiniteArrows visuals now; InfiniteEnd hides them when the buff ends.
            foreach (GameObject go in vaidhurya)
            {
                go.SetActive(true);
            }
        }
        else if (_rune == RuneManager.RuneType.GainDmgPerEnemyInRoom)
        {
            anyaay.Play();
        }
        else if (_rune == RuneManager.RuneType.Heal)
        {
            arogya.Play();
        }
        else if (_rune == RuneManager.RuneType.FullHeal)
        {
            bali.Play();
            baliTween.ResetToBeginning();
            // Replays the full-heal tint from its start each cast.
            baliTween.PlayForward();
        }
    }

    public void SpellCastStart()
    {
        playerAura.DisableAuras(true);
    }

    public void SpellCastEnd()
    {
        playerAura.DisableAuras(false);
    }

    /// <summary>
    /// Fog stays off for targeted spells, which run their own camera flow, and for BurnAll,
    /// OneShotOneKill, BurnActive and the five shields.
    /// </summary>
    private bool CanShowFog(RuneManager.RuneType _spell)
    {
        if(IsTargettedSpell(_spell))
        {
            return false;
        }
        if(_spell == RuneManager.RuneType.BurnAll || _spell == RuneManager.RuneType.OneShotOneKill || _spell == RuneManager.RuneType.BurnActive ||
            _spell == RuneManager.RuneType.FireShield || _spell == RuneManager.RuneType.DamageShield || _spell == RuneManager.RuneType.WindShield ||
            _spell == RuneManager.RuneType.BlastShield || _spell == RuneManager.RuneType.StunShield)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts a cast. It ends any transformation, resumes play, then sets up the rune's animation
    /// state, camera, sound and pause. The effect itself is applied later by CastRespectiveSpell.
    /// </summary>
    public void CastSpell(RuneManager.RuneType _spell)
    {
        // Runs before the dead or stunned check, so an active transformation ends even when the
        // cast is then refused.
        RemoveTransformations(_spell);

        EventManager.eManager.ResumeGame();

        if (player.IsDead() || player.GetPlayerEffects().IsStunned())
        {
            return;
        }

        Player.player.GetSFX().SpellSummon();
        // Cleared so the camera and RestoreCam do not act on a target from an earlier cast.
        spellFocusEnemy = null;

        EventList.eventList.Spell(RuneManager.rManager.FetchRuneDataStr(_spell.ToString(), "name"));

        SpellParticles(_spell);
        // Set after SpellParticles, which reads only its argument, and before SpellFreeze so
        // SpellResume sees the new rune.
        currentSpell = _spell;
        player.Stop(true);

        // Animation speeds are reset each cast so a change made elsewhere does not carry into this
        // one.
        heroAnim["Spell3"].speed = 1f;
        heroAnim["Spell4"].speed = 2f;
        heroAnim["Spell6"].speed = 2f;
        // Zero means StartSeek will not open a pick; only the targeted branches below raise it
        // again through SpellReadyPicker.
        searchCount = 0;

        // Counts a cast achievement for every rune except the five shields, which ActivateShield
        // counts as a shield cast, and BonusDmgOnLowHP, which AscharyaActivate casts.
        if (_spell != RuneManager.RuneType.StunShield && _spell != RuneManager.RuneType.WindShield && _spell != RuneManager.RuneType.BlastShield && _spell != RuneManager.RuneType.DamageShield && _spell != RuneManager.RuneType.FireShield && _spell != RuneManager.RuneType.BonusDmgOnLowHP && SteamManager.Instance != null)
        {
            SteamManager.Instance.GetStats().AchivementTracker(AchivementState.CastSpell, 1);
        }

        if (CanShowFog(_spell))
        {
            GameCam.cam.SpellMode(true);
        }

        // Targeted strikes pass spellOn true to SpellFreeze, so no SpellResume timer starts; play
        // resumes through EndSeeker and RestoreCam once a target is picked.
        if (_spell == RuneManager.RuneType.Vidyut || _spell == RuneManager.RuneType.MeteorStrike)
        {

            if (_spell == RuneManager.RuneType.Vidyut)
            {
                SpellReadyPicker(_spell, 1, 3f);
                SpellFreeze(Color.white, true, 0, false);
            }
            else if (_spell == RuneManager.RuneType.MeteorStrike)
            {
                SpellReadyPicker(_spell, 1, 3f);
                SpellFreeze(Color.white, true, 0, false);
            }
            else
            {
                SpellFreeze(Color.white, true, 0, true);
            }

            Spell1();
            Player.player.GetSFX().SpellCast();
        }
        else if (_spell == RuneManager.RuneType.GroundStomp)
        {
            // GroundStomp and Twister pass ambientColor true, tinting the level black; Twister
            // starts its tint after a 1.5 delay.
            pSound.GroundStompEnergy();
            hMove.SetCharState(AsuraMove.CharacterState.Spell3);
            SpellFreeze(Color.black, false, 0, true);
            Player.player.GetSFX().SpellLong();
        }
        else if (_spell == RuneManager.RuneType.Twister)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Spell6);
            SpellFreeze(Color.black, false, 1.5f, true);
            Player.player.GetSFX().SpellLong();
        }
        else if (_spell == RuneManager.RuneType.GainDmgPerEnemyInRoom)
        {
            // Zooms in for the buff pose, then SpellResume undoes the zoom through SpellOff.
            GameCam.cam.SetZoom(true, 18f, 20f);
            Player.player.GetSFX().BuffActivate();
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 2, false);
            Player.player.GetSFX().SpellMedium();
        }
        else if (_spell == RuneManager.RuneType.OneShotOneKill)
        {
            GameCam.cam.SetZoom(true, 18f, 20f);
            Player.player.GetSFX().BuffActivate();
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 2, false);
            Player.player.GetSFX().SpellMedium();
        }
        else if (_spell == RuneManager.RuneType.Heal || _spell == RuneManager.RuneType.DmgBuffSpell || _spell == RuneManager.RuneType.FullHeal || _spell == RuneManager.RuneType.HealPerEnemyInRoom || _spell == RuneManager.RuneType.DestroyMeleeWeaponForDmg)
        {
            // Heals and self-buffs share one pose with a screen flash; each gets its own effect in
            // CastRespectiveSpell.
            UIManager.manager.Flash(0.3f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
            Player.player.GetSFX().SpellMedium();
        }
        else if (_spell == RuneManager.RuneType.DeathJump)
        {
            Player.player.GetSFX().SpellCast();
            // DeathJump needs one target within three seconds. The ground line shown here stays
            // until Idle or SwitchOffGhorParakramaLine hides it.
            SpellReadyPicker(_spell, 1, 3f);

            pSound.HailFireCharge();
            ghorParakramaLine.SetActive(true);
            GameCam.cam.ShakeCam();
            hMove.SetCharState(AsuraMove.CharacterState.Spell5);
            SpellFreeze(Color.black, true, 0, false);
        }
        else if (_spell == RuneManager.RuneType.ElectricWard || _spell == RuneManager.RuneType.FreezeWard)
        {
            Player.player.GetSFX().SpellCast();
            SpellReadyPicker(_spell, 1, 3f);
            SpellFreeze(Color.black, true, 0, false);
            Spell1();
        }
        else if(_spell == RuneManager.RuneType.ShrapitRekha)
        {
            Player.player.GetSFX().SpellCast();
            // The hammer in hand stays visible until Curse hides it, when the hammer is thrown.
            hammerGo.SetActive(true);
            hammerThrowLoop.SetActive(true);
            SpellReadyPicker(_spell, 1, 3f);
            SpellFreeze(Color.black, true, 0, false);
            hMove.SetCharState(AsuraMove.CharacterState.Spell8);
        }
        else if (_spell == RuneManager.RuneType.DamageSteal)
        {
            Player.player.GetSFX().SpellCast();
            // The dagger stays visible until DamageSteal throws it, or until EndSeeker hides it
            // when no target was picked.
            daggerGo.SetActive(true);
            daggerLoop.SetActive(true);
            SpellReadyPicker(_spell, 1, 3f);
            SpellFreeze(Color.black, true, 0, false);
            hMove.SetCharState(AsuraMove.CharacterState.Spell8);
        }
        else if(_spell == RuneManager.RuneType.BlinkStrike)
        {
            Player.player.GetSFX().SpellCast();
            // A ranged hero is switched to melee weapons before the blink weapon is shown;
            // RemoveBlinkStrikeWeapon hides it again.
            if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Range)
            {
                Player.player.GetSwap().SwitchWeapons();
            }
            Player.player.GetEquipment().DisableAllWeapons();
            blinkStrikeWeapon.SetActive(true);
            blinkStrikeLoop.SetActive(true);
            SpellReadyPicker(_spell, 1, 3f);
            SpellFreeze(Color.black, true, 0, false);
            hMove.SetCharState(AsuraMove.CharacterState.Spell9);
        }
        else if (_spell == RuneManager.RuneType.StunShield || _spell == RuneManager.RuneType.WindShield || _spell == RuneManager.RuneType.BlastShield || _spell == RuneManager.RuneType.DamageShield || _spell == RuneManager.RuneType.FireShield)
        {
            // Shields zoom in and pose but apply nothing yet; ActivateShield runs from the default
            // case of CastRespectiveSpell.
            GameCam.cam.SetZoom(true, 16f, 20f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.LightningStrike)
        {
            UIManager.manager.Flash(0.3f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.InsaneDmgHpLoss)
        {
            // Shows the Tyaag charge loop now; Tyaag hides it when the effect fires.
            tyaagLoop.SetActive(true);
            Player.player.GetSFX().SpellMedium();
            GameCam.cam.SetZoom(true, 15f, 15f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.BonusDmgOnLowHP)
        {
            Player.player.GetSFX().SpellMedium();
            GameCam.cam.SetZoom(true, 16f, 20f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.InfiniteArrows)
        {
            Player.player.GetSFX().SpellShort();
            Player.player.GetSFX().BuffActivate();
            hMove.SetCharState(AsuraMove.CharacterState.Spell7);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.SplitShot || _spell == RuneManager.RuneType.InfiniteArrows || _spell == RuneManager.RuneType.GoldRefillQuiver || _spell == RuneManager.RuneType.GoldHeal)
        {
            Player.player.GetSFX().SpellShort();
            Player.player.GetSFX().BuffActivate();
            UIManager.manager.Flash(0.3f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell7);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.HealOnLevelUp)
        {
            Player.player.GetSFX().SpellShort();
            UIManager.manager.Flash(0.3f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell7);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.SpellIncreasesDmg)
        {
            Player.player.GetSFX().SpellShort();
            hMove.SetCharState(AsuraMove.CharacterState.Spell7);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.BurnAll)
        {
            Player.player.GetSFX().SpellMedium();
            UIManager.manager.Flash(0.3f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
        else if (_spell == RuneManager.RuneType.BurnActive)
        {
            GameCam.cam.SetZoom(true, 15f, 15f);
            Player.player.GetSFX().SpellMedium();
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
        else
        {
            // Fallback pose and flash for runes with no branch of their own.
            Player.player.GetSFX().SpellMedium();
            UIManager.manager.Flash(0.3f);
            hMove.SetCharState(AsuraMove.CharacterState.Spell4);
            SpellFreeze(Color.black, false, 0, false);
        }
    }

    /// <summary>
    /// Places a pooled lightning particle at the player. With buffFog true it also turns the
    /// camera's spell mode on for half a second through BuffFog.
    /// </summary>
    public void AsuraRedLightning(bool buffFog = true)
    {
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AsuraLightning).gameObject;
        temp.transform.position = Player.player.transform.position;

        if (buffFog)
        {
            Fog();
        }
    }

    public void AsuraGreenLightning()
    {
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AsuraGreenLightning).gameObject;
        temp.transform.position = Player.player.transform.position;

        Fog();
    }

    public void AsuraYellowLightning()
    {
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.AsuraYellowLightning).gameObject;
        temp.transform.position = Player.player.transform.position;

        Fog();
    }

    /// <summary>
    /// Shared entry pose for the ward and targeted strike casts.
    /// </summary>
    private void Spell1()
    {
        hMove.SetCharState(AsuraMove.CharacterState.Spell1);
    }

    /// <summary>
    /// Shows a ring indicator by name, e.g. range 3 gives "Ring3". It reuses the first inactive
    /// ring whose name contains that text, else loads the resource of that name under aoeParent and
    /// adds it to the pool. The ring's colour tween runs for spellDur seconds.
    /// </summary>
    public void RingOn(float range, Vector3 pos, bool hoverOnly = false, float spellDur = 2.5f)
    {
        string creatureName = "Ring" + range;

        //look for ring in aoe list then mobilze it
        bool alreadyExists = false;
        foreach (GameObject go in aoeList)
        {
            if (go.name.Contains(creatureName))
            {
                if (!go.activeInHierarchy)
                {
                    alreadyExists = true;
                    go.GetComponent<TweenColor>().duration = spellDur;
                    go.SetActive(true);
                    go.transform.localPosition = pos;
                    break;
                }
            }
        }

        if (!alreadyExists)
        {
            GameObject loaded = Instantiate(Resources.Load(creatureName)) as GameObject;
            loaded.transform.parent = aoeParent.transform;
            loaded.transform.localPosition = pos;
            loaded.GetComponent<TweenColor>().duration = spellDur;

            aoeList.Add(loaded);
        }

        // Without hoverOnly the ring is hidden after spellDur. DelayRing hides every pooled ring,
        // not only this one.
        if (!hoverOnly)
        {
            StartCoroutine(DelayRing(spellDur));
        }
    }

    public void DisableRings()
    {
        foreach (GameObject go in aoeList)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Waits the ring's duration, then hides all rings.
    /// </summary>
    private IEnumerator DelayRing(float dur)
    {
        yield return StartCoroutine(WaitForSecondsPausable(dur));
        DisableRings();
    }

    /// <summary>
    /// Shows the speed-boost visuals and starts the timed agility buff.
    /// </summary>
    public void MSBoostRune()
    {
        tejbaz.SetActive(true);
        tejbazParticle.Play();

        // AgilityMS is read once here and passed in, so the value assigned at the end is the exact
        // negation of the start value even if AgilityMS changes meanwhile.
        StartCoroutine(MSBoostRuneEnd(Player.player.GetAttribute().AgilityMS));
    }

    private IEnumerator MSBoostRuneEnd(float agility)
    {
        Player.player.GetAttribute().Agility = agility;

        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.MSBoostRune);
        // The upgrade check swaps in the upgraded rune variant, if any, so the duration display
        // matches the rune the player owns.
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().AgilityDuration);

        // The spell-pausable wait stops counting while spellPauseGame is set, so spell pauses do
        // not use up the buff.
        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().AgilityDuration));
        tejbaz.SetActive(false);

        Player.player.GetAttribute().Agility = -agility;
    }

    //Abilities

    //WARRIOR
    public void DestroyMeleeWeaponForDmg()
    {
        destroyWeapon.Play();
        destroyHandWeapon.Play();
        Player.player.GetAttribute().DmgGainFromWeaponDestroyed = Player.player.GetAttribute().DestroyWeaponDamage;
        ArmoryManager.aManager.DestroyMeleeWeapon();
    }

    /// <summary>
    /// Starts the Tyaag transformation. HP is saved before the base attributes are set from 0, so
    /// FinishTyaag can restore the saved HP later.
    /// </summary>
    public void Tyaag()
    {
        Player.player.SaveHP();
        Player.player.GetAttribute().Tyaag = Player.player.GetAttribute().TyaagDmgVal;
        player.SetBaseAttributes(0f);
        UIManager.manager.Flash(0.3f);

        // The coroutine handle is stored so RemoveTransformations can stop this timer if another
        // transformation is cast.
        IEnumerator next = TyaagEnd();
        transformationCoroutines.Add(next);
        StartCoroutine(next);

        tyaagLoop.SetActive(false);
        GameCam.cam.ShakeCam();
        foreach (GameObject temp in tyaag)
        {
            temp.SetActive(true);
        }

        player.GetRender().ResetAsuraBody();
        Player.player.GetSFX().BuffActivate();

        Player.player.GetPlayerGUI().SetSpellLabel(Statuses.Status.InsaneDmgHpLoss, 1.25f);
        // CastRespectiveSpell's AsuraFlash(true) skips InsaneDmgHpLoss; this forced call flashes
        // the class colour once Tyaag is applied, while currentSpell still holds the rune.
        AsuraFlash(false);
    }

    /// <summary>
    /// Ends Tyaag. Only an active Tyaag (value above 0) restores the saved HP, so the unconditional
    /// call from RemoveTransformations only hides visuals when Tyaag is not running.
    /// </summary>
    private void FinishTyaag()
    {
        if (player.GetAttribute().Tyaag > 0f)
        {
            Player.player.GetSFX().AsuraDebuff();
            player.GetAttribute().Tyaag = 0f;
            player.SetBaseAttributes(player.GetSavedHp());
        }

        foreach (GameObject temp in tyaag)
        {
            temp.SetActive(false);
        }

        player.GetRender().ResetAsuraBody();
    }

    /// <summary>
    /// Timer for Tyaag; it ends the transformation unless RemoveTransformations stops it first.
    /// </summary>
    private IEnumerator TyaagEnd()
    {
        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.InsaneDmgHpLoss);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().TyaagDuration);

        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().TyaagDuration));

        FinishTyaag();
    }

    //PALADIN
    private void Ashcharya()
    {
        if (player.GetRoom() != null)
        {
            List<Enemy> roomE = new List<Enemy>(player.GetRoom().FilteredEnemies());
            for (int i = 0; i < roomE.Count; i++)
            {
                roomE[i].DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, -1, true);
            }
        }
       
        // The matching ScaleDown is in HpUpdate.
        ScaleUpAsura();
        GameCam.cam.ShakeCam();
        Player.player.GetSFX().SpellMedium();
        Player.player.GetAttribute().AshchrayActive = true;
        player.GetRender().ResetAsuraBody();
        Player.player.GetSFX().BuffActivate();
        Player.player.GetSpell().AsuraRedLightning(true);

        // Sets this rune's label itself, since CanShowSpellLabel excludes it at cast time.
        Player.player.GetPlayerGUI().SetSpellLabel(Statuses.Status.BonusDmgOnLowHP, 0.25f);
    }

    /// <summary>
    /// Only HealOnLevelUp plays the extra buff sound when cast.
    /// </summary>
    private bool CanPlayBuffTrigger(RuneManager.RuneType rune)
    {
        if (rune == RuneManager.RuneType.HealOnLevelUp)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Delays the coin sound in scaled time; it does not wait out game pauses.
    /// </summary>
    private IEnumerator DelayCoin()
    {
        yield return new WaitForSeconds(0.8f);
        Player.player.GetSFX().CoinPick();
    }

    /// <summary>
    /// The spell-damage buff granted after any cast while MagicBladeMaxDamage is above 0. It
    /// applies 1.25 seconds later; BuffDurationEnd(SpellIncreasesDmg) clears it.
    /// </summary>
    private IEnumerator DelaySpellBuff()
    {
        yield return new WaitForSeconds(1.25f);
        AsuraRedLightning(true);
        spellIncreaseDamage.Play();

        Player.player.GetSFX().BuffActivate();
        player.GetAttribute().MagicBlade = player.GetAttribute().MagicBladeIncrease;
        player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.SpellIncreasesDmg, player.GetAttribute().MagicBladeDuration);

        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.SpellIncreasesDmg, 0f);
        EventList.eventList.AddRuneEvent(RuneManager.RuneType.SpellIncreasesDmg);
    }

    public void Fog()
    {
        StartCoroutine(BuffFog());
    }

    /// <summary>
    /// Turns the camera's spell mode on briefly; the 0.5 second wait is in scaled time.
    /// </summary>
    private IEnumerator BuffFog()
    {
        GameCam.cam.SpellMode(true);
        yield return new WaitForSeconds(0.5f);
        GameCam.cam.SpellMode(false);
    }

    /// <summary>
    /// Flashes the player in the colour of the rune's class as read from rune data: red, green,
    /// magenta or yellow. An unknown class gives no flash.
    /// </summary>
    private void AsuraFlash(bool flashCheck)
    {
        // With flashCheck, runes that flash in their own code are skipped: Tyaag calls this with
        // false, AgniPrana flashes yellow and SplitShot flashes green in SpellParticles.
        if (flashCheck)
        {
            if (currentSpell == RuneManager.RuneType.InsaneDmgHpLoss)
            {
                return;
            }
            if (currentSpell == RuneManager.RuneType.AgniPrana)
            {
                return;
            }
            if (currentSpell == RuneManager.RuneType.SplitShot)
            {
                return;
            }
        }

        string classType = RuneManager.rManager.FetchRuneDataStr(currentSpell.ToString(), "classType");
        if (classType == RuneEnums.ClassType.Warrior.ToString())
        {
            player.GetRender().FlashAsura(Color.red);
        }
        else if (classType == RuneEnums.ClassType.Ranger.ToString())
        {
            player.GetRender().FlashAsura(Color.green);
        }
        else if (classType == RuneEnums.ClassType.Mage.ToString())
        {
            player.GetRender().FlashAsura(Color.magenta);
        }
        else if (classType == RuneEnums.ClassType.Paladin.ToString())
        {
            player.GetRender().FlashAsura(Color.yellow);
        }
    }

    /// <summary>
    /// BurnAll is applied through CastRespectiveSpell2 instead of CastRespectiveSpell.
    /// </summary>
    private bool Use2ndEvent()
    {
        if(currentSpell == RuneManager.RuneType.BurnAll)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies the effect of currentSpell when the cast resolves. Shared steps come first: clear
    /// highlights and marker, flash, spell-damage buff, and gold for spell-type runes. Then the
    /// per-rune case runs and currentSpell is reset.
    /// </summary>
    public void CastRespectiveSpell()
    {
        // Returning here leaves currentSpell set to BurnAll so that CastRespectiveSpell2 can still
        // read it.
        if (Use2ndEvent()) { return; }

        SpellHighlightEnemies(false);
        SpellMarker(RuneManager.RuneType.None);
        AsuraFlash(true);

        if (player.GetAttribute().MagicBladeMaxDamage > 0f)
        {
            StartCoroutine(DelaySpellBuff());
        }

        string statType = RuneManager.rManager.FetchRuneDataStr(currentSpell.ToString(), "statType");
        if(statType == RuneEnums.StatType.spell.ToString())
        {
            // Gold is added to the inventory at once; DelayCoin only delays the coin sound.
            if(player.GetAttribute().SpellGold > 0)
            {
                StartCoroutine(DelayCoin());
                PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.Gold, player.GetAttribute().SpellGold);
            }
        }

        if (CanPlayBuffTrigger(currentSpell))
        {
            Player.player.GetSFX().BuffActivate();
        }

        switch (currentSpell)
        {
            case RuneManager.RuneType.BonusDmgOnLowHP:
                Ashcharya();
                break;
            case RuneManager.RuneType.BoostHpDuringBoss:
                AsuraYellowLightning();
                break;
            case RuneManager.RuneType.BonusDmgAgainstBossAndChamp:
                tejas.Play();
                AsuraGreenLightning();
                break;
            case RuneManager.RuneType.HealOnLevelUp:
                player.BloodHeal(player.GetAttribute().LevelupHeal, false, true, 0f, RuneManager.RuneType.Heal);
                AsuraYellowLightning();

                gyaaniTween.ResetToBeginning();
                gyaaniTween.PlayForward();
                break;
            case RuneManager.RuneType.Heal:
                player.BloodHeal(player.GetAttribute().Arogya, false, true, 0.25f, RuneManager.RuneType.Heal);
                break;
            case RuneManager.RuneType.InsaneDmgHpLoss:
                Tyaag();
                break;
            case RuneManager.RuneType.DestroyMeleeWeaponForDmg:
                DestroyMeleeWeaponForDmg();
                break;
            case RuneManager.RuneType.FullHeal:
                player.BloodHeal(100, false, true, 0f, RuneManager.RuneType.Heal);
                break;
            case RuneManager.RuneType.ElementalHeal:
                player.GetPlayerEffects().ElementalHeal();
                break;
            case RuneManager.RuneType.MSBoostRune:
                MSBoostRune();
                break;
            case RuneManager.RuneType.RevolvingOrbs:
                StartCoroutine(RevolingOrbs());
                break;
            case RuneManager.RuneType.DmgBuffSpell:
                Ardhar();
                break;
            case RuneManager.RuneType.ThickSkin:
                ThickSkin();
                break;
            case RuneManager.RuneType.BurnActive:
                BurnActive();
                break;
            case RuneManager.RuneType.RangeInvul:
                RangeInvul();
                break;
            case RuneManager.RuneType.Hex:
                akrozati.Play();
                Akrozati();
                break;
            case RuneManager.RuneType.BlinkStrike:
                BlinkStrike();
                break;
            case RuneManager.RuneType.ShrapitRekha:
                Curse();
                break;
            case RuneManager.RuneType.DamageSteal:
                DamageSteal();
                break;
            case RuneManager.RuneType.AgniPrana:
                StartCoroutine(AgniPrana());
                break;
            case RuneManager.RuneType.SplitShot:
                StartCoroutine(SplitShot());
                break;
            case RuneManager.RuneType.InfiniteArrows:
                InfiniteArrows();
                break;
            case RuneManager.RuneType.OneShotOneKill:
                OneShotOneKill();
                break;
            case RuneManager.RuneType.HealPerEnemyInRoom:
                bhadur.Play();
                Bhadur();
                break;
            case RuneManager.RuneType.GainDmgPerEnemyInRoom:
                UnfairAdvantage();
                break;
            case RuneManager.RuneType.FreezeWard:
                Abhizitta();
                break;
            case RuneManager.RuneType.DeathJump:
                GhorParakrama();
                break;
            case RuneManager.RuneType.LightningStrike:
                Vidyullata();
                break;
            case RuneManager.RuneType.MeteorStrike:
                // The meteor lands where the seeker is, not on a picked enemy.
                AgniVarzha(seeker.GetTrans().position);
                break;
            case RuneManager.RuneType.Vidyut:
                Vidyut();
                break;
            case RuneManager.RuneType.DecreasesEnemyHpSpell:
                Nirdaya();
                break;
            case RuneManager.RuneType.GroundStomp:
                Bhukampa();
                break;
            case RuneManager.RuneType.Twister:
                Twister();
                break;
            case RuneManager.RuneType.ElectricWard:
                Vidyuanaka();
                break;
            default:
                // Runes with no case reach ActivateShield, which applies whichever of the five
                // shield types matches.
                ActivateShield(currentSpell);
                break;
        }
        // Reset to None so later calls to AsuraFlash, ShieldVO or AddSpellenemy do not act on a
        // finished cast.
        currentSpell = RuneManager.RuneType.None;
        Player.player.GetSkills().RefreshButtons();
    }

    /// <summary>
    /// BurnAll's resolve path. It repeats the shared steps of CastRespectiveSpell except the
    /// buff-trigger sound, then runs Bhasma.
    /// </summary>
    public void CastRespectiveSpell2()
    {
        SpellHighlightEnemies(false);
        SpellMarker(RuneManager.RuneType.None);
        AsuraFlash(true);

        if (player.GetAttribute().MagicBladeMaxDamage > 0f)
        {
            StartCoroutine(DelaySpellBuff());
        }

        string statType = RuneManager.rManager.FetchRuneDataStr(currentSpell.ToString(), "statType");
        if (statType == RuneEnums.StatType.spell.ToString())
        {
            if (player.GetAttribute().SpellGold > 0)
            {
                StartCoroutine(DelayCoin());
                PlayerInventory.inventory.AddItemToInvent(ItemEnums.ItemName.Gold, player.GetAttribute().SpellGold);
            }
        }

        switch (currentSpell)
        {
            case RuneManager.RuneType.BurnAll:
                Bhasma();
                break;
        }
        currentSpell = RuneManager.RuneType.None;
        Player.player.GetSkills().RefreshButtons();
    }

    /// <summary>
    /// Pauses play for the cast and may tint the level. With spellOn false it starts SpellResume to
    /// unpause by itself; with spellOn true the seeker path must resume play through RestoreCam.
    /// </summary>
    private void SpellFreeze(Color targetColor, bool spellOn = false, float delay = 0, bool ambientColor = true)
    {
        EventManager.eManager.SpellMomentPause();

        if (ambientColor)
        {
            LevelManager.levelManager.SpellAmbientEffect(targetColor, delay);
        }
        if (!spellOn)
        {
            StartCoroutine(SpellResume());
        }
    }

    /// <summary>
    /// Resumes play after a non-targeted cast; the player is spell-invulnerable meanwhile. The wait
    /// is the pose animation's length, at least 0.5 seconds (0.3 becomes 0.5, 1.2 stays 1.2), or 2
    /// seconds for BonusDmgOnLowHP.
    /// </summary>
    private IEnumerator SpellResume()
    {
        spellInvul = true;
        float delay = 1f;

        if (hMove.GetCharState() == AsuraMove.CharacterState.Spell4)
        {
            delay = 0.5f;
        }

        delay = hMove.GetAnimationLength(hMove.GetCharState());
        if (delay <= 0.5f)
        {
            delay = 0.5f;
        }

        if (currentSpell == RuneManager.RuneType.BonusDmgOnLowHP)
        {
            delay = 2f;
        }

        yield return StartCoroutine(WaitForSecondsPausable(delay));

        // Zoom and invulnerability end first; play resumes half a second later.
        SpellOff();

        yield return StartCoroutine(WaitForSecondsPausable(0.5f));

        // Sends resume only if the spell pause is still on, so no resume is sent if play was
        // already resumed.
        if (spellPauseGame)
        {
            EventManager.eManager.SpellMomentResume();
        }
    }

    /// <summary>
    /// Zooms out and ends invulnerability; fog mode is turned off only while the spell pause is
    /// set.
    /// </summary>
    private void SpellOff()
    {
        GameCam.cam.SetZoom(false, 15f, 15f);
        spellInvul = false;
        if (spellPauseGame)
        {
            GameCam.cam.SpellMode(false);
        }
    }

    /// <summary>
    /// Ends the Bhasma transformation; it is reached through BuffDurationEnd(BurnAll).
    /// </summary>
    private void FinishBurnAll()
    {
        foreach (GameObject go in bhasmaList)
        {
            go.SetActive(false);
        }

        burnAllBeam.SetActive(false);
        // Clearing the flag stops BhasmaDuration from burning again or rescheduling itself on its
        // next tick.
        bhasmaActive = false;

        ScaleDown();

        // Calls BurnOff on every room enemy once per whole second of BhasmaDuration, rounded, e.g.
        // 4.6 gives 5 passes.
        for (int i = 0; i < Mathf.RoundToInt(player.GetAttribute().BhasmaDuration); i++)
        {
            if (player.GetRoom() != null)
            {
                List<Enemy> enemies = player.GetRoom().FilteredEnemies();
                for (int u = 0; u < enemies.Count; u++)
                {
                    enemies[u].BurnOff();
                }
            }
        }
        
        player.GetRender().ResetAsuraBody();
    }

    /// <summary>
    /// SplitShotVal is used both as the SplitShot attribute value and as the buff's length in
    /// seconds.
    /// </summary>
    private IEnumerator SplitShot()
    {
        Player.player.GetAttribute().SplitShot = Player.player.GetAttribute().SplitShotVal;
        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.SplitShot);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().SplitShotVal);
        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().SplitShotVal));
        Player.player.GetAttribute().SplitShot = 0f;

        foreach (GameObject go in vistaraSpell)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the AgniPrana visuals for AgniPranaDuration, pausable by spell pauses, then hides
    /// them.
    /// </summary>
    private IEnumerator AgniPrana()
    {
        foreach (GameObject go in agniPrana)
        {
            go.SetActive(true);
        }

        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.AgniPrana);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().AgniPranaDuration);

        Player.player.GetSFX().AgniPranaActivate();
        player.GetRender().FlashAsura(Color.yellow);
        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().AgniPranaDuration));
        foreach (GameObject go in agniPrana)
        {
            go.SetActive(false);
        }
        Player.player.GetSFX().AsuraDebuff();
    }

    /// <summary>
    /// Feedback only, shown when kills grant XP.
    /// </summary>
    public void Agraman()
    {
        if (Player.player.GetAttribute().KillXP > 0)
        {
            Player.player.GetSFX().BuffActivate();
            agramanSpell.Play();

            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.KillXp, 0f);
            EventList.eventList.AddRuneEvent(RuneManager.RuneType.KillXp);
        }
    }

    //RANGE

    public void Akrozati()
    {
        if (player.GetRoom() == null)
        {
            return;
        }

        Player.player.GetSFX().Hex();

        List<Enemy> roomEnemies = new List<Enemy>(player.GetRoom().FilteredEnemies());
        foreach (Enemy e in roomEnemies)
        {
            if (e.IsDead() || e.IsBoss() || e.IsChamp())
            {
                continue;
            }

            Vector3 p = e.transform.position;
            // OgreUltis.SystemRand(50) chooses between the militia unit and the bowman.
            if (OgreUltis.SystemRand(50))
            {
                Enemy milita = EnemyPoolManager.poolManager.FetchUnit("DevaMilitia", p, Player.player.GetRoom(), true);
                milita.InstaReady();
                milita.ShowHex();
            }
            else
            {
                Enemy archer = EnemyPoolManager.poolManager.FetchUnit("DevaForestBowman", p, Player.player.GetRoom(), true);
                archer.InstaReady();
                archer.ShowHex();
            }
        }

        // A second pass pools the originals only after all replacements exist, using the copied
        // list so the spawns are not touched.
        foreach (Enemy e in roomEnemies)
        {
            if (e.IsDead() || e.IsBoss() || e.IsChamp())
            {
                continue;
            }

            e.PoolIt();
            e.ForcePool();
        }
    }

    public void Vidyuanaka()
    {
        UIManager.manager.Flash(0.3f);
        StartCoroutine(StaticWardDuration());
    }

    /// <summary>
    /// Places the static ward at the seeker's ground position at height 2 with a matching ring for
    /// 10 seconds. It then ends the ward's effect and waits 0.8 seconds before deactivating it.
    /// </summary>
    private IEnumerator StaticWardDuration()
    {
        staticWard = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Vidyuanaka);
        staticWard.SetActive(true);
        staticWard.transform.position = new Vector3(seeker.transform.position.x, 2f, seeker.transform.position.z);

        // The ring gets the same 10 seconds as the ward; a pos that already holds the ward's world
        // position is used as the ring's local position under aoeParent.
        RingOn(3f, staticWard.transform.position, false, 10f);

        RuneManager.RuneType r = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.ElectricWard);
        Player.player.GetSkills().TriggerDuration(r, 10f);

        yield return StartCoroutine(WaitForSecondsSpellPausable(10f));

        Player.player.GetSFX().SaurolokaOff();

        staticWard.GetComponent<StaticWard>().EndEffect();
        yield return StartCoroutine(WaitForSecondsSpellPausable(0.8f));

        staticWard.SetActive(false);
    }

    /// <summary>
    /// Hides the charge visuals and spawns the tornado one unit in front of the player, 0.05 above
    /// its feet. The field keeps only the latest one, for TurnOffAllSpells.
    /// </summary>
    public void Twister()
    {
        foreach (GameObject go in whirlwindCharge)
        {
            go.SetActive(false);
        }
        Player.player.GetSFX().WhirlwindEmission();
        Player.player.GetSFX().SpellCast();

        tornado = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Vayugulma);
        tornado.transform.position = playerTrans.position + playerTrans.forward * 1.0f + (new Vector3(0f, 0.05f, 0f));
    }

    /// <summary>
    /// The random-magic twister, spawned at a given point instead of in front of the player.
    /// </summary>
    public void RandTwister(Vector3 pos)
    {
        foreach (GameObject go in whirlwindCharge)
        {
            go.SetActive(false);
        }
        Player.player.GetSFX().WhirlwindEmission();

        tornado = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.RandVayugulma);
        tornado.transform.position = pos + (new Vector3(0f, 0.05f, 0f));
    }

    /// <summary>
    /// Fires a wind gust only while a WindShield value is set. It faces along the knock vector,
    /// then the pitch and roll are zeroed so it stays level.
    /// </summary>
    public void SmallWind(Vector3 knock)
    {
        if (player.GetAttribute().WindShield > 0)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.VayuKavach);
            temp.transform.position = playerTrans.position + (new Vector3(0f, 0.05f, 0f));
            temp.transform.forward = knock;

            temp.transform.localEulerAngles = new Vector3(0f, temp.transform.localEulerAngles.y, 0f);
        }
    }

    /// <summary>
    /// Applies the GroundStomp status and a stone particle to every enemy in the room; it is
    /// separate from Bhukampa, which only plays the impact.
    /// </summary>
    public void BhukampaDamage()
    {
        if (player.GetRoom() == null)
        {
            return;
        }

        List<Enemy> enemiesBeingHit = new List<Enemy>(player.GetRoom().FilteredEnemies());

        for (int i = 0; i < enemiesBeingHit.Count; i++)
        {
            enemiesBeingHit[i].StatusUpdate(RuneManager.RuneType.GroundStomp, 5f);
            enemiesBeingHit[i].StonedParticle();
        }
    }

    /// <summary>
    /// Impact feedback for GroundStomp: sound, shake, flash and a particle 0.6 above the player.
    /// </summary>
    public void Bhukampa()
    {
        pSound.GroundStompImpact();
        GameCam.cam.ShakeCam();
        UIManager.manager.Flash(0.3f);

        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.Bhukampa).gameObject;
        temp.transform.position = playerTrans.position + new Vector3(0,0.6f,0);
    }

    //MAGE
    public void Nirdaya()
    {
        if (player.GetRoom() == null)
        {
            return;
        }

        List<Enemy> enemiesBeingHit = new List<Enemy>(player.GetRoom().FilteredEnemies());

        decreaseHpEffect.Play();

        foreach (Enemy e in enemiesBeingHit)
        {
            e.DecreaseEnemyHP();
        }
        
        Player.player.GetSFX().NirdayaAsuraShout();
        Player.player.GetSFX().NirdayaAsuraSpell();
    }

    /// <summary>
    /// Starts the Bhasma transformation. bhasmaActive is set before BhasmaDuration so its first
    /// tick burns at once.
    /// </summary>
    public void Bhasma()
    {
        GameCam.cam.LowShakeCam();
        burnAllBeam.SetActive(true);

        bhasmaActive = true;
        player.GetRender().ResetAsuraBody();

        foreach (GameObject go in bhasmaList)
        {
            go.SetActive(true);
        }

        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.BurnAll);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().BhasmaDuration);

        // Bhasma runs ScaleDown here, not ScaleUpAsura; the counter clamps at 0.
        ScaleDown();
        // No timer here stops the loop; it runs until FinishBurnAll clears bhasmaActive.
        StartCoroutine(BhasmaDuration());
        Player.player.GetSFX().BuffActivate();

        EnemySFX.sfx.DevaMainBossMeteorStrike(transform);
    }

    /// <summary>
    /// Burns every room enemy for the full BhasmaDuration, waits one pausable second and starts a
    /// fresh copy of itself while bhasmaActive holds.
    /// </summary>
    private IEnumerator BhasmaDuration()
    {
        if (bhasmaActive)
        {
            if (player.GetRoom() != null)
            {
                List<Enemy> enemies = player.GetRoom().FilteredEnemies();
                for (int i = 0; i < enemies.Count; i++)
                {
                    enemies[i].Burnt(Player.player.GetAttribute().BhasmaDuration);
                }
            }
        }

        yield return StartCoroutine(WaitForSecondsPausable(1f));

        if (bhasmaActive)
        {
            StartCoroutine(BhasmaDuration());
        }
    }

    /// <summary>
    /// The DeathJump landing: kills the first picked enemy, if any, and plays the ground hit with
    /// slow motion.
    /// </summary>
    public void GhorParakrama()
    {
        if (spellEnemyList.Count > 0)
        {
            if (spellEnemyList[0] != null)
            {
                spellEnemyList[0].Sucide(false, RuneManager.RuneType.DeathJump, true, true);
            }
        }

        pSound.GhorImpact();
        GameObject temp = ParticlePooler.poolManager.LoadParticleGo(ParticlePooler.PrefabName.GroundHitParticleLarge);
        temp.transform.position = new Vector3(playerTrans.position.x, 0.6f, playerTrans.position.z);

        UIManager.manager.Flash(0.3f);
        GameCam.cam.ShakeCam();
        GameManager.gManager.SetSlowMo(0.1f, 1f, 0.2f);
    }

    /// <summary>
    /// Mid-jump step for DeathJump. A boss or champion target is dropped; otherwise the target is
    /// prepared for death, moved to the Charger layer and the player is placed at its position.
    /// When this runs first, the cleared list keeps GhorParakrama from killing a boss or champion.
    /// </summary>
    public void SpellIntermediate()
    {
        if (currentSpell == RuneManager.RuneType.DeathJump)
        {
            if (spellEnemyList.Count > 0)
            {
                if (spellEnemyList[0].IsBoss() || spellEnemyList[0].IsChamp())
                {
                    spellEnemyList.Clear();
                }
            }

            if (spellEnemyList.Count > 0)
            {
                LevelManager.levelManager.SpellAmbientEffect(OgreUltis.OgreColor(255, 255, 255, 244), 0.25f, 0.25f);
                spellEnemyList[0].Collisions(false);
                spellEnemyList[0].PrepDeath();
                spellEnemyList[0].ChangeLayer(Layers.Layer.Charger);
                playerTrans.position = spellEnemyList[0].transform.position;
            }
        }
    }

    /// <summary>
    /// Hits every room enemy and heals per enemy hit. Nothing happens without a room or when
    /// HealPerEnemyInRoom is 0.
    /// </summary>
    public void Bhadur()
    {
        if (player.GetRoom() == null || player.GetAttribute().HealPerEnemyInRoom == 0f)
        {
            return;
        }

        Player.player.GetSFX().BahadurSoulEnteringAsura();

        List<Enemy> enemiesBeingHit = new List<Enemy>(player.GetRoom().FilteredEnemies());
        for (int i = 0; i < enemiesBeingHit.Count; i++)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Atatayin);
            temp.transform.position = new Vector3(enemiesBeingHit[i].transform.position.x, 0.5f, enemiesBeingHit[i].transform.position.z);
            enemiesBeingHit[i].DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, -1, true);
            enemiesBeingHit[i].BhadurParticle();

            EnemySFX.sfx.BahadurSoulLeavingEnemiesBody(enemiesBeingHit[i].transform);

        }
        // The count is taken now, so enemies that die meanwhile still count; e.g. 5 per enemy
        // times 4 enemies heals 20.
        StartCoroutine(DelayHeal(enemiesBeingHit.Count));
    }

    /// <summary>
    /// Heals after half a second of scaled time.
    /// </summary>
    private IEnumerator DelayHeal(int count)
    {
        yield return new WaitForSeconds(0.5f);
        Player.player.BloodHeal(Player.player.GetAttribute().HealPerEnemyInRoom * count, false, true, 0f, RuneManager.RuneType.Heal);
    }

    public void RoomStartEffects()
    {
        RoomTrigger(true);
    }
    
    /// <summary>
    /// Ends the room, resets the player's position and re-enables the room 0.1 seconds later.
    /// </summary>
    public void Teletport()
    {
        EnemyManager.eManager.FinishRoom();
        Player.player.ResetPlayerPos(true, true);
        StartCoroutine(RenableDelay());
    }
    private IEnumerator RenableDelay()
    {
        yield return new WaitForSeconds(0.1f);
        Player.player.RenableRoom();
    }

    /// <summary>
    /// Starts the Maraka transformation. The player is enlarged, forced to melee weapons, equipment
    /// is stripped and OneShotOneKill is set to 1 until FinishMaraka.
    /// </summary>
    public void OneShotOneKill()
    {
        maraka.Play();

        foreach (GameObject go in resolveEffects)
        {
            go.SetActive(true);
        }

        ScaleUpAsura();

        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Range)
        {
            Player.player.GetSwap().SwitchWeapons();
        }

        player.GetAttribute().OneShotOneKill = 1;

        player.GetRender().ResetAsuraBody();
        player.GetEquipment().Strip();

        IEnumerator next = MarakaDuration();
        transformationCoroutines.Add(next);
        StartCoroutine(next);

        Player.player.GetAsuraMove().UpdateIdleAnimation();


        Player.player.GetSFX().MarakaTransformation();
    }

    

    /// <summary>
    /// Deals BlastShield plus the armory spell bonus to every room enemy, e.g. 20 + 5 = 25. It does
    /// nothing without a room or a blast shield value.
    /// </summary>
    public void ShieldBearer()
    {
        if (Player.player.GetRoom() == null || player.GetAttribute().BlastShield == 0f)
        {
            return;
        }

        float stunDmg = player.GetAttribute().BlastShield + ArmoryManager.aManager.SpellBonus();

        List<Enemy> enemiesArmy = new List<Enemy>(Player.player.GetRoom().FilteredEnemies());
        for (int i = 0; i < enemiesArmy.Count; i++)
        {
            enemiesArmy[i].DepleteHP(RuneManager.RuneType.BlastShield, Player.DamageType.Spell, stunDmg, true);
        }
    }

    public void AnyaayHit()
    {
        anyaayHit.Play();
    }

    /// <summary>
    /// Hits every room enemy and stores a damage stack for the room. UnfairAdvantage is set to
    /// EnemyManager's creature count, not the filtered list length; e.g. 6 creatures gives 6.
    /// </summary>
    public void UnfairAdvantage()
    {
        if (player.GetRoom() == null)
        {
            return;
        }

        Player.player.GetSFX().Anyaay();

        List<Enemy> enemiesBeingHit = player.GetRoom().FilteredEnemies();

        for (int i = 0; i < enemiesBeingHit.Count; i++)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Anyaay);
            temp.transform.position = enemiesBeingHit[i].transform.position + new Vector3(0, 1, 0);
            enemiesBeingHit[i].DepleteHP(RuneManager.RuneType.None, Player.DamageType.Spell, -1, true);
            enemiesBeingHit[i].AnyaayParticle();
        }

        foreach (GameObject go in anyaayList)
        {
            go.SetActive(true);
        }

        player.GetRender().FlashAsura(Color.red, 0.5f);

        player.GetAttribute().UnfairAdvantage = EnemyManager.eManager.GetCreatureCount();
        Player.player.GetPlayerGUI().DynamicLabel(Statuses.Status.GainDmgPerEnemyInRoom, player.GetAttribute().UnfairAdvantage.ToString());
        EventList.eventList.AddRuneEvent(RuneManager.RuneType.GainDmgPerEnemyInRoom, player.GetAttribute().UnfairAdvantage.ToString());
        // RoomTrigger removes this buff and zeroes the stack when the room ends.
        Player.player.GetSkills().SetBuff(RuneManager.RuneType.GainDmgPerEnemyInRoom, -1f);
        DamageIncreased(true);
    }

    /// <summary>
    /// Adds DamageGain per trigger, capped at DamageGainMax. With gain 2 and max 5 the totals run
    /// 2, 4, then 6 clamped to 5. The label shows only while the new total is still within the cap,
    /// so it does not show on the 6.
    /// </summary>
    public void DamageGainCheck(bool isRange)
    {
        if (player.GetAttribute().DamageGain > 0f)
        {
            damageGain += player.GetAttribute().DamageGain;
            Player.player.GetSFX().BuffActivate();

            player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.EveryKillIncreasesDmg, player.GetAttribute().DamageGainDuration);
            Player.player.GetSpell().AsuraRedLightning();

            if (damageGain <= player.GetAttribute().DamageGainMax)
            {
                Player.player.GetPlayerGUI().SetLabel(Statuses.Status.EveryKillIncreasesDmg, 0.5f);
                EventList.eventList.AddRuneEvent(RuneManager.RuneType.EveryKillIncreasesDmg);
            }

            if (damageGain > player.GetAttribute().DamageGainMax)
            {
                damageGain = player.GetAttribute().DamageGainMax;
            }
        }
    }

    public void DamageTaken(bool response)
    {
        noDamageTaken = response;
    }

    /// <summary>
    /// Called with true at room start and with false at room end or reset. Both paths hide the
    /// UnfairAdvantage visuals and end its stack.
    /// </summary>
    public void RoomTrigger(bool isStart = false)
    {
        if (isStart)
        {
            noDamageTaken = true;
        }

        foreach (GameObject go in anyaayList)
        {
            go.SetActive(false);
        }

        // UnfairAdvantage is zeroed before DamageIncreased(false), since that call refuses to hide
        // the particles while it is nonzero.
        if (player.GetAttribute().UnfairAdvantage != 0f)
        {
            ScaleDown();
            player.GetAttribute().UnfairAdvantage = 0f;
            DamageIncreased(false);
        }
       
        // End of room: room-bound buffs are removed and the end-of-room heal applies unless the
        // player is poisoned.
        if (!isStart)
        {
            Player.player.GetSkills().RemoveBuff(RuneManager.RuneType.GainDmgPerEnemyInRoom);
            Player.player.GetSkills().RemoveBuff(RuneManager.RuneType.BoostHpDuringBoss);
            Player.player.GetSkills().RemoveBuff(RuneManager.RuneType.BonusDmgAgainstBossAndChamp);

            if (!player.GetPlayerEffects().IsPoisonned())
            {
                if (Player.player.GetAttribute().HealAfterRoomEnd > 0f)
                {
                    Player.player.GetSFX().BuffActivate();
                    Player.player.GetPlayerGUI().SetLabel(Statuses.Status.HealAfterRoomEnd, 1f);
                    Player.player.BloodHeal(Player.player.GetAttribute().HealAfterRoomEnd, false, true, 1.05f, RuneManager.RuneType.Heal);
                }
            }
            

            foreach (GameObject go in whirlwindCharge)
            {
                go.SetActive(false);
            }
            player.SetPlayerRoom(null);
        }
        // The body is left alone while Bhasma is active.
        if (!bhasmaActive)
        {
            player.GetRender().ResetAsuraBody();
        }
    }

    /// <summary>
    /// True if any of three sources grants a guaranteed hit.
    /// </summary>
    public bool IsTrueStrike()
    {
        if (ArmoryManager.aManager.GetTrueStrike() > 0f)
        {
            return true;
        }
        if (player.GetAttribute().AnkhNeverMiss)
        {
            return true;
        }
        if(player.GetAttribute().TrueStrike > 0)
        {
            return true;
        }

        return false;
    }

    public Enemy GetSeekerEnemy()
    {
        return seeker.GetEnemy();
    }

    //PALADIN
    public void Curse()
    {
        hammerGo.SetActive(false);
        hammerThrowLoop.SetActive(false);
        if (player.GetRoom() == null || GetSeekerEnemy() == null)
        {
            return;
        }

        player.LookAt(GetSeekerEnemy().transform.position);

        Player.player.GetPlayerAttack().ThrowHammer();
    }

    /// <summary>
    /// Finds a spot beside the target. It tries eight directions 45° apart starting along +x, each
    /// 2 units from the target at height 1, and returns the first where a 2-unit ray outward hits
    /// nothing. For theta 0 the candidate is target + (2, 0, 0). If every ray hits, it returns
    /// Vector3.zero.
    /// </summary>
    private Vector3 GetDirection(Vector3 hitPos)
    {
        hitPos.y = 1;
        List<Vector3> backStabDir = new List<Vector3>();
        float theta = 0;
        for (int x = 0; x < 8; x++)
        {
            Vector3 temp = new Vector3(Mathf.Cos((theta * Mathf.PI) / 180),0, Mathf.Sin((theta * Mathf.PI) / 180));
            backStabDir.Add(temp);
            theta += 45.0f;
        }

        float detectionDistance = 2f;
        RaycastHit hit;
        foreach (Vector3 go in backStabDir)
        {
            Vector3 pos = hitPos + (go * 2f);
            if (!Physics.Raycast(pos, go, out hit, detectionDistance))
            {
                return pos;
            }
        }

        return Vector3.zero;
    }

    public void RemoveBlinkStrikeWeapon()
    {
        blinkStrikeWeapon.SetActive(false);
        blinkStrikeLoop.SetActive(false);
    }

    /// <summary>
    /// Moves the player beside the seeker's enemy; with no free spot (zero result) the player stays
    /// put.
    /// </summary>
    public void BlinkStrike()
    {
        UIManager.manager.Flash(0.3f);
        if (player.GetRoom() == null || GetSeekerEnemy() == null)
        {
            return;
        }

        Player.player.GetSFX().Blink();
        Player.player.GetSFX().PlayerTaunt(true);

        Vector3 newPos = GetDirection(GetSeekerEnemy().transform.position);
        playerTrans.position = (newPos != Vector3.zero) ? newPos : playerTrans.position;
    }

    /// <summary>
    /// Restores the camera after the thrown dagger lands, waiting longer (2.5) when the target died
    /// than when it lived (1).
    /// </summary>
    public void DamageStealHit(bool died)
    {
        if(died)
        {
            StartCoroutine(RestoreCam(2.5f));
        }
        else
        {
            StartCoroutine(RestoreCam(1f));
        }
    }

    /// <summary>
    /// The DamageSteal effect: hides the dagger in hand and throws it at the seeker's enemy if
    /// there is one.
    /// </summary>
    public void DamageSteal()
    {
        daggerGo.SetActive(false);
        daggerLoop.SetActive(false);
        if (player.GetRoom() == null || GetSeekerEnemy() == null)
        {
            return;
        }

        player.LookAt(GetSeekerEnemy().transform.position);

        Player.player.GetPlayerAttack().ThrowDamageStealHammer();
    }

    //RANGE

    private IEnumerator RevolingOrbs()
    {
        sauraloka.Play();

        foreach(LingeringSpherule go in lingeringSpherules)
        {
            go.Enable(true);
        }

        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.RevolvingOrbs);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().LingeringSpheruleDur);

        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().LingeringSpheruleDur));

        foreach (LingeringSpherule go in lingeringSpherules)
        {
            go.Enable(false);
        }
    }

    /// <summary>
    /// Damage buff for DmgBuffSpell. Its timer uses WaitForSecondsPausable, so unlike the
    /// spell-pausable buffs it keeps counting during spell pauses.
    /// </summary>
    public void Ardhar()
    {
        foreach (GameObject go in ardhar)
        {
            go.SetActive(true);
        }

        DamageIncreased(true);
        player.GetAttribute().Ardhar = player.GetAttribute().ArdharIncrease;

        StartCoroutine(ArdharEnd());
    }

    /// <summary>
    /// Ardhar is zeroed before DamageIncreased(false), so the shared particles hide unless another
    /// damage buff is still set.
    /// </summary>
    private IEnumerator ArdharEnd()
    {
        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.DmgBuffSpell);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().ArdharDuration);

        yield return StartCoroutine(WaitForSecondsPausable(player.GetAttribute().ArdharDuration));

        foreach (GameObject go in ardhar)
        {
            go.SetActive(false);
        }
        player.GetAttribute().Ardhar = 0f;
        DamageIncreased(false);
    }

    /// <summary>
    /// Reads the rune's value string and uses its first colon-separated field, e.g. "30:10" gives
    /// 30. int.Parse throws if that field is not a whole number.
    /// </summary>
    public void ThickSkin()
    {
        thickSkin.SetActive(true);
        Player.player.GetSFX().BuffActivate();

        string rune = StatsScreen.stats.GetRuneValueStr(RuneManager.RuneType.ThickSkin);
        string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        Player.player.GetAttribute().ThickSkin = int.Parse(tempInt[0]);
        StartCoroutine(ThickSkinEnd());
        GameCam.cam.LowShakeCam();
    }

    private IEnumerator ThickSkinEnd()
    {
        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.ThickSkin);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().ThickSkinDur);

        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().ThickSkinDur));
        player.GetAttribute().ThickSkin = 0f;
        thickSkin.SetActive(false);
    }

    /// <summary>
    /// Starts the BurnActive transformation; the handle is tracked so RemoveTransformations can
    /// stop its timer.
    /// </summary>
    public void BurnActive()
    {
        GameCam.cam.ShakeCam();
        Player.player.GetAttribute().BurnActive = true;
        player.GetRender().ResetAsuraBody();

        IEnumerator next = BurnActiveEnd();
        transformationCoroutines.Add(next);
        StartCoroutine(next);
    }

    /// <summary>
    /// Only clears the flag and hides visuals, so it can run when BurnActive is inactive, as
    /// RemoveTransformations does.
    /// </summary>
    private void FinishBurnActive()
    {
        player.GetAttribute().BurnActive = false;
        player.GetRender().ResetAsuraBody();

        foreach (GameObject go in burnActive)
        {
            go.SetActive(false);
        }
    }

    private IEnumerator BurnActiveEnd()
    {
        foreach (GameObject go in burnActive)
        {
            go.SetActive(true);
        }

        Player.player.GetSFX().BuffActivate();

        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.BurnActive);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().BurnActiveDur);

        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().BurnActiveDur));

        FinishBurnActive();
    }

    /// <summary>
    /// Sets the ranged invulnerability flag for RangeInvulDur seconds.
    /// </summary>
    public void RangeInvul()
    {
        string rune = StatsScreen.stats.GetRuneValueStr(RuneManager.RuneType.RangeInvul);
        string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);

        Player.player.GetAttribute().RangeInvul = true;
        StartCoroutine(RangeInvulEnd());
    }

    private IEnumerator RangeInvulEnd()
    {
        foreach (GameObject go in rangeInvul)
        {
            go.SetActive(true);
        }

        Player.player.GetSFX().BuffActivate();

        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.RangeInvul);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().RangeInvulDur);

        // This wait keeps counting during spell pauses.
        yield return StartCoroutine(WaitForSecondsPausable(player.GetAttribute().RangeInvulDur));

        player.GetAttribute().RangeInvul = false;

        foreach (GameObject go in rangeInvul)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the flag IsDesperate reports. The timer below only waits; InfiniteEnd, run from
    /// BuffDurationEnd, turns the buff off.
    /// </summary>
    public void InfiniteArrows()
    {
        infiniteArrows = true;
        StartCoroutine(InfiniteArrowsEnd());
    }

    /// <summary>
    /// Clears the flag and visuals; a ranged hero is then treated as out of ammo.
    /// </summary>
    private void InfiniteEnd()
    {
        Player.player.GetSFX().AsuraDebuff();
        infiniteArrows = false;

        foreach (GameObject go in vaidhurya)
        {
            go.SetActive(false);
        }

        if (Player.player.GetSwap().GetHeroType() == PlayerEnums.HeroType.Range)
        {
            player.GetPlayerAmmo().AmmoOver();
        }
    }

    private IEnumerator InfiniteArrowsEnd()
    {
        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.InfiniteArrows);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().InfiteArrowDur);
        yield return StartCoroutine(WaitForSecondsPausable(player.GetAttribute().InfiteArrowDur));
    }

    //MAGE
    public void Vidyullata()
    {
        if (player.GetRoom() == null)
        {
            return;
        }
        lightningStrikeOneShot.Play();

        StartCoroutine(RandomStrikes());
    }

    /// <summary>
    /// Makes LightningCount strikes, one second apart after a one-second lead-in, each on a random
    /// enemy from a refreshed list. E.g. a count of 3 gives up to 3 strikes over about 4 seconds.
    /// It stops early if the player leaves the room.
    /// </summary>
    private IEnumerator RandomStrikes()
    {
        List<Enemy> roomEnemies = Player.player.GetRoom().FilteredEnemies();
        yield return StartCoroutine(WaitForSecondsPausable(1f));

        for (int i = 0; i < Player.player.GetAttribute().LightningCount; i++)
        {
            // With no enemies left, an iteration passes without waiting, so the remaining count
            // runs out at once.
            if (roomEnemies.Count > 0)
            {
                int rand = OgreUltis.SystemRandValue(0, roomEnemies.Count);

                pSound.Electocute();
                LevelManager.levelManager.SpellAmbientEffect(Color.white);

                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
                temp.transform.position = roomEnemies[rand].transform.position + new Vector3(0, 30, 0);
                roomEnemies[rand].LightningStrike(RuneManager.RuneType.LightningStrike, player.GetAttribute().LightningStrike);


                yield return StartCoroutine(WaitForSecondsPausable(1f));

                if (Player.player.GetRoom() == null)
                {
                    break;
                }

                roomEnemies = Player.player.GetRoom().FilteredEnemies();
            }
        }
    }

    /// <summary>
    /// Drops six meteors at the same point, half a second apart. Each yaw adds a random amount to
    /// the previous one, so they spread around the point. The field keeps only the last meteor.
    /// </summary>
    private IEnumerator HailFire(Vector3 pos)
    {
        pSound.HailFireCharge();
        float rand = OgreUltis.SystemRandValue(0, 350);
        for (int i = 0; i < 6; i++)
        {
            agniVarzha = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AgniVarzha, true);
            agniVarzha.transform.position = pos;
            agniVarzha.transform.eulerAngles = new Vector3(270f, rand, 0f);
            rand += OgreUltis.SystemRandValue(0, 350);
            yield return StartCoroutine(WaitForSecondsPausable(0.5f));
        }
    }

    /// <summary>
    /// Shows only the loop whose name equals the rune name; passing None hides every loop unless
    /// one is named None.
    /// </summary>
    private void SpellMarker(RuneManager.RuneType spellLoop)
    {
        foreach(GameObject go in spellLoops)
        {
            if(go.name == spellLoop.ToString())
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows a 3-second ring of range 5 at the player's position and rains meteors at pos.
    /// </summary>
    public void AgniVarzha(Vector3 pos)
    {
        RingOn(5f, playerTrans.position, false, 3f);
        StartCoroutine(HailFire(pos));
    }

    /// <summary>
    /// A single meteor from a weapon proc, with its own label and a white tint.
    /// </summary>
    public void AgniVarzhaWeapon(Vector3 pos)
    {
        Player.player.GetPlayerGUI().SetSpellLabel(Statuses.Status.Meteor, 0f);
        LevelManager.levelManager.SpellAmbientEffect(Color.white, 1f);
        pSound.HailFireCharge();
        float rand = OgreUltis.SystemRandValue(0, 350);
        agniVarzha = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AgniVarzha, true);
        agniVarzha.transform.position = pos;
        agniVarzha.transform.eulerAngles = new Vector3(270f, rand, 0f);
    }

    /// <summary>
    /// The random-magic meteor, using its own pooled prefab.
    /// </summary>
    public void RandAgniVarzha(Vector3 pos)
    {
        LevelManager.levelManager.SpellAmbientEffect(Color.white, 1f);
        pSound.HailFireCharge();
        float rand = OgreUltis.SystemRandValue(0, 350);
        agniVarzha = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.RandAgniVarzha, true);
        agniVarzha.transform.position = pos;
        agniVarzha.transform.eulerAngles = new Vector3(270f, rand, 0f);
    }

    /// <summary>
    /// Strikes one picked enemy at random with the Vidyut damage; SpellReadyPicker asks for one
    /// target, so usually the only one picked is hit.
    /// </summary>
    public void Vidyut()
    {
        if (player.GetRoom() == null)
        {
            return;
        }

        if (spellEnemyList.Count > 0)
        {
            pSound.Electocute();
            LevelManager.levelManager.SpellAmbientEffect(Color.white);
            GameManager.gManager.SetSlowMo(0.1f, 1f, 0.4f);

            int rand = OgreUltis.SystemRandValue(spellEnemyList.Count);
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
            temp.transform.position = spellEnemyList[rand].transform.position + new Vector3(0, 30, 0);
            spellEnemyList[rand].LightningStrike(RuneManager.RuneType.Vidyut, player.GetAttribute().Vidyut);
        }
    }

    /// <summary>
    /// Item lightning on one random enemy of the list, using the armory's lightning damage.
    /// </summary>
    public void RandomBolt(List<Enemy> enemiesBeingHit)
    {
        if (enemiesBeingHit.Count > 0)
        {
            int rand = OgreUltis.SystemRandValue(enemiesBeingHit.Count);
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
            temp.transform.position = enemiesBeingHit[rand].transform.position + new Vector3(0, 30, 0);
            enemiesBeingHit[rand].LightningStrike(RuneManager.RuneType.Electric, ArmoryManager.aManager.GetLightningDamage());
        }
    }

    /// <summary>
    /// Armory-damage bolt on a given enemy; nothing happens for null.
    /// </summary>
    public void RandomBolt(Enemy enemyHit)
    {
        if (enemyHit != null)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
            temp.transform.position = enemyHit.transform.position + new Vector3(0, 30, 0);
            enemyHit.LightningStrike(RuneManager.RuneType.Electric, ArmoryManager.aManager.GetLightningDamage());
        }
    }

    /// <summary>
    /// Bolt with damage given by the caller, used by RandomMagic.
    /// </summary>
    public void RandomBolt(Enemy enemyHit, float dmg)
    {
        if (enemyHit != null)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
            temp.transform.position = enemyHit.transform.position + new Vector3(0, 30, 0);
            enemyHit.LightningStrike(RuneManager.RuneType.Electric, dmg);
        }
    }

    /// <summary>
    /// Parents a hidden marker 3 units above the enemy so it follows it, then strikes that point
    /// repeatedly.
    /// </summary>
    public void ThunderClap(Enemy enemyHit)
    {
        GameObject clap = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ThunderClap);
        clap.transform.parent = enemyHit.transform;
        clap.gameObject.SetActive(false);

        clap.transform.localPosition = Vector3.zero  + Vector3.up * 3;

        StartCoroutine(DelayHits(enemyHit, clap.transform));
    }

    /// <summary>
    /// Strikes four times (i from 0 to 3), one pausable second apart, while the enemy lives, and
    /// hides the marker once it is dead.
    /// </summary>
    private IEnumerator DelayHits(Enemy enemyHit, Transform pos)
    {
        for (int i = 0; i <= 3; i++)
        {
            if(enemyHit != null && !enemyHit.IsDead())
            {
                GameObject hitThunder = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
                hitThunder.transform.position = pos.position;
                enemyHit.LightningStrike(RuneManager.RuneType.Electric, ArmoryManager.aManager.GetLightningDamage());
            }
            yield return StartCoroutine(WaitForSecondsPausable(1f));

            if (enemyHit.IsDead())
            {
                pos.gameObject.SetActive(false);
            }
        }
    }

    public Enemy GetCursedEnemy()
    {
        return cursedEnemy;
    }

    /// <summary>
    /// Applies the stolen-damage buff only when none is active, so repeat hits do not restack. The
    /// amount is the second colon-separated field of the rune value, e.g. "5:12" gives 12;
    /// BuffDurationEnd(DamageSteal) zeroes it.
    /// </summary>
    public void DamageStolen()
    {
        if (Player.player.GetAttribute().DamageSteal == 0f)
        {
            DamageIncreased(true);

            damageElectric.SetActive(true);
            Player.player.GetSFX().BuffActivate();
            damageSteal.Play();
            Player.player.GetRender().FlashAsura(Color.red);

            string rune = StatsScreen.stats.GetRuneValueStr(RuneManager.RuneType.DamageSteal);
            string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().DamageSteal = int.Parse(tempInt[1]);

            RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.DamageSteal);
            Player.player.GetSkills().TriggerDuration(newR, Player.player.GetAttribute().DamageStealDur);

            StatsScreen.stats.UpdateStats();

            EventList.eventList.PushMessage("* 's damage increased by[00FF00] " + Player.player.GetAttribute().DamageStealDMG + "[-]", Color.white);
        }
    }

    /// <summary>
    /// Timer for Maraka; RemoveTransformations may stop it before FinishMaraka runs.
    /// </summary>
    private IEnumerator MarakaDuration()
    {
        RuneManager.RuneType newR = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(RuneManager.RuneType.OneShotOneKill);
        Player.player.GetSkills().TriggerDuration(newR, player.GetAttribute().OneShotOneKillDur);

        yield return StartCoroutine(WaitForSecondsSpellPausable(player.GetAttribute().OneShotOneKillDur));

        FinishMaraka();
    }

    /// <summary>
    /// Undoes OneShotOneKill. ScaleDown pairs with the ScaleUpAsura in OneShotOneKill, and the
    /// counter clamps at 0 when this runs without one.
    /// </summary>
    private void FinishMaraka()
    {
        ScaleDown();
        player.GetAttribute().OneShotOneKill = 0;

        player.GetRender().ResetAsuraBody();
        player.SetBaseAttributes(0f);
        Player.player.GetAsuraMove().UpdateIdleAnimation();

        foreach (GameObject go in resolveEffects)
        {
            go.SetActive(false);
        }
     
        Player.player.GetSFX().AsuraDebuff();
    }

    /// <summary>
    /// Plays the shield voice only while a shield cast is in progress.
    /// </summary>
    public void ShieldVO()
    {
        if (currentSpell == RuneManager.RuneType.WindShield || currentSpell == RuneManager.RuneType.FireShield || currentSpell == RuneManager.RuneType.StunShield || currentSpell == RuneManager.RuneType.BlastShield || currentSpell == RuneManager.RuneType.DamageShield)
        {
            Player.player.GetSFX().ShieldVO();
        }
    }

    /// <summary>
    /// Applies the matching shield. CanUseShield is set and every shield value is zeroed first. For
    /// the matching type, the upgraded rune's value string is split on colons: the first field is
    /// ShieldHP and the second the shield's own value, e.g. "50:2.5" gives 50 and 2.5. Parsing
    /// throws if either field is missing or not a number.
    /// </summary>
    public void ActivateShield(RuneManager.RuneType shield)
    {
        player.GetAttribute().CanUseShield = true;
        DeactivateShield();
        GameCam.cam.ShakeCam();
        if (SteamManager.Instance != null)
        {
            SteamManager.Instance.GetStats().AchivementTracker(AchivementState.CastShield, 1);
        }

        if (shield == RuneManager.RuneType.WindShield)
        {
            shield = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(shield);
            TurnOffAllShields();
            string rune = StatsScreen.stats.GetRuneValueStr(shield);
            string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            player.GetAttribute().ShieldHP = int.Parse(tempInt[0]);
            player.GetAttribute().WindShield = float.Parse(tempInt[1]);
            Player.player.GetSFX().ShieldSummon();
            windShield.SetActive(true);
        }

        if (shield == RuneManager.RuneType.FireShield)
        {
            shield = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(shield);
            TurnOffAllShields();
            string rune = StatsScreen.stats.GetRuneValueStr(shield);
            string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            player.GetAttribute().ShieldHP = int.Parse(tempInt[0]);
            player.GetAttribute().FireShield = float.Parse(tempInt[1]);
            Player.player.GetSFX().ShieldSummon();
            fireShield.SetActive(true);
        }

        if (shield == RuneManager.RuneType.StunShield)
        {
            shield = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(shield);
            TurnOffAllShields();
            string rune = StatsScreen.stats.GetRuneValueStr(shield);
            string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            player.GetAttribute().ShieldHP = int.Parse(tempInt[0]);
            player.GetAttribute().StunShield = int.Parse(tempInt[1]);
            Player.player.GetSFX().StoneShieldActive();
            stunShield.SetActive(true);
        }

        if (shield == RuneManager.RuneType.BlastShield)
        {
            shield = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(shield);
            TurnOffAllShields();
            string rune = StatsScreen.stats.GetRuneValueStr(shield);
            string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            player.GetAttribute().ShieldHP = int.Parse(tempInt[0]);
            player.GetAttribute().BlastShield = float.Parse(tempInt[1]);
            Player.player.GetSFX().ShieldSummon();
            blastShield.SetActive(true);
            destroyShield.ResetToBeginning();
            destroyShield.PlayForward();
        }

        if (shield == RuneManager.RuneType.DamageShield)
        {
            shield = RuneManager.rManager.GetUpgrade().UpgradeStatusCheck(shield);
            TurnOffAllShields();
            string rune = StatsScreen.stats.GetRuneValueStr(shield);
            string[] tempInt = rune.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            player.GetAttribute().ShieldHP = int.Parse(tempInt[0]);
            // DamageShield takes only ShieldHP from the string; its value is fixed at 1.
            player.GetAttribute().ShieldDamage = 1;
            damageShield.SetActive(true);
            Player.player.GetSFX().ShieldSummon();
        }

        // Runs after any branch so the player's shield value reflects the new ShieldHP.
        Player.player.SetShieldValue();
    }

    /// <summary>
    /// Zeroes each shield's value but leaves ShieldHP.
    /// </summary>
    private void DeactivateShield()
    {
        player.GetAttribute().WindShield = 0f;
        player.GetAttribute().StunShield = 0f;
        player.GetAttribute().FireShield = 0f;
        player.GetAttribute().BlastShield = 0f;
        player.GetAttribute().ShieldDamage = 0;
    }

    public bool IsShieldActive()
    {
        return (windShield.activeInHierarchy || fireShield.activeInHierarchy || stunShield.activeInHierarchy || blastShield.activeInHierarchy || damageShield.activeInHierarchy);
    }

    /// <summary>
    /// Hides all five shield visuals; attribute values are left as they are.
    /// </summary>
    public void TurnOffAllShields()
    {
        if (windShield.activeInHierarchy)
        {
            windShield.SetActive(false);
        }
        if (fireShield.activeInHierarchy)
        {
            fireShield.SetActive(false);
        }
        if (blastShield.activeInHierarchy)
        {
            blastShield.SetActive(false);
        }
        if (damageShield.activeInHierarchy)
        {
            damageShield.SetActive(false);
        }
        if (stunShield.activeInHierarchy)
        {
            stunShield.SetActive(false);
        }
    }

    /// <summary>
    /// Breaking a stun shield plays its blast and a blast shield plays its sound before all shields
    /// are hidden; the skill buttons are then refreshed.
    /// </summary>
    public void DisableShield()
    {
        if (stunShield.activeInHierarchy)
        {
            StunShieldBlast();
            stunShield.SetActive(false);
        }
        if (blastShield.activeInHierarchy)
        {
            Player.player.GetSFX().BlastShieldBlast();
        }
        TurnOffAllShields();
        Player.player.GetSkills().RefreshButtons();
    }

    /// <summary>
    /// Cheat-death revival, only when the player may respawn. It teleports, heals fully, refills
    /// chakra and clears the respawn flag two seconds later in scaled time.
    /// </summary>
    public void Reincarnate()
    {
        if (player.CanRespawn())
        {
            player.GetSFX().Reincarnate();
            Teletport();
            player.ForceIdle();
            Player.player.GetPlayerGUI().SetLabel(Statuses.Status.CheatDeath, 0f);
            hMove.ReincarnateCharState(AsuraMove.CharacterState.Charge);
            EventList.eventList.AddRuneEvent(RuneManager.RuneType.CheatDeath);
            ajooba.Play();
            Resurrect();
            StartCoroutine(DelayRespawnOff());
        }
    }

    private IEnumerator DelayRespawnOff()
    {
        yield return new WaitForSeconds(2f);
        player.SetRespawn(false);
    }

    /// <summary>
    /// Spends CheatDeath coins when the cost is above 0 and affordable; returns whether the deal
    /// was made.
    /// </summary>
    public bool FoulDeal()
    {
        if (player.GetAttribute().CheatDeath > 0 && PlayerProfile.profile.HasRequiredCoins(player.GetAttribute().CheatDeath))
        {
            PlayerProfile.profile.CoinTransaction(player.GetAttribute().CheatDeath);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Full heal and chakra refill used by Reincarnate.
    /// </summary>
    private void Resurrect()
    {
        UIManager.manager.Flash(0.3f);
        player.BloodHeal(100, false, false, 0f, RuneManager.RuneType.None);
        ChakraIncrease(100, RuneManager.RuneType.None);
    }

    /// <summary>
    /// Shows the whirlwind charge visuals only while Twister is being cast; Twister and RandTwister
    /// hide them.
    /// </summary>
    public void ChargeSpellParticles()
    {
        if (currentSpell == RuneManager.RuneType.Twister)
        {
            foreach (GameObject go in whirlwindCharge)
            {
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Places the freeze ward at the seeker's ground position at height 1 and turns it off after
    /// FreezeWardDuration.
    /// </summary>
    public void Abhizitta()
    {
        UIManager.manager.Flash(0.3f);
        Player.player.GetSFX().FrostwardEmission();

        freezeWard = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.Abhizitta);
        freezeWard.transform.position = new Vector3(seeker.GetTrans().position.x, 1f, seeker.GetTrans().position.z);

        StartCoroutine(AbhizittaOff());
    }

    /// <summary>
    /// Waits in spell-pausable time, then turns off the ward stored in freezeWard when the wait
    /// ends.
    /// </summary>
    private IEnumerator AbhizittaOff()
    {
        yield return StartCoroutine(WaitForSecondsSpellPausable(Player.player.GetAttribute().FreezeWardDuration));
        freezeWard.GetComponent<FrostWard>().Off();
    }

    /// <summary>
    /// Prepares a target pick: highlights enemies, resets the list and stores the count, duration
    /// and rune used by StartSeek, PickDuration and EndSeeker.
    /// </summary>
    private void SpellReadyPicker(RuneManager.RuneType _spell, int count, float duration = 3)
    {
        SpellHighlightEnemies(true);
        searchCount = count;
        spellEnemyList.Clear();
        searchDuration = duration;
        spellRune = _spell;

        TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.CastingVidyut);
    }

    /// <summary>
    /// A pick opens only when SpellReadyPicker raised searchCount during this cast; the seeker
    /// sound plays either way.
    /// </summary>
    public void StartSeek()
    {
        if (searchCount > 0)
        {
            StartCoroutine(PickDuration());
        }

        Player.player.GetSFX().TargetSeeker(true);
    }

    /// <summary>
    /// Runs the pick timer. It follows the seeker with the camera, fills the bar, then waits
    /// searchDuration in real time. If the seeker is still active when the time is up, no target
    /// ended the pick, so the seek is closed here.
    /// </summary>
    private IEnumerator PickDuration()
    {
        GameCam.cam.SetTarget(seeker.transform);
        seeker.Seek(spellRune);
        spellBar.value = 1f;
        spellBar.gameObject.SetActive(true);

        yield return StartCoroutine(WaitForSecondsPausable(searchDuration, true));

        if (seeker.IsSeekerActive())
        {
            // During the tutorial, up to the VidyutMissed state, a missed pick refunds 100 chakra.
            if(TutorialManager.tManager.IsStateLessThanEqualTo(TutorialManager.TutorialState.VidyutMissed))
            {
                Player.player.GetSpell().ChakraIncrease(100, RuneManager.RuneType.None);
                TutorialManager.tManager.UpdateState(TutorialManager.TutorialState.VidyutMissed);
            }

            EndSeeker();
        }
    }

    /// <summary>
    /// Counts time only while the game state is Running. With slowMoInvul, deltaTime is divided by
    /// timeScale to give real seconds, and counting also waits for tutorial typing to finish. E.g.
    /// at timeScale 0.1 a 0.0016 frame counts 0.016.
    /// </summary>
    public override IEnumerator WaitForSecondsPausable(float numberOfSeconds, bool slowMoInvul)
    {
        float t = 0;
        while (t < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running)
            {
                if(slowMoInvul)
                {
                    if(TutorialManager.tManager.IsTypingComplete())
                    {
                        t += Time.deltaTime * (1/Time.timeScale);
                    }
                }
                else
                {
                    t += Time.deltaTime;
                }
            }
            yield return null;
        }
    }

    public TargetSeeker GetSeeker()
    {
        return seeker;
    }

    /// <summary>
    /// Closes the pick: stops the seeker, hides the bar and chooses the closing animation by
    /// spellRune.
    /// </summary>
    private void EndSeeker()
    {
        GameCam.cam.SetZoom(false, 15f, 15f);

        Player.player.GetSFX().SpellMedium();
        Player.player.GetSFX().TargetSeeker(false);

        if (spellRune == RuneManager.RuneType.DeathJump)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Spell5End);
            StartCoroutine(RestoreCam(2));
        }
        else if (spellRune == RuneManager.RuneType.DamageSteal)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Spell8End);

            // With no target, DamageSteal has nothing to throw, so the dagger is hidden and the
            // camera is restored here instead of by DamageStealHit.
            if (spellEnemyList.Count == 0)
            {
                daggerGo.SetActive(false);
                daggerLoop.SetActive(false);
                StartCoroutine(RestoreCam(1f));
            }
        }
        else if (spellRune == RuneManager.RuneType.ShrapitRekha)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Spell8End);
            StartCoroutine(RestoreCam(2f));
        }
        else if (spellRune == RuneManager.RuneType.BlinkStrike)
        {
            hMove.SetCharState(AsuraMove.CharacterState.Spell9End);
            StartCoroutine(RestoreCam(2f));
        }
        else
        {
            hMove.SetCharState(AsuraMove.CharacterState.Spell1End);
            StartCoroutine(RestoreCam(2));
        }
        

        spellBar.gameObject.SetActive(false);

        seeker.SeekerFinish();

        // The camera follows the picked enemy until RestoreCam clears the target.
        if (spellFocusEnemy != null)
        {
            GameCam.cam.SetTarget(spellFocusEnemy.transform);
        }
   }

    /// <summary>
    /// Returns to normal speed. The delay is waited only when an enemy was focused. Fog, zoom and
    /// the camera target are then cleared and play resumes half a second later if still paused.
    /// </summary>
    private IEnumerator RestoreCam(float delay = 2)
    {
        GameManager.gManager.SlowMo(1f);
        if (spellFocusEnemy != null)
        {
            yield return StartCoroutine(WaitForSecondsPausable(delay, true));
        }

        GameCam.cam.SpellMode(false);
        SpellOff();
        GameCam.cam.SetTarget(null);

        yield return StartCoroutine(WaitForSecondsPausable(0.5f));

        if (spellPauseGame)
        {
            EventManager.eManager.SpellMomentResume();
        }
    }

    /// <summary>
    /// Receives an enemy from the seeker. MeteorStrike resolves on the first report, even a null
    /// one. Otherwise the enemy is added once and the pick ends when enough targets or every room
    /// enemy is picked; e.g. with searchCount 3 in a one-enemy room it ends after one.
    /// </summary>
    public void AddSpellenemy(Enemy e)
    {
        spellFocusEnemy = e;

        if(currentSpell == RuneManager.RuneType.MeteorStrike)
        {
            CastRespectiveSpell();
            EndSeeker();
        }

        if (e == null)
        {
            return;
        }

        e.SpellUnitSelect(currentSpell);

        if (!spellEnemyList.Contains(e))
        {
            spellEnemyList.Add(e);
        }

        int roomEnemyCount = Player.player.GetRoom().FilteredEnemies().Count;

        if (spellEnemyList.Count >= searchCount || spellEnemyList.Count >= roomEnemyCount)
        {
            if (seeker.IsSeekerActive())
            {
                EndSeeker();
            }
        }
    }

    /// <summary>
    /// Strikes every enemy in the room with the armory's storm damage.
    /// </summary>
    public void ItemLightningStrike()
    {
        if (player.GetRoom() == null)
        {
            return;
        }

        var room = Player.player.GetRoom().FilteredEnemies();

        if (room.Count() > 0)
        {
            pSound.Electocute();
            LevelManager.levelManager.SpellAmbientEffect(Color.white);
            GameManager.gManager.SetSlowMo(0.1f, 1f, 0.4f);

            for (int i = 0; i < room.Count(); i++)
            {
                GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.AsuraVidyut);
                temp.transform.position = room[i].transform.position + new Vector3(0, 30, 0);
                room[i].LightningStrike(RuneManager.RuneType.Electric, ArmoryManager.aManager.GetLightningStormDamage());
            }
        }
    }

    /// <summary>
    /// Drains the bar by 1/searchDuration per real second so it empties in searchDuration seconds,
    /// e.g. a third per second for 3. It holds while tutorial text is typing.
    /// </summary>
    public override void Update()
    {
        if (spellBar.gameObject.activeInHierarchy)
        {
            if (!TutorialManager.tManager.IsTypingComplete()) { return; }
            spellBar.value -= RealTime.deltaTime * (1 / searchDuration);
        }
    }

    /// <summary>
    /// End-of-buff cleanup per rune, reached from RemoveBuffTimer; stats are refreshed for every
    /// rune.
    /// </summary>
    public void BuffDurationEnd(RuneManager.RuneType rune)
    {
        if (rune == RuneManager.RuneType.InfiniteArrows)
        {
            InfiniteEnd();
        }
        else if (rune == RuneManager.RuneType.SpellIncreasesDmg)
        {
            player.GetAttribute().ResetMagicBlade = 0f;
            Player.player.GetSFX().AsuraDebuff();
        }
        else if (rune == RuneManager.RuneType.EveryKillIncreasesDmg)
        {
            damageGain = 0f;
            Player.player.GetSFX().AsuraDebuff();
        }
        else if (rune == RuneManager.RuneType.BurnAll)
        {
            FinishBurnAll();
        }
        else if (rune == RuneManager.RuneType.DamageSteal)
        {
            Player.player.GetSFX().AsuraDebuff();
            Player.player.GetAttribute().DamageSteal = 0f;
            damageElectric.SetActive(false);
            DamageIncreased(false);
        }
        else if (rune == RuneManager.RuneType.ThickSkin || rune == RuneManager.RuneType.RangeInvul || rune == RuneManager.RuneType.BurnActive || rune == RuneManager.RuneType.DamageSteal)
        {
            Player.player.GetSFX().AsuraDebuff();
        }

        StatsScreen.stats.UpdateStats();
    }

    /// <summary>
    /// Decides whether a rune may be cast, checking its base rune. ElementalHeal has its own rule.
    /// Heals are refused during Tyaag or poison and report HealthIsFull at full HP; this check
    /// comes before the enemy check. Spells that act on enemies are refused when no creatures are
    /// left.
    /// </summary>
    public PlayerEnums.SpellCastResponse CanCast(RuneManager.RuneType rType)
    {
        rType = RuneManager.rManager.GetUpgrade().DefaultRune(rType);

        if (rType == RuneManager.RuneType.ElementalHeal)
        {
            if (Player.player.GetPlayerEffects().CanCastElementalHeal())
            {
                return PlayerEnums.SpellCastResponse.True;
            }

            return PlayerEnums.SpellCastResponse.False;
        }

        if (rType == RuneManager.RuneType.DestroyMeleeWeaponForDmg)
        {
            if (ArmoryManager.aManager.IsDefaultItem(ArmoryManager.aManager.GetCurrentWeapon().ToString()))
            {
                return PlayerEnums.SpellCastResponse.False;
            }
        }

        if (rType == RuneManager.RuneType.Heal || rType == RuneManager.RuneType.FullHeal || rType == RuneManager.RuneType.HealPerEnemyInRoom || rType == RuneManager.RuneType.ShrapitRekha)
        {
            if (player.GetAttribute().Tyaag > 0f)
            {
                return PlayerEnums.SpellCastResponse.False;
            }

            if (player.IsHpFull())
            {
                return PlayerEnums.SpellCastResponse.HealthIsFull;
            }

            if (player.GetPlayerEffects().IsPoisonned())
            {
                return PlayerEnums.SpellCastResponse.False;
            }
        }

        if (rType == RuneManager.RuneType.GainDmgPerEnemyInRoom || rType == RuneManager.RuneType.InsaneDmgHpLoss || rType == RuneManager.RuneType.InfiniteArrows ||
                rType == RuneManager.RuneType.FreezeWard || rType == RuneManager.RuneType.AgniPrana || rType == RuneManager.RuneType.MeteorStrike || rType == RuneManager.RuneType.Hex ||
                rType == RuneManager.RuneType.GroundStomp || rType == RuneManager.RuneType.BurnAll || rType == RuneManager.RuneType.DeathJump || rType == RuneManager.RuneType.OneShotOneKill ||
                rType == RuneManager.RuneType.DecreasesEnemyHpSpell ||  rType == RuneManager.RuneType.RevolvingOrbs ||  rType == RuneManager.RuneType.Twister ||  rType == RuneManager.RuneType.LightningStrike || 
                rType == RuneManager.RuneType.ElectricWard || rType == RuneManager.RuneType.Vidyut || rType == RuneManager.RuneType.HealPerEnemyInRoom || 
                rType == RuneManager.RuneType.ShrapitRekha || rType == RuneManager.RuneType.DmgBuffSpell || rType == RuneManager.RuneType.ThickSkin || rType == RuneManager.RuneType.RangeInvul || 
                rType == RuneManager.RuneType.BurnActive || rType == RuneManager.RuneType.DamageSteal || rType == RuneManager.RuneType.BlinkStrike)
        {
            if (EnemyManager.eManager.GetCreatureCount() <= 0)
            {
                return PlayerEnums.SpellCastResponse.False;
            }
        }


        return PlayerEnums.SpellCastResponse.True;
    }

    //WARRIOR

    public void StunShieldBlast()
    {
        stunShieldBlast.Play();
    }

    //PALADIN
    public void ScaleUpAsura()
    {
        asuraScaleCounter++;
        charScale.PlayForward();
    }

    /// <summary>
    /// Shrinks only when the count reaches 0 or below, clamping it at 0.
    /// </summary>
    public void ScaleDown()
    {
        asuraScaleCounter--;
        if(asuraScaleCounter <= 0)
        {
            asuraScaleCounter = 0;
            charScale.PlayReverse();
        }
    }

    //MISC
    public void BonusDmgPerArmor()
    {
        bonusDmgPerArmor.Play();
        AsuraRedLightning();
    }

    /// <summary>
    /// After half a spell-pausable second, picking BonusDmgOnLowHP at exactly 1 HP triggers it at
    /// once.
    /// </summary>
    public void SpellPicked(RuneManager.RuneType r)
    {
        StartCoroutine(DelayProcess(r));
    }

    private IEnumerator DelayProcess(RuneManager.RuneType r)
    {
        yield return StartCoroutine(WaitForSecondsSpellPausable(0.5f));

        if (r == RuneManager.RuneType.BonusDmgOnLowHP)
        {
            if (Player.player.GetHP() == 1f)
            {
                AscharyaActivate();
            }
        }
    }

    /// <summary>
    /// Auto-casts BonusDmgOnLowHP when its cooldown value is -1, the rune is owned and it is not
    /// already active. It goes through CastSpell, then sets the cooldown and the buff; returns
    /// whether it cast.
    /// </summary>
    public bool AscharyaActivate()
    {
        if (Player.player.GetSkills().GetAscharyaCD() == -1f)
        {
            if (Player.player.GetAttribute().Ashchray > 0)
            {
                if (!Player.player.GetAttribute().AshchrayActive)
                {
                    foreach (GameObject go in ashcharya)
                    {
                        go.SetActive(true);
                    }

                   CastSpell(RuneManager.RuneType.BonusDmgOnLowHP);
                   Player.player.GetSkills().SetAshchrayaCD();
                   Player.player.GetSkills().SetBuffOnTrigger(RuneManager.RuneType.BonusDmgOnLowHP, -1f);
                   return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ends the Ashcharya state once HP is above 1, undoing its scale-up and visuals.
    /// </summary>
    public void HpUpdate()
    {
        if (Player.player.GetHP() > 1f)
        {
            if (Player.player.GetAttribute().AshchrayActive)
            {
                Player.player.GetSFX().AsuraDebuff();
                ScaleDown();
                Player.player.GetAttribute().AshchrayActive = false;
                foreach (GameObject go in ashcharya)
                {
                    go.SetActive(false);
                }
                player.GetRender().ResetAsuraBody();
            }
        }
    }

    public void StaminaStealParticle()
    {
        Player.player.GetSFX().BuffActivate();
        staminaSteal.Play();

        Player.player.GetPlayerGUI().SetLabel(Statuses.Status.StaminaSteal, 0f);
        EventList.eventList.PushMessage("* 's [00FF00] stamina replenished[-].", Color.white);
    }

    /// <summary>
    /// The five runes that count as transformations and replace each other.
    /// </summary>
    public bool IsTransformationSpell(RuneManager.RuneType r)
    {
        if (r == RuneManager.RuneType.BurnAll || r == RuneManager.RuneType.BonusDmgOnLowHP || r == RuneManager.RuneType.InsaneDmgHpLoss || r == RuneManager.RuneType.BurnActive || r == RuneManager.RuneType.OneShotOneKill)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the rune's end cleanup, then has the skills finish its cast and remove its buff.
    /// </summary>
    private void RemoveBuffTimer(RuneManager.RuneType r)
    {
        BuffDurationEnd(r);
        Player.player.GetSkills().FinishSpell(r);
        Player.player.GetSkills().RemoveBuff(r);
    }

    /// <summary>
    /// When the new rune is a transformation, every running one is ended first. Timers and cleanups
    /// run, the tracked coroutines are stopped by their stored handles, and each Finish method runs
    /// whether or not its transformation was active.
    /// </summary>
    public void RemoveTransformations(RuneManager.RuneType r)
    {
        if (IsTransformationSpell(r))
        {
            RemoveBuffTimer(RuneManager.RuneType.BurnAll);
            RemoveBuffTimer(RuneManager.RuneType.InsaneDmgHpLoss);
            RemoveBuffTimer(RuneManager.RuneType.BurnActive);
            RemoveBuffTimer(RuneManager.RuneType.OneShotOneKill);

            foreach (IEnumerator cr in transformationCoroutines)
            {
                StopCoroutine(cr);
            }

            transformationCoroutines.Clear();

            Player.player.GetAttribute().AshchrayActive = false;
            HpUpdate();

            FinishTyaag();
            FinishBurnActive();
            FinishMaraka();
        }
    }

    /// <summary>
    /// On a random magic proc, one of three effects is chosen with values 1 to 3 inclusive: a bolt,
    /// a meteor or a twister at the enemy.
    /// </summary>
    public void RandomMagic(Enemy e)
    {
        if (e != null)
        {
            if (Player.player.GetAttribute().GetRandMagic())
            {
                Player.player.GetPlayerGUI().SetSpellLabel(Statuses.Status.RandomMagic, 0f);
                int rand = OgreUltis.SystemRandValueMaxInclusive(1, 3);

                if(rand == 1)
                {
                    RandomBolt(e, Player.player.GetAttribute().RandomLightningDmg);
                }
                else if (rand == 2)
                {
                    RandAgniVarzha(e.transform.position);
                }
                else if (rand == 3)
                {
                    RandTwister(e.transform.position);
                }
            }
        }
    }

    public void CorruptedSmithing()
    {
        corruptedSmithing.Play();
    }

    /// <summary>
    /// Counts scaled time only while the game is Running and no spell pause is set, so buff timers
    /// stop during casts.
    /// </summary>
    private IEnumerator WaitForSecondsSpellPausable(float numberOfSeconds)
    {
        float t = 0;
        while (t < numberOfSeconds)
        {
            if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && !spellPauseGame)
            {
                t += Time.deltaTime;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Turns the spell highlight on or off for every enemy in the room, using a copy of the list.
    /// </summary>
    private void SpellHighlightEnemies(bool enable)
    {
        if (player.GetRoom() != null)
        {
            List<Enemy> roomE = new List<Enemy>(player.GetRoom().FilteredEnemies());
            for (int i = 0; i < roomE.Count; i++)
            {
                roomE[i].GetEnemyParticles().EnemySpellHighlight(enable);
            }
        }
    }

    /// <summary>
    /// Targeted runes pick enemies or a spot through the seeker; CanShowFog keeps fog off for them.
    /// </summary>
    private bool IsTargettedSpell(RuneManager.RuneType r)
    {
        if(r == RuneManager.RuneType.Vidyut || r == RuneManager.RuneType.MeteorStrike || r == RuneManager.RuneType.DeathJump || r == RuneManager.RuneType.ElectricWard ||
            r == RuneManager.RuneType.FreezeWard || r == RuneManager.RuneType.ShrapitRekha || r == RuneManager.RuneType.DamageSteal || r == RuneManager.RuneType.BlinkStrike)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns four heal orbs at pos, then heals ShrapitRekha after half a second.
    /// </summary>
    private IEnumerator DelaySwastiyaHathoda(Vector3 pos)
    {
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < 4; i++)
        {
            GameObject temp = ObjectPooler.poolManager.LoadObject(ObjectPooler.PrefabName.ShrapitHealOrb);
            temp.transform.position = pos;
        }

        yield return StartCoroutine(WaitForSecondsPausable(0.5f));

        Player.player.BloodHeal(Player.player.GetAttribute().ShrapitRekha, false, true, 0f, RuneManager.RuneType.Heal);
    }

    public void SwastiyaHathoda(Vector3 pos)
    {
        StartCoroutine(DelaySwastiyaHathoda(pos));
    }

    /// <summary>
    /// Showing is unconditional, but hiding is refused while Ardhar, UnfairAdvantage or DamageSteal
    /// is nonzero. E.g. when Ardhar ends with DamageSteal still 12, the particles stay on.
    /// </summary>
    private void DamageIncreased(bool enable)
    {
        if(!enable)
        {
            if (player.GetAttribute().Ardhar != 0f || player.GetAttribute().UnfairAdvantage != 0f || player.GetAttribute().DamageSteal != 0f)
            {
                return;
            }
        }

        foreach(GameObject go in damageParticles)
        {
            go.SetActive(enable);
        }
    }
}
