// Stand-in for the Google Play Games plugin's GooglePlayGames.BasicApi.ResponseStatus (declaration only).
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		LicenseCheckFailed = -1,
		InternalError = -2,
		NotAuthorized = -3,
		VersionUpdateRequired = -4,
		Timeout = -5
	}
}
