/*
 * Holds the three address constants that PlatformController.GetConnectionString returns for each
 * platform in the connectivity check.
 */
namespace Common.Platform
{
    public class TestConnectionAddress
    {
        public const string ANDROID_GOOGLEPLAY = "http://www.google.com/";
        public const string IOS_APPSTORE = "http://store.apple.com/";
        public const string WINDOWS_EDITOR = "https://www.google.ru/";
    }
}
