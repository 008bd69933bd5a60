/*
 * Parses a colon-separated buff string into a name and float values, and sets a rune type when the
 * name matches one. For example, "Haste:1.5:2" gives buffName "Haste" and buffVal [1.5, 2].
 */
using System.Collections.Generic;
using UnityEngine;

public struct Buff
{
    public string itemName, buff, buffName;
    public List<float> buffVal;
    public RuneManager.RuneType runeBuff;

    public Buff(string _buff, string _itemName)
    {
        buffVal = new List<float>();
        runeBuff = RuneManager.RuneType.None;

        itemName = _itemName;
        buff = _buff;

        // This placeholder path names the buff after RuneType.None and stores a single zero, so
        // buffVal is not left empty.
        if (buff.Equals("-1") || itemName.Equals("None") /*Not ITEM or no BUFF*/)
        {
            runeBuff = RuneManager.RuneType.None;
            buffName = runeBuff.ToString();
            buffVal.Add(0);
        }
        else
        {
            // RemoveEmptyEntries drops blanks, so "Haste::2" yields just two words.
            string[] words = buff.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
            buffName = words[0];
            for (int i = 1; i < words.Length; i++)
                buffVal.Add(float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture));

            // IsDefined needs an exact, case-sensitive enum name; anything else falls back to
            // None.
            if(System.Enum.IsDefined(typeof(RuneManager.RuneType), buffName))
            {
                runeBuff = (RuneManager.RuneType)System.Enum.Parse(typeof(RuneManager.RuneType), buffName);
            }
            else
            {
                runeBuff = RuneManager.RuneType.None;
            }
        }
    }
}
