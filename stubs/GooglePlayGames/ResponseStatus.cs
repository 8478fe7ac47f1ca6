// Stand-in for the Google Play Games plugin's GooglePlayGames.BasicApi.ResponseStatus (declaration only).
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}
