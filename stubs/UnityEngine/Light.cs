// Stand-in for Unity's UnityEngine.Light: keeps its intensity (nothing is lit).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
	}
}
