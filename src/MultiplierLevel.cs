using System;

// Stats for each multiplier level
[Serializable]
public class MultiplierLevel : Level {
  /// <summary>
  /// Factor applied at this level.
  /// </summary>
  public float multiplier;
}
