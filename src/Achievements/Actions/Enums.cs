/*
 * Declares shared enums for screen layout and direction, language codes, particle, movement,
 * object, game-state, transmutation and slot kinds. It also declares a Key enum of preference
 * names, a drop-zone interface that takes a Transform, and a static class of event-name strings
 * under Achievements.Actions. Only types and constants are declared; there is no state or logic.
 */
using UnityEngine;

#region Screen orientation
[System.Serializable]
public enum Orientation
{
	Horizontal,
	Vertical
}

public enum HorizontalAlignment
{
	Left,
	Right
}

public enum VerticalAlignment
{
	Top,
	Bottom
}

[System.Serializable]
public enum Direction
{
	Left,
	Right
}

[System.Serializable]
public enum WindowOrientation
{
	Left,
	Right
}

// Languages
public enum LangType
{
	en, ru, it, fr, gr, sp, cn, dc, bz, ua
}
#endregion

/// <summary>
/// Particle system property type.
/// </summary>
public enum ParticleSystemProperty
{
	LifeTime,
	Distance
}

/// <summary>
/// MovementType.
/// </summary>
public enum MovementType
{
	Ground,
	Flying
}

/// <summary>
/// Object type.
/// </summary>
public enum ObjType
{
	Arrow, Bandit_1, ArenaKnight1, ArenaKnight2, FloatingText, CriticalShotText
}

/// <summary>
/// Game state.
/// </summary>
public enum GameState
{
	Paused, Running, Ended, Beginning, Menu, GameOver, Empty, NotStarted
}

internal enum TransmutationState
{
	Normal, ActivePhase, Assembling, Escaping, Returning
}

[System.Serializable]
public enum SlotType
{
	ChargeSlot, WeaponSlot
}

/// <summary>
/// Enum of all PlayerPerfs keys.
/// </summary>
[System.Serializable]
public enum Key
{
	/// <summary>
	/// Key is serializable, and Unity stores enum values by their integer, so inserting or
	/// reordering members shifts the saved value of every member after the change.
	/// </summary>
	SimpleBowLevelInt,
	KnivesLevelInt,
	ArbalestLevelInt,
	SimpleBowLockedInt,
	KnivesLockedInt,
	ArbalestLockedInt,
	GoldFloat,
	SoundInt,
	LangString,
	RestorePotionCountInt,
	OilPotionCountInt,
	FreezePotionCountInt,
	ExplosionPotionCountInt,
	EnergyFloat,

	DontUseEnergyInt
}

internal interface IDropZone
{
	void OnDrop(Transform obj);
}

namespace Achievements.Actions
{
	public static class AchievementEvents
	{
		/// <summary>
		/// Each constant's value is the same text as its name.
		/// </summary>
		public const string
			OnHeadShot = "OnHeadShot",
			OnFlamedEnemy = "OnFlamedEnemy",
			OnPotionUsed = "OnPotionUsed",
			OnTrade = "OnTrade",
			OnItemUpgradedMaximum = "OnItemUpgradedMaximum",
			OnItemUnlocked = "OnItemUnlocked",
			OnItemUpgraded = "OnItemUpgraded",
			OnPlayerDied = "OnPlayerDied",
			OnLevelCompleted = "OnLevelCompleted",
			OnPlayerWounded = "OnPlayerWounded",
			OnGhostHunted = "OnGhostHunted",
			OnSecretLevelUnlocked = "OnSecretLevelUnlocked",
			OnAchieve = "OnAchieve";
	}
}
