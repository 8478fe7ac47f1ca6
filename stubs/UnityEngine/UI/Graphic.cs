// Stand-in for Unity's UnityEngine.UI.Graphic: the base of the uGUI widgets (nothing is drawn).
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public RectTransform rectTransform => GetComponent<RectTransform>();
	}
}
