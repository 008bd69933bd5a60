using System.Collections.Generic;
using UnityEngine;
using TelriTor;

public class PotDrop : CharDrops
{
	[Header ("XP")]
	public string xRange = "0-0";
	public string xpRoll = "1-3"; //EXP is a random drop.

    public override int GetXPRoll()
    {
        string[] split = xpRoll.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
        int min = int.Parse(split[0]), max = int.Parse(split[1]);
        return OgreUltis.SystemRandValueMaxInclusive(min, max);
    }

    public override List<string> GetRollList()
    {
        List<string> rollList = new List<string>();
        rollList.Add(noDropRange); //seperated for math so no special areas for vaules to add to
        rollList.Add(potionRange);
        rollList.Add(miscRange);
        rollList.Add(arrowRange);
        rollList.Add(itemRange);
        rollList.Add(goldRange);
        rollList.Add(xRange);
        return rollList;
    }
}
