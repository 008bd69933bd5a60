/*
 * Serializable pairing of a tutorial state with a float delay value.
 */
using UnityEngine;
using System;

[Serializable]
public class TutState
{
    [Header("State")] public TutorialManager.TutorialState state;
    public float delay;
}
