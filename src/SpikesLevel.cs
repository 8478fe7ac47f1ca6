/*
 * Per-level settings for spike damage ranges and hit points, on top of Level.
 */
using UnityEngine;

[System.Serializable]
public class SpikesLevel : Level
{
    public float initialDamageMin;
    public float initialDamageMax;
    public float periodicDamageMin;
    public float periodicDamageMax;
    public float hp;
}
