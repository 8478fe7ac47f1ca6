// Stand-in for Unity's UnityEngine.Texture2D: a 2D image asset (nothing is loaded).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
