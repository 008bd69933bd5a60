/*
 * A serializable pair of vectors, one for position and one for rotation.
 */
using UnityEngine;

[System.Serializable]
public class PosRot
{
    public Vector3 pos;
    public Vector3 rot;
}
