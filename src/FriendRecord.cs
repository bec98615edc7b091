/*
 * A friend's distance record, placed on the road as a marker. value is in the unit that
 * SpawnManager divides by GameMode.YARD.
 */
using UnityEngine;

public class FriendRecord
{
    public class Friend
    {
        public string name;
        public Texture2D photoData;
    }

    public float value;
    public Friend friend;
    /// <summary>
    /// Set once GetRecords has handed the record out, so its marker is placed once.
    /// </summary>
    public bool handedOut;
}
