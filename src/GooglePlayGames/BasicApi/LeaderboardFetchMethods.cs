/*
 * Declares data-source choices, an invitation callback delegate, and leaderboard collection, start
 * and time-span enums. The last three number their members from 1, so 0 matches none of them.
 */
namespace GooglePlayGames.BasicApi {
    public enum DataSource {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    public enum LeaderboardCollection {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardStart {
        TopScores = 1,
        PlayerCentered
    }

    public enum LeaderboardTimeSpan {
        Daily = 1,
        Weekly,
        AllTime
    }
}
