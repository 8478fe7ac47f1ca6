/*
 * Serializable entry pairing a sprite with a float HP limit, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class ObjectStates
{
    public Sprite image;
    public float hpLimit;
}
