// Stand-in for the Google Play Games plugin's GooglePlayGames.BasicApi.Events.IEvent (declaration only).
namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}
