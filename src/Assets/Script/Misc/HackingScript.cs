/*
 * Holds debug cheat settings and the fixed name lists from which such settings can be picked.
 * HackData is a serializable record whose fields Unity groups under inspector headers: a floor
 * number and boss and champ overrides, per-class runes, forced enemy spawns, god mode and weapon
 * damage, chest drop type and item name, and a hackMode toggle. Hack keeps no state beyond string
 * arrays: tab labels plus boss, champ, enemy, rune and item names of the kind HackData's string
 * fields store. Neither type has methods, so any use or order of these values lies with their
 * callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HackInfo
{
    [Serializable]
    public class HackData
    {
        #region Level Variables
        [Header("Floor Hack")]
        public int floorNumber = 1;
        /// <summary>
        /// Both overrides default to "None", which is also entry 0 of Hack.bossStrings and
        /// Hack.champStrings.
        /// </summary>
        public string bossHack = "None";
        public string champHack = "None";
        #endregion

        #region Rune Variables
        [Header("Rune Hack")]
        public RuneManager.RuneType warriorRune;
        public RuneManager.RuneType rangeRune;
        public RuneManager.RuneType mageRune;
        public RuneManager.RuneType paladinRune;
        /// <summary>
        /// No initializer here: Unity's serializer fills this list for inspector-edited objects,
        /// but an instance built with new in code leaves it null.
        /// </summary>
        public List<RuneManager.RuneType> runeHacks;
        #endregion

        #region Enemy Spawn
        [Header("Boss & Champ")]
        public bool enemySpawnHack;
        /// <summary>
        /// Same as runeHacks: null when HackData is created in code rather than deserialized.
        /// </summary>
        public List<string> enemySpawns;
        #endregion

        #region Misc
        [Header("Misc")]
        public bool isGod;
        /// <summary>
        /// weaponDMGVal starts at 10000 while weaponDmg has no initializer and so starts at 0; they
        /// are separate fields.
        /// </summary>
        public float weaponDMGVal = 10000f;
        public float weaponDmg;
        #endregion

        #region Items
        [Header("Drop Type")]
        public ItemEnums.ChestOpenType openType;
        [Header("Items")]
        public string itemDropStr = "Empty";
        #endregion

        #region Hack Toggle
        [Header("Hack Toggle")]
        public bool hackMode;
        #endregion
    }

    public class Hack
    {
        #region Level Strings
        /// <summary>
        /// The "Boss &amp; Champ" label matches the Header text HackData puts on its enemy spawn
        /// fields.
        /// </summary>
        public string[] toolbarStrings = { "Level", "Boss & Champ", "Enemies", "Runes" };
        public string[] toolInGamebarStrings = { "General", "Item" };
        /// <summary>
        /// Ten labels; the ten arrays below cover the same categories, but declare leg before hand
        /// while this list puts Hand armour first, so pairing by position would cross those two.
        /// </summary>
        public string[] itemStrings =
        {
            "Swords",
            "Hammers",
            "Claws",
            "Bows",
            "Javelins",
            "Boomerangs",
            "Mage",
            "Shoulder armour",
            "Hand armour",
            "Leg armour"
        };
        /// <summary>
        /// Each category array holds only the single entry "None".
        /// </summary>
        public string[] swords = { "None" };
        public string[] hammers = { "None" };
        public string[] claws = { "None" };
        public string[] bows = { "None" };
        public string[] javelins = { "None" };
        public string[] boomerangs = { "None" };
        public string[] mage = { "None" };
        public string[] shoulder = { "None" };
        public string[] leg = { "None" };
        public string[] hand = { "None" };

        #endregion

        #region Rune Strings
        /// <summary>
        /// Same class order as the warriorRune, rangeRune, mageRune and paladinRune fields in
        /// HackData.
        /// </summary>
        public string[] runeStrings =
        {
            "Warrior",
            "Ranger",
            "Mage",
            "Paladin"
        };
        #endregion

        #region Boss & Champ Strings
        public string[] bossBarStrings =
        {
            "Boss",
            "Champ"
        };
        #region Boss
        /// <summary>
        /// Thirteen entries: "None" at index 0, matching HackData.bossHack's default, then twelve
        /// names.
        /// </summary>
        public string[] bossStrings =
            {
            "None",
            "InfantryBoss",
            "ArcherBoss",
            "Lomash",
            "Hasirama",
            "NagaSupportBoss",
            "NagaBoss",
            "ElephantInfantryBoss",
            "ElephantRangedBoss",
            "ElephantBoss",
             "MonkeyMeleeBoss" ,
             "MonkeyRangeBoss",
             "MonkeyBoss"
        };
        #endregion

        #region Champs
        /// <summary>
        /// Ten entries with "None" first; the trailing comma adds no element.
        /// </summary>
        public string[] champStrings =
            {
            "None",
            "DevaGabbarChamp",
            "DevaArcherChamp",
            "DevaJavelinChamp",
            "ElephantInfantryChamp",
            "ElephantRangedChamp",
            "ElephantTornadoInfantry",
            "MonkeyClawChamp",
             "NagaInfantryChamp" ,
             "NagaGlaiverChamp",
        };
        #endregion
        #endregion

        #region Class Rune Strings
        /// <summary>
        /// Two "None" slots per class; these run warrior, ranger, paladin, mage, while runeStrings
        /// puts mage before paladin.
        /// </summary>
        public string[] warriorRunes = { "None", "None" };
        public string[] rangerRunes = { "None", "None" };
        public string[] paladinRunes = { "None", "None" };
        public string[] mageRunes = { "None", "None" };
        #endregion

        #region Enemy Strings
        /// <summary>
        /// Four tabs in the same order as the devaStrings, vanaraStrings, hathiraStrings and
        /// nagaStrings arrays below.
        /// </summary>
        public string[] enemyBarStrings =
        {
            "Deva",
            "Vanara",
            "Hathira",
            "Naga"
        };
        #region Deva String
        /// <summary>
        /// Unlike the boss and champ lists, the enemy lists have no "None" entry, so index 0 is
        /// already an enemy name.
        /// </summary>
        public string[] devaStrings = { "DevaMilitia",  "DevaInfantry",  "DevaSpearmen",  "DevaHammerInfantry",  "DevaFlameInfantry",  "DevaEliteSpearmen",  "DevaBlazeInfantry",  "DevaMace",  "DevaJavelin",
        "DevaForestBowman",  "DevaEliteJavelin",  "DevaEliteCrossBow",  "DevaArcher",  "DevaCrossBow",  "DevaFrostWraith",  "DevaPyro",  "DevaFlyPyro",  "DevaHealer",  "DevaSpreadPyro",  "DevaElectric",
         "DevaStoneMage",  "DevaInfantryPoison",
        "DevaArcherPoison"};
        #endregion

        #region Vanara String
        public string[] vanaraStrings = { "MonkeyBaller",  "MonkeyBasher",  "MonkeyClaw",  "MonkeyFire",  "MonkeyMelee",  "MonkeyTrapper",
             "MonkeyEliteRange",  "MonkeyRange",  "MonkeySpear",  "MonkeyDemon", "MonkeyClawPoison", "MonkeyPoisonRange"
        };
        #endregion

        #region Hathira String
        public string[] hathiraStrings = { "ElephantInfantry",  "ElephantWarrior",  "ElephantEliteWarrior",  "ElephantShieldInfantry",  "ElephantRangedPyro",  "ElephantRangedFrost",  "ElephantRapidRanged",  "ElephantBeamRanged"};
        #endregion

        #region Naga String
        public string[] nagaStrings = { "NagaInfantry", "NagaFrostSupport", "NagaPyroSupport", "NagaGlaiver", "NagaPoisonInfantry" };
        #endregion

        #endregion
    }
}
