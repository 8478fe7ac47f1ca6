// Stand-in for Unity's UnityEngine.UI.Text: a uGUI label; with no layout, every character counts as visible.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";

		public TextGenerator cachedTextGenerator
		{
			get
			{
				int n = text == null ? 0 : text.Length;
				return new TextGenerator { characterCount = n, characterCountVisible = n };
			}
		}
	}
}
