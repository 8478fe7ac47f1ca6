// Stand-in for the Google Play Games plugin's GooglePlayGames.BasicApi.Multiplayer.Invitation (declaration only).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
