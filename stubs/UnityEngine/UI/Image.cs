// Stand-in for Unity's UnityEngine.UI.Image: a uGUI image that keeps its sprite.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
