using System;

/// <summary>
/// How long a silent dialog stays: whole segments of its text times the segment time.
/// </summary>
[Serializable]
public class DialogVisibilityData
{
	public int segmentSymbolsCount = 20;
	public float segmentVisibilityTime = 1f;
}
