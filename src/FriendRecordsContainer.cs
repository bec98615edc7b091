/*
 * The friends' distance records of the race's tier, taken from the friends' scores, handed out
 * as the race reaches them.
 */
using System.Collections.Generic;

public class FriendRecordsContainer
{
    private readonly List<FriendRecord> records = new List<FriendRecord>();

    /// <summary>
    /// Takes the friends' records of that tier; the player's own score is not one of them.
    /// </summary>
    public void InitTier(int tier)
    {
        records.Clear();
        if (Scores.friendscores[tier] == null)
        {
            return;
        }
        foreach (Score score in Scores.friendscores[tier])
        {
            if (!score.its_my_score)
            {
                records.Add(new FriendRecord { value = score.value, friend = new FriendRecord.Friend { name = score.alias } });
            }
        }
    }

    /// <summary>
    /// Refills the list with the records whose distance falls in [from, to) and that were not
    /// handed out before.
    /// </summary>
    public void GetRecords(float from, float to, ref List<FriendRecord> result, int tier)
    {
        result.Clear();
        foreach (FriendRecord record in records)
        {
            float distance = record.value / GameMode.YARD;
            if (!record.handedOut && distance >= from && distance < to)
            {
                record.handedOut = true;
                result.Add(record);
            }
        }
    }
}
