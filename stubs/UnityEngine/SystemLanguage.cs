// Stand-in for Unity's UnityEngine.SystemLanguage: the device languages the game tells apart.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		Russian = 30,
		Ukrainian = 38
	}
}
