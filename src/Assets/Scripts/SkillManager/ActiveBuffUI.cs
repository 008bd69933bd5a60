/*
 * Runs one HUD buff icon. Load fills it with a rune's sprite, text and colour and starts an
 * optional countdown. Update drains the duration ring and ends the buff, and ResetUI or ForceReset
 * clear it. Some rune types show a live bonus value, refreshed about every half second while
 * updateTimer is not negative. The countdown halts while the game isn't running or after a spell
 * pause event, and EnableMore and DisableMore manage that subscription.
 */
using UnityEngine;

public class ActiveBuffUI : OgreBehaviour
{
    [SerializeField]
    [Header("Sprites")]
    private UISprite sprite;
    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private UISprite duration;

    [Header("Flash")]
    [SerializeField]
    private TweenAlpha flash;
    [SerializeField]
    private TweenAlpha basicFlash;

    [SerializeField]
    [Header("Labels")]
    private UILabel buffText;
    [SerializeField]
    private UILabel value;
    [SerializeField]
    private UILabel cdLabel;

    /// <summary>
    /// Passive icons survive ResetUI; only ForceReset hides them.
    /// </summary>
    private bool isPassive;
    [SerializeField]
    private bool inventoryText;

    [SerializeField]
    private RuneManager.RuneType rType;
    private float dur;
    /// <summary>
    /// Starts at 0 on Load and counts down toward -dur while the ring drains; it is -1 when idle.
    /// </summary>
    private float timer;
    /// <summary>
    /// Seconds since the last value refresh, or -1 when the current rune type has no live value.
    /// </summary>
    private float updateTimer = -1f;
    private Color savedColor;
    private bool spellPaused;

    public override void EnableMore()
    {
        EventManager.spellPause += SpellPause;
        EventManager.spellResume += SpellResume;
    }

    public override void DisableMore()
    {
        EventManager.spellPause -= SpellPause;
        EventManager.spellResume -= SpellResume;
    }

    private void SpellPause()
    {
        spellPaused = true;
    }

    private void SpellResume()
    {
        spellPaused = false;
    }

    public void ResetUI()
    {
        // A passive icon stays shown; only its countdown values are cleared.
        if (isPassive)
        {
            dur = 0f;
            timer = -1f;
            return;
        }
        ForceReset();
    }

    public void ForceReset()
    {
        // Hides and clears the icon first, then asks the skills to reorder the remaining buffs.
        StopAllCoroutines();
        this.gameObject.SetActive(false);
        isPassive = false;
        rType = RuneManager.RuneType.None;
        dur = 0f;
        timer = -1f;
        updateTimer = -1f;
        SpellResume();
        Player.player.GetSkills().ReorderBuffs();
    }

    public RuneManager.RuneType GetRune()
    {
        return rType;
    }

    public void SetPosition(Vector3 pos)
    {
        if(pos != Vector3.zero)
        {
            this.transform.localPosition = pos;
        }
    }

    public void Load(Vector3 pos, RuneManager.RuneType _buff, float _duration, bool _isPassive, bool _isSpellPaused)
    {
        spellPaused = _isSpellPaused;
        // A non-zero position is applied only when the slot is empty, so reloading an occupied
        // icon keeps it in place. A zero vector keeps the current position.
        if (pos != Vector3.zero)
        {
            if(rType == RuneManager.RuneType.None)
            {
                this.transform.localPosition = pos;
            }
        }

        // A duration of zero or less hides the ring, so the icon never expires through Update.
        if (_duration > 0f)
        {
            duration.enabled = true;
        }
        else
        {
            duration.enabled = false;
        }

        isPassive = _isPassive;
        this.gameObject.SetActive(true);

        timer = 0f;
        rType = _buff;

        if (cdLabel != null)
        {
            cdLabel.text = string.Empty;
        }

        sprite.spriteName = RuneManager.rManager.FetchRuneDataStr(rType.ToString(),"texture");
        if (inventoryText)
        {
            buffText.text = ConsumableBuff.buff.FetchBuffData(rType.ToString(), "hudText");
        }
        else
        {
            buffText.text = ConsumableBuff.buff.FetchBuffData(rType.ToString(), "passiveText");
        }
        savedColor = StatsScreen.stats.GetColor(_buff);
        sprite.color = savedColor;
        bg.color = savedColor;
        dur = _duration;
        ValueUpdate();
        BasicFlash();
    }

