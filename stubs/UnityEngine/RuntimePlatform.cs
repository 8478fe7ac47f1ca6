// Stand-in for Unity's UnityEngine.RuntimePlatform: the platforms the game tells apart.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		WebGLPlayer = 17
	}
}
