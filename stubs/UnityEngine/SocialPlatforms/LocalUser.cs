// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.LocalUser: there is no platform, so the player is never signed in.
namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated => false;
	}
}
