/*
 * An empty serializable class that holds no data and defines no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class EnemyTrails
{
}
