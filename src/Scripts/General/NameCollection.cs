/*
 * Builds random enemy nicknames from serialized lists of first and last names, with one set for
 * normal enemies and one for heroes. NameCollection is the static entry point that passes each
 * request to the right EnemyName set.
 */
using UnityEngine;
using System.Collections.Generic;
using TelriTor;

[System.Serializable]
public class EnemyName
{
    [Header("First Name")]
    [SerializeField]
    private List<string> firstNames;

    [Header("Last Name")]
    [SerializeField]
    private List<string> lastNames;


    public string GenerateNickname(EnemyEnums.EnemyEnum enemyName)
    {
        // Joins a random first name and a random last name with a single space; the enemy type
        // argument plays no part.
        string s = GetFirstName() + " " + GetLastName();

        return s;
    }

    private string GetFirstName()
    {
        return firstNames[OgreUltis.SystemRandValue(firstNames.Count)];
    }

    private string GetLastName()
    {
        return lastNames[OgreUltis.SystemRandValue(lastNames.Count)];
    }
}

public class NameCollection : OgreBehaviour
{
    public static NameCollection collection;

    [Header("Normal Enemies")]
    [SerializeField]
    private EnemyName enemyNames;

    [Header("Heroes")]
    [SerializeField]
    private EnemyName heroes;
    public void Awake()
    {
        collection = this;
    }

    public string GenerateNickname(EnemyEnums.EnemyEnum enemyName)
    {
        return enemyNames.GenerateNickname(enemyName);
    }
    public string GenerateHeroNickname(EnemyEnums.EnemyEnum enemyName)
    {
        return heroes.GenerateNickname(enemyName);
    }
}
