/*
 * Holds one leaderboard entry; its_my_score isn't set by the constructor and starts false.
 */
using UnityEngine;

public class Score
{
	public string playerID;
	public string alias;
	public float value;
	public int rank;
	public bool its_my_score;

	public Score( string ID, string alias, int rank, float value )
	{
		playerID = ID;
		this.alias = alias;
		this.rank = rank;
		this.value = value;
	}
}