    void Flash()
    {
        flash.ResetToBeginning();
        flash.PlayForward();
    }

    void BasicFlash()
    {
        if(basicFlash != null)
        {
            basicFlash.ResetToBeginning();
            basicFlash.PlayForward();
        }
    }

    void ValueUpdate()
    {
        // Tracked rune types show a "+" value and flash when it differs from the last shown text.
        // Setting updateTimer to 0 keeps them polled.
        if (rType == RuneManager.RuneType.EveryKillIncreasesDmg)
        {
            if (value.text != "+" + Player.player.GetSpell().DamageGain().ToString())
            {
                BasicFlash();
            }

            value.text = "+" + Player.player.GetSpell().DamageGain().ToString();
            updateTimer = 0f;
        }
        else if (rType == RuneManager.RuneType.BonusDmgPerArmor)
        {
            if (value.text != "+" + Player.player.GetAttribute().BonusDmgPerArmor.ToString())
            {
                BasicFlash();
            }
            value.text = "+" + Player.player.GetAttribute().BonusDmgPerArmor.ToString();
            updateTimer = 0f;
        }
        else if (rType == RuneManager.RuneType.SpellIncreasesDmg)
        {
            if (value.text != "+" + Player.player.GetAttribute().MagicBlade.ToString())
            {
                BasicFlash();
            }
            value.text = "+" + Player.player.GetAttribute().MagicBlade.ToString();
            updateTimer = 0f;
        }
        else if (rType == RuneManager.RuneType.DmgIncreaseForMissingHP)
        {
            if (value.text != "+" + Player.player.GetAttribute().BAHpDamage.ToString())
            {
                BasicFlash();
            }
            value.text = "+" + Player.player.GetAttribute().BAHpDamage.ToString();
            updateTimer = 0f;
        }
        else if (rType == RuneManager.RuneType.BonusDmgOnLowHP)
        {
            updateTimer = 0f;
            value.text = string.Empty;
            //get cd 
            float cd = Player.player.GetSkills().GetAscharyaCD();
            if(cd <= 0f)
            {
                if (cdLabel != null)
                {
                    cdLabel.text = string.Empty;
                }
            }
            else
            {
                if(cdLabel != null)
                {
                    cdLabel.text = cd.ToString();
                }
            }
        }
        else
        {
            // All other types stop polling and show no value.
            updateTimer = -1f;
            value.text = string.Empty;
        }
    }
    public override void Update()
    {
        if(updateTimer >= 0f)
        {
            updateTimer += Time.deltaTime;
            // Each refresh puts updateTimer back to 0 for tracked types, so their values update
            // about every 0.5 s. For other types it becomes -1 and polling stops.
            if(updateTimer >= 0.5f)
            {
                ValueUpdate();
            }
        }

        if (GameManager.gManager.GetGameState() == GameStates.GameState.Running && duration.enabled && !spellPaused)
        {
            timer -= Time.deltaTime;
            // The fill falls from 1 to 0 as timer drops. With dur 10, after 4 s timer is -4 and
            // the fill is 0.6; the fill reaches 0 at 10 s.
            duration.fillAmount = 1f + timer / dur;
            if(duration.fillAmount <= 0f)
            {
                // On expiry the spell code is told, the icon flashes and the ring is disabled. The
                // icon stays active until it is reset.
                Player.player.GetSpell().BuffDurationEnd(rType);

                Flash();
                duration.enabled = false;
                timer = -1f;
                ValueUpdate();
            }
        }
    }
}
