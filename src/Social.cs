/*
 * Starts Google Play Game Services sign-in when this persistent singleton wakes. On success it
 * reloads achievement and leaderboard data and copies the player's name into the profile and, when
 * one exists, the main menu label. The other public methods pass scores, full achievement unlocks
 * and UI requests straight to PlayGameServices. IsConnected checks connectivity asynchronously: it
 * shows a blocker, downloads a web page in a coroutine and reports the result once to a stored
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class Social : MonoBehaviour
{
	public delegate void FriendScoresrefreshed();
	public static FriendScoresrefreshed friendScoresRefreshed;
	
	public delegate void ConnectionStateChanged(bool state);
	public static ConnectionStateChanged connectionStateChanged;

	public FriendRecordsContainer myFriends = new FriendRecordsContainer();
	
	public Score totalDistance;
	public Score totalCoins;
	public Score[] distancesByTier = new Score[5];
	public Score[] coinsByTier = new Score[5];
	
	//Singleton
	private static Social instance;
	/// <summary>
	/// Searches the scene while Awake has not yet assigned the field, and the setter lets other
	/// code replace or clear it.
	/// </summary>
	public static Social Instance
	{
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<Social>();
            }

            return instance;
        }
        set {
			instance = value;
		}
	}

    public void Awake()
    {
        instance = this;
        // Keeps the object across scene loads, so sign-in state and the handlers registered in
        // InitSocial survive scene changes.
        DontDestroyOnLoad(this);       

        this.InitSocial();
    }

    public void InitSocial()
    {
		Logger.Log("INIT GOOGLE PLAY GAMES");
		// Handlers are attached before authenticate is called, and OnDestroy detaches the same
		// two, so a destroyed instance gets no callbacks.
		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        PlayGameServices.authenticate();
    }

    void OnDestroy(){
		Logger.Log("DESTROY SOCIAL");
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
	}
	
	void authenticationSucceededEvent( string userId ) {
		Logger.Log( "GPG authenticationSucceededEvent: " + userId );
		PlayGameServices.reloadAchievementAndLeaderboardData();
		
		Profile.Instance.data.playerAlias = PlayGameServices.getLocalPlayerInfo().name;
		
		var mainMenu = GameObject.FindObjectOfType<MainMenuGUI>();
		// Only a MainMenuGUI already in the loaded scene gets the upper-cased name; otherwise just
		// the profile alias changes.
		if (!object.ReferenceEquals(mainMenu, null)) mainMenu.PlayerNameLabel.GetComponent<UILabel>().text = PlayGameServices.getLocalPlayerInfo().name.ToUpperInvariant();
	}


	void authenticationFailedEvent( string error ) {
		Logger.Log( "GPG authenticationFailedEvent: " + error );
	}

	/// <summary>
	/// Starts as an empty lambda, so invoking it with no subscribers needs no null check.
	/// </summary>
	public static GlobalScoresRefreshed globalScoresRefreshed = () => { };

	public delegate void GlobalScoresRefreshed();

	public void UpdateSocialData(float distance, float money, int gold, int tier)
	{
		// The casts truncate, so a distance of 1234.9 is submitted as 1234; money and tier are not
		// sent.
		PlayGameServices.submitScore(LeaderboardIDs.totalDistance, (long)distance, string.Empty);
		PlayGameServices.submitScore(LeaderboardIDs.totalGold, gold, string.Empty);
	}

	public void SendChallenge(float distance, int tier)
	{
	}

	public void ShowAchievements()
	{
		PlayGameServices.showAchievements();
	}

	public void ShowLeaderboards()
	{
		PlayGameServices.showLeaderboards();
	}

	public bool IsLoggedIn()
	{
		return PlayGameServices.isSignedIn();
	}

	public void LogIn()
	{
		PlayGameServices.authenticate();
	}

	public void ReportAchievement(string identifier, float percent)
	{
		// Only complete progress unlocks; anything below 100 is ignored.
		if (percent >= 100)
		{
			PlayGameServices.unlockAchievement(identifier, true);
		}
	}

	public void ResetAchievements()
	{
	}
	
	// Ez a parancs ellenőrzi, hogy mennyiben sikerült letölteni az adatokat.
	// A WWWStart egy Coroutine, ezért indítani kell a következő paranccsal.
	public void IsConnected(Action<bool> result)
	{
		MessagePanelController.Instance.ActiveBlocker(true);
		// Only one callback is held, so a second call before the download ends replaces the first
		// caller's callback.
		this.connectionResult = result;
		base.StartCoroutine(this.WWWStart("http://google.com"));
	}
	
	// Ha van internetkapcsolat, akkor sikerülni fog letölteni, ha nincs ... 
	private IEnumerator WWWStart(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		// The blocker is removed on both outcomes; a null error counts as connected.
		MessagePanelController.Instance.DeactiveBlocker();
		if (www.error == null)
		{
			if (this.connectionResult != null)
			{
				this.connectionResult(true);
			}
		}
		else if (this.connectionResult != null)
		{
			this.connectionResult(false);
		}
		// Cleared so the finished check can't reach the same callback again.
		this.connectionResult = null;
	}

	public ChallengeData SelectedChallenge;

	static GlobalScoresRefreshed hu;
	Action<bool> connectionResult;
}
