/*
 * A challenge chosen to race against; Social only holds the selected one.
 */
public class ChallengeData
{
}
