/*
 * Settings for one drive level, passed to StartDriveLevel.
 */
using UnityEngine;

[System.Serializable]
public struct DriveLevelData
{
    public bool snow;
    public float forestDensity;
    public float distance;
}
