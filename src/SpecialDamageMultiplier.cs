/*
 * Pairs Transforms with float factors that Spikes uses to scale damage per enemy name.
 */
using UnityEngine;

[System.Serializable]
public class TransformFloat
{
    public Transform key;
    public float value;
}

public class SpecialDamageMultiplier : MonoBehaviour
{
    public TransformFloat[] specialEnemies;
}
