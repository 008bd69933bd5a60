/*
 * Copies the numbers of a chosen mage rune into the player's attributes. The rune's value comes
 * from StatsScreen as a colon-separated string, and each branch parses its fields by position into
 * specific attribute fields. Base and upgrade rune types share a branch and write the same fields,
 * except MagicPiercing and its upgrade, which write different fields. Rune types with no branch
 * leave the attributes unchanged.
 */
using UnityEngine;

public class MageRunes : OgreBehaviour
{
    /// <summary>
    /// Checks which rune is enabled and assigns the rune effects to the attribute script
    /// </summary>
    public void AddMageRune(RuneManager.RuneType rType)
    {
        if (rType == RuneManager.RuneType.Vidyut || rType == RuneManager.RuneType.VidyutUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            // Every branch splits on ':' with RemoveEmptyEntries, so an empty field collapses and
            // moves the later ones down; "5::3" splits into just ["5","3"].
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // float.Parse reads the text using the current culture's number format.
            Player.player.GetAttribute().Vidyut = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.GroundStomp || rType == RuneManager.RuneType.GroundStompUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().GroundSlamDuration = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.DecreasesEnemyHpSpell || rType == RuneManager.RuneType.DecreasesEnemyHpSpellUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The first field is the value against ordinary enemies and the second the value
            // against bosses; "0.1:0.05" gives 0.1 and 0.05.
            Player.player.GetAttribute().DecreasesEnemyHpSpell = float.Parse(split[0]);
            Player.player.GetAttribute().DecreasesBossHpSpell = float.Parse(split[1]);
        }
        else if (rType == RuneManager.RuneType.ElectricWard || rType == RuneManager.RuneType.ElectricWardUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().ElectricWardDmg = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.MeteorStrike || rType == RuneManager.RuneType.MeteorStrikeUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().MeteorStrike = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.LightningStrike || rType == RuneManager.RuneType.LightningStrikeUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Strike damage comes from the first field and the strike count from the second.
            Player.player.GetAttribute().LightningStrike = float.Parse(split[0]);
            Player.player.GetAttribute().LightningCount = float.Parse(split[1]);
        }
        else if (rType == RuneManager.RuneType.FreezeWard || rType == RuneManager.RuneType.FreezeWardUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Parsed with int.Parse, so this field must be a whole number; "2.5" would throw a
            // FormatException.
            Player.player.GetAttribute().FreezeWardDuration = int.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.RevolvingOrbs || rType == RuneManager.RuneType.RevolvingOrbsUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Fields are not read in order: the first is the base value, the third is the duration
            // and the second is the boss value, so "3:1:6" gives 3, duration 6 and boss 1.
            Player.player.GetAttribute().LingeringSpherule = int.Parse(split[0]);
            Player.player.GetAttribute().LingeringSpheruleDur = int.Parse(split[2]);
            Player.player.GetAttribute().LingeringSpheruleBoss = int.Parse(split[1]);
        }
        else if (rType == RuneManager.RuneType.Twister || rType == RuneManager.RuneType.TwisterUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().WhirlwindDamage = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.DeathJump || rType == RuneManager.RuneType.DeathJumpUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        else if (rType == RuneManager.RuneType.OneShotOneKill || rType == RuneManager.RuneType.OneShotOneKillUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().OneShotOneKillDur = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.Hex || rType == RuneManager.RuneType.HexUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        else if (rType == RuneManager.RuneType.BurnAll || rType == RuneManager.RuneType.BurnAllUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().BhasmaDuration = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.SpellCostReduce || rType == RuneManager.RuneType.SpellCostReduceUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().SpellCostReduce = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.EnemyOnDeathShootsFireBalls || rType == RuneManager.RuneType.EnemyOnDeathShootsFireBallsUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().Anathema = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.AgniPrana || rType == RuneManager.RuneType.AgniPranaUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The first field is damage and the second is duration.
            Player.player.GetAttribute().AgniPranaDamage = float.Parse(split[0]);
            Player.player.GetAttribute().AgniPranaDuration = float.Parse(split[1]);
        }
        else if (rType == RuneManager.RuneType.MagicPiercing)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            Player.player.GetAttribute().MagicPiercing = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.MagicPiercingUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Only the upgrade goes to its own MagicPiercingUpgrade field; the base rune sets
            // MagicPiercing.
            Player.player.GetAttribute().MagicPiercingUpgrade = float.Parse(split[0]);
        }
        else if (rType == RuneManager.RuneType.MagicStaminaChance || rType == RuneManager.RuneType.MagicStaminaChanceUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);

            // Both fields must be whole numbers, and are passed to InitMagicStamina in order.
            Player.player.GetAttribute().InitMagicStamina(int.Parse(split[0]), int.Parse(split[1]));
        }
        else if (rType == RuneManager.RuneType.RandomMagic || rType == RuneManager.RuneType.RandomMagicUpgrade)
        {
            string runeValue = StatsScreen.stats.GetRuneValueStr(rType);
            string[] split = runeValue.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            // Needs at least five fields: two whole numbers for InitRandMagic, then damage values
            // for lightning, meteor and twister, in that order.
            Player.player.GetAttribute().InitRandMagic(int.Parse(split[0]), int.Parse(split[1]));
            Player.player.GetAttribute().RandomLightningDmg = float.Parse(split[2]);
            Player.player.GetAttribute().RandomMeteorDmg = float.Parse(split[3]);
            Player.player.GetAttribute().RandomTwisterDmg = float.Parse(split[4]);
        }
    }
}
