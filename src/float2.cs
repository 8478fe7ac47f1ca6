/*
 * Serializable pair of floats, a and b, that the inspector can edit as one field.
 */
using UnityEngine;

[System.Serializable()]
public class float2
{
	public float a;
	public float b;

	public float2(){}
}
