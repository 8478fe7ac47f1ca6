// Stand-in for the Google Play Games plugin's GooglePlayGames.Native.PInvoke.PlatformConfiguration (declaration only).
namespace GooglePlayGames.Native.PInvoke
{
	public abstract class PlatformConfiguration
	{
	}
}
