/*
 * The leaderboards that Social submits to.
 */
public static class LeaderboardIDs
{
    public const string totalDistance = "leaderboard_total_distance";
    public const string totalGold = "leaderboard_total_gold";
}
