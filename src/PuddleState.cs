/*
 * Lists puddle states that combine oiled or clean with day or night.
 */
using UnityEngine;

public enum PuddleState
{
	Oiled,
	NightOiled,
	CleanDay,
	CleanNight
}
