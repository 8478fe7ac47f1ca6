/*
 * Groups the popup's display targets and settings: the icon and text it fills, the wrap width, the
 * localization group and the fallback icon.
 */
namespace Achievements
{
	using UnityEngine;

	[System.Serializable]
	public class AchievementViewData
	{
		public SpriteRenderer icon;
		public SpriteRenderer selection;
		public TextMesh text;

		public int textWidthLimit;
		public string localizationGroupId;
		public Sprite unknownIcon;

		/// <summary>
		/// Compared by hash against the Animator's layer-0 full path to detect that the popup
		/// animation has ended.
		/// </summary>
		public const string finishedKey = "Base Layer.Finished";
	}
}
