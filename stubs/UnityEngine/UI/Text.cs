// Stand-in for Unity's UnityEngine.UI.Text: a uGUI label (null is kept as ""); with no layout, every character counts as visible.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		string value = "";

		public string text
		{
			get { return value; }
			set { this.value = value ?? ""; }
		}

		public TextGenerator cachedTextGenerator
		{
			get
			{
				int n = text.Length;
				return new TextGenerator { characterCount = n, characterCountVisible = n };
			}
		}
	}
}
