// Stand-in for Unity's UnityEngine.AnimatorControllerParameter: one parameter of an animator controller.
namespace UnityEngine
{
	public class AnimatorControllerParameter
	{
		public string name;
	}
}
