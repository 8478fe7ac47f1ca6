namespace Achievements
{
	/// <summary>
	/// Payload of the "OnLevelCompleted" event.
	/// </summary>
	public class PostLevelData
	{
		public float accuracy;
		public string levelName;
	}
}
