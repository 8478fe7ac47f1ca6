// Stand-in for Unity's UnityEngine.SocialPlatforms.ILocalUser: the signed-in player of the social platform.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}
