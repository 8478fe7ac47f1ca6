// Stand-in for Unity's UnityEngine.TextAsset: the text of a file that Resources.Load read.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }

		public string text { get; }
	}
}
