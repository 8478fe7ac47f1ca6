// Stand-in for Unity's UnityEngine.AnimatorStateInfo: the current state of an Animator layer.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int fullPathHash;
		public int shortNameHash;
		public float normalizedTime;

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == fullPathHash || h == shortNameHash;
		}
	}
}
