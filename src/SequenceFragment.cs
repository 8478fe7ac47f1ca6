/*
 * Serializable pair of a prototype index and a count of it.
 */
using UnityEngine;

[System.Serializable]
public struct SequenceFragment
{
	public int prototypeIndex;
	public int count;
}
