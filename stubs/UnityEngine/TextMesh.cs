// Stand-in for Unity's UnityEngine.TextMesh: keeps text, color and anchor (nothing is drawn).
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextAnchor anchor = TextAnchor.UpperLeft;
	}
}
