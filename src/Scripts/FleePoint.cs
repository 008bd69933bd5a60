/*
 * Holds two inspector-set object lists, fleePoints and disablePoints.
 */
using System.Collections.Generic;
using UnityEngine;

public class FleePoint : OgreBehaviour
{
    public List<GameObject> fleePoints;
    public List<GameObject> disablePoints;
}
