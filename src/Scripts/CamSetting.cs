/*
 * Groups a camera's distance, height and CamDistance value as serializable settings.
 */
using UnityEngine;

[System.Serializable]
public class CamSetting
{
    public float distance;
    public float height;
    public CamDistance camDist;
}
