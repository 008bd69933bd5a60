/*
 * Three serialized flags that Unity stores with whatever object holds this.
 */
using System;
using UnityEngine;

[Serializable]
public class RuneState
{
	[SerializeField] public bool colored;
	[SerializeField] public bool animate;
	[SerializeField] public bool lineSelected;
}
