// Stand-in for Unity's UnityEngine.KeyCode: the keys the game reads (Escape is Android's back button).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}
}
