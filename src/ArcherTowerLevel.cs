/*
 * Serializable per-level archer tower settings, namely damage, arrow count and color, edited in
 * the inspector.
 */
using UnityEngine;

[System.Serializable()]
public class ArcherTowerLevel {

	public float damage;
	public int arrowsCount;

	public Color color;
}
