// Stand-in for Unity's UnityEngine.Texture: an image asset (nothing is loaded), with its size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
}
