// Stand-in for Unity's UnityEngine.Texture: an image asset (nothing is loaded).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
