/*
 * The downloaded leaderboard scores: world and friends, distance and money, one list a tier (five
 * tiers). A tier's list stays null until its scores arrive.
 */
using System.Collections.Generic;

public static class Scores
{
    public static List<Score>[] globalscores = new List<Score>[5];
    public static List<Score>[] globalmoney = new List<Score>[5];
    public static List<Score>[] friendscores = new List<Score>[5];
    public static List<Score>[] friendmoney = new List<Score>[5];
}
