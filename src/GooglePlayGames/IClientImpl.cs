/*
 * Declares an internal factory that creates the platform configuration and the token client.
 */
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames {
    internal interface IClientImpl {
        PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient();
    }
}
