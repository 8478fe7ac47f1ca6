using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

// Stats for each knight group squad
[System.Serializable]
public class KnightsLevel : Level {
  /// <summary>
  /// Hit points given to each knight of this level.
  /// </summary>
  public float knightHp;
  /// <summary>
  /// Knights spawned; zero makes the squad vanish at the first check.
  /// </summary>
  public int knightsCount;
}
