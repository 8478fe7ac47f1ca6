// Stand-in for Unity's UnityEngine.AnimationClip: an animation asset (nothing is played).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}
}
