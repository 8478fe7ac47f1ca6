// Stand-in for Unity's UnityEngine.TextGenerator: the character counts of a laid-out text.
namespace UnityEngine
{
	public class TextGenerator
	{
		public int characterCount;
		public int characterCountVisible;
	}
}
