// Stand-in for the Play Game Services plug-in's player record.
public class GPGPlayerInfo
{
	public string name;
	public string playerId;
}
