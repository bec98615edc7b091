/*
 * Shows one tier of ranked scores at a time in a table, chosen from four per-tier lists in Scores:
 * friends or world, and distance or coins. Awake finds every widget by its child path and
 * subscribes to Social.globalScoresRefreshed. When that event fires, the handler records the
 * template row's y and draws the current tier. The tier, friends/world and distance/money buttons
 * change their looks and the selection fields, then redraw through selectTier. The redraw hides
 * every row, sorts the chosen list and hands each entry to AddScore. AddScore reuses the row
 * already tagged with that rank or clones a new one, and fills the player's own panel when the
 * entry is theirs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{

    /// <summary>
    /// Set to 0.1 when scores arrive, to 0.01 at the start of each redraw and to 0 at its end.
    /// </summary>
    public UISlider leaderBoardSlider; // the progress bar

    // tier buttons
    private UIButton Tier1;
    private UIButton Tier2;
    private UIButton Tier3;
    private UIButton Tier4;
    private UIButton Tier5;

    private UISprite MyPositionSign;
    private GameObject MyData;
    private UILabel MyPosition;
    private UILabel MyName;
    private UILabel MyPoints;

    // friends or world rank
    private GameObject FriendsButton;
    private GameObject WorldRankButton;
    private int selectedBaseType = 0; // 0 = friends, 1 = world

    // distance or money type
    private GameObject DistanceButton;
    private GameObject MoneyButton;
    private int selectedSubType = 0; // 0 = distance, 1 = money


    /// <summary>
    /// Tiers run from 1 to 5 and index the per-tier arrays as tier - 1, so tier 1 reads index 0.
    /// </summary>
    private int selectedTier = 1;
    private GameObject LeaderBoard;
    /// <summary>
    /// Template row that new rows are cloned from. It is itself a child of LeaderBoard, so each
    /// redraw hides it along with the other rows.
    /// </summary>
    private GameObject item;

    /// <summary>
    /// Local y of the template row, captured when scores arrive. Row n is placed at
    /// firstRowY - 75 * (n - 1), and firstRowY stays 0 until the first refresh event.
    /// </summary>
    private float firstRowY;

    /// <summary>
    /// Every lookup uses a fixed child path under this object, so renaming one of these children
    /// breaks start-up. The initial pushed looks match the defaults selectedBaseType 0 (friends)
    /// and selectedSubType 0 (distance).
    /// </summary>
    private void Awake()
    {
        // The subscription lasts until OnDestroy, so the handler also fires while this object is
        // inactive and has to check activeInHierarchy itself.
        Social.globalScoresRefreshed += new Social.GlobalScoresRefreshed(globalScoresDownloadFinished);

        // get tier referencies
        Tier1 = transform.FindChild("LeaderBoardContainer/Tiers/Tier1").GetComponent<UIButton>();
        Tier2 = transform.FindChild("LeaderBoardContainer/Tiers/Tier2").GetComponent<UIButton>();
        Tier3 = transform.FindChild("LeaderBoardContainer/Tiers/Tier3").GetComponent<UIButton>();
        Tier4 = transform.FindChild("LeaderBoardContainer/Tiers/Tier4").GetComponent<UIButton>();
        Tier5 = transform.FindChild("LeaderBoardContainer/Tiers/Tier5").GetComponent<UIButton>();
        
        // get my data referencies
        MyData = transform.FindChild( "LeaderBoardContainer/LeaderBoardTable/MyData" ).gameObject;
        MyPosition = transform.FindChild("LeaderBoardContainer/LeaderBoardTable/MyData/MyPosition").GetComponent<UILabel>();
        MyName = transform.FindChild("LeaderBoardContainer/LeaderBoardTable/MyData/MyName").GetComponent<UILabel>();
        MyPoints = transform.FindChild("LeaderBoardContainer/LeaderBoardTable/MyData/MyPoints").GetComponent<UILabel>();
        
        // get friend or world rank data referencies
        FriendsButton = transform.FindChild("LeaderBoardContainer/LeaderBoardType/FriendsBTNContainer").gameObject;
        WorldRankButton = transform.FindChild("LeaderBoardContainer/LeaderBoardType/WorldRankingBTNContainer").gameObject;

        DistanceButton = transform.FindChild("LeaderBoardContainer/LeaderBoardType/DistanceBTNContainer").gameObject;
        MoneyButton = transform.FindChild("LeaderBoardContainer/LeaderBoardType/MoneyBTNContainer").gameObject;

        // set initial colors
        FriendsButton.transform.FindChild("RedButton").GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_up_pushed";
        FriendsButton.transform.FindChild("RedButton/Label").GetComponent<UILabel>().color = Color.black;
        DistanceButton.transform.FindChild("RedButton").GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_down_pushed";
        DistanceButton.transform.FindChild("RedButton/Label").GetComponent<UILabel>().color = Color.black;

        LeaderBoard = transform.FindChild("LeaderBoardContainer/LeaderBoardTable/LeaderBoard").gameObject;
        item = LeaderBoard.transform.FindChild( "Item" ).gameObject;
    }

    private void globalScoresDownloadFinished()
    {
        
        // Unity cannot start a coroutine on an inactive object, and selectTier starts one, so a
        // refresh that arrives while the menu is hidden is ignored.
        if ( !gameObject.activeInHierarchy )
        {
            return;
        }

        MessagePanelController.Instance.DeactiveBlocker();

        leaderBoardSlider.value = 0.1f;
        Logger.Log( item );
        // Init runs on the template before its position is read, and that y becomes the top row's
        // y for every cloned row.
        item.GetComponent<LeaderBoardItem>().Init();
        firstRowY = item.transform.localPosition.y;
        
        // do it
        selectTier( selectedTier );

    }

    private void OnDestroy()
    {
        Logger.Log("LeaderBoardManager.OnDestroy");
        // Removing a newly built delegate works because delegate equality compares target and
        // method, so it matches the delegate added in Awake.
        Social.globalScoresRefreshed -= new Social.GlobalScoresRefreshed(globalScoresDownloadFinished); // Removes this function
        Logger.Log("LeaderBoardManager.OnDestroy");
    }

    /// <summary>
    /// SelectTier passes white for unselected tiers and black for the selected one.
    /// </summary>
    private void setTierColor( UIButton tier, Color color )
    {
        tier.gameObject.transform.FindChild( "TierLabel" ).GetComponent<UILabel>().color = color;
        tier.gameObject.transform.FindChild( "TierNumber" ).GetComponent<UILabel>().color = color;
    }

    /// <summary>
    /// The coroutine does all its work before its only yield, so the table is rebuilt within this
    /// call.
    /// </summary>
    private void selectTier(int tier, int ck=1)
    {
        StartCoroutine(SelectTier(tier, ck));
    }

	private System.Collections.IEnumerator SelectTier(int tier, int ck=1)
    {
        leaderBoardSlider.value = 0.01f;

        // All five tiers are reset to the unpushed look, then the switch pushes only the chosen
        // one. A tier outside 1 to 5 leaves all five unpushed.
        Tier1.normalSprite = "menu_content_leaderboard_tier_button";
        setTierColor(Tier1, Color.white);
        
        Tier2.normalSprite = "menu_content_leaderboard_tier_button";
        setTierColor(Tier2, Color.white);

        Tier3.normalSprite = "menu_content_leaderboard_tier_button";
        setTierColor(Tier3, Color.white);

        Tier4.normalSprite = "menu_content_leaderboard_tier_button";
        setTierColor(Tier4, Color.white);

        Tier5.normalSprite = "menu_content_leaderboard_tier_button";
        setTierColor(Tier5, Color.white);

        switch (tier)
        {
            case 1:
                Tier1.normalSprite = "menu_content_leaderboard_tier_button_pushed";
                setTierColor(Tier1, Color.black);
                break;
            case 2:
                Tier2.normalSprite = "menu_content_leaderboard_tier_button_pushed";
                setTierColor(Tier2, Color.black);
                break;
            case 3:
                Tier3.normalSprite = "menu_content_leaderboard_tier_button_pushed";
                setTierColor(Tier3, Color.black);
                break;
            case 4:
                Tier4.normalSprite = "menu_content_leaderboard_tier_button_pushed";
                setTierColor(Tier4, Color.black);
                break;
            case 5:
                Tier5.normalSprite = "menu_content_leaderboard_tier_button_pushed";
                setTierColor(Tier5, Color.black);
                break;
        }

        selectedTier = tier;

        // Hides every row, the template included. AddScore turns back on only the ranks the chosen
        // list fills, so rows left over from a longer list stay hidden.
        for ( int a = 0; a < LeaderBoard.transform.childCount; a++ )
        {
            LeaderBoard.transform.GetChild( a ).gameObject.SetActive( false );
        }

        // Stays hidden unless the world branch below or AddScore finds the player's own entry.
        MyData.SetActive(false);

        if ( selectedBaseType == 1 ) // world selected
        {


            if ( selectedSubType == 0 ) // distance selected
            {

                // A null list for this tier leaves the table empty. Sort works in place, so the
                // shared Scores list keeps this order, and rank is list position plus one: the
                // third sorted entry gets rank 3.
                if ( Scores.globalscores[tier-1] != null  ) // there are some scores downloaded
                {
                    Scores.globalscores[tier - 1].Sort( new ScoreComparer() );

                    for ( int a = 0; a < Scores.globalscores[tier - 1].Count; a++ )
                    {
                        AddScore( Scores.globalscores[tier - 1][a], a + 1 );
                    }

                }

            }
            else // money selected
            {
                if ( Scores.globalmoney[tier - 1] != null  ) // there are some scores downloaded
                {
                    Scores.globalmoney[tier - 1].Sort( new ScoreComparer() );
                    for ( int a = 0; a < Scores.globalmoney[tier - 1].Count; a++ )
                    {
                        AddScore( Scores.globalmoney[tier - 1][a], a + 1 );
                    }

                }

            }

        }

        if ( selectedBaseType == 0 ) // friends selected
        {

            if ( selectedSubType == 0 ) // distance selected
            {

                if ( Scores.friendscores[tier - 1] != null ) // there are some scores downloaded
                {
                    Scores.friendscores[tier - 1].Sort( new ScoreComparer() );
                    for ( int a = 0; a < Scores.friendscores[tier - 1].Count; a++ )
                    {
                        AddScore( Scores.friendscores[tier - 1][a], a + 1 );
                    }

                }

            }
            else // money selected
            {
                if ( Scores.friendmoney[tier - 1] != null ) // there are some scores downloaded
                {
                    Scores.friendmoney[tier - 1].Sort( new ScoreComparer() );
                    for ( int a = 0; a < Scores.friendmoney[tier - 1].Count; a++ )
                    {
                        AddScore( Scores.friendmoney[tier - 1][a], a + 1 );
                    }

                }

            }

        }

        // For world lists the own panel comes from the profile's per-tier entry, which carries its
        // own rank, and overwrites what AddScore set. Friends lists have no such step, so their
        // panel shows only if an entry is flagged its_my_score.
        if ( selectedBaseType == 1 )
        {
            if ( selectedSubType == 0 )
            {
                if ( Profile.Instance.social.distancesByTier[ selectedTier -1 ] != null )
                {
                    MyData.SetActive( true );
                    MyName.text = Profile.Instance.social.distancesByTier[ selectedTier - 1 ].alias;
                    MyPosition.text = Profile.Instance.social.distancesByTier[ selectedTier - 1 ].rank.ToString();
                    MyPoints.text = Profile.Instance.social.distancesByTier[ selectedTier - 1 ].value.ToString();
                }
                else
                {
                    MyData.SetActive( false );
                }
            }

            if ( selectedSubType == 1 )
            {
                if ( Profile.Instance.social.coinsByTier[ selectedTier - 1 ] != null )
                {
                    MyData.SetActive( true );
                    MyName.text = Profile.Instance.social.coinsByTier[ selectedTier - 1 ].alias;
                    MyPosition.text = Profile.Instance.social.coinsByTier[ selectedTier - 1 ].rank.ToString();
                    MyPoints.text = Profile.Instance.social.coinsByTier[ selectedTier - 1 ].value.ToString();
                }
                else
                {
                    MyData.SetActive( false );
                }
            }

        }



        leaderBoardSlider.value = 0;

        yield return null;
    }

    /// <summary>
    /// Each tier button redraws with the current friends/world and distance/money choices, then
    /// plays GUI sound 2.
    /// </summary>
    public void OnClickTier1()
    {
        selectTier( 1 );
        SoundManager.PlayGuiComeInSound( 2 );
    }

    public void OnClickTier2()
    {
        selectTier( 2 );
        SoundManager.PlayGuiComeInSound( 2 );
    }

    public void OnClickTier3()
    {
        selectTier( 3 );
        SoundManager.PlayGuiComeInSound( 2 );
    }

    public void OnClickTier4()
    {
        selectTier( 4 );
        SoundManager.PlayGuiComeInSound( 2 );
    }

    public void OnClickTier5()
    {
        selectTier( 5 );
        SoundManager.PlayGuiComeInSound( 2 );
    }

    /// <summary>
    /// Gives Friends the pushed sprite and a black label and World Rank the plain look, then
    /// redraws the current tier. OnClickWorldRank is the mirror image with selectedBaseType 1.
    /// </summary>
    public void OnClickFriends()
    {
        SoundManager.PlayGuiComeInSound( 2 );

        FriendsButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_up_pushed";
        FriendsButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.black;

        WorldRankButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_up";
        WorldRankButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.white;

        selectedBaseType = 0;

        selectTier( selectedTier );

    }

    public void OnClickWorldRank()
    {
        SoundManager.PlayGuiComeInSound( 2 );

        FriendsButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_up";
        FriendsButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.white;

        WorldRankButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_up_pushed";
        WorldRankButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.black;

        selectedBaseType = 1;

        selectTier( selectedTier );
    }

    /// <summary>
    /// Same pattern for the distance/money pair using the down sprites. OnClickMoney mirrors it
    /// with selectedSubType 1.
    /// </summary>
    public void OnClickDistance()
    {
        SoundManager.PlayGuiComeInSound( 2 );

        DistanceButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_down_pushed";
        DistanceButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.black;

        MoneyButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_down";
        MoneyButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.white;

        selectedSubType = 0;

        selectTier( selectedTier );
    }

    public void OnClickMoney()
    {
        SoundManager.PlayGuiComeInSound( 2 );

        DistanceButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_down";
        DistanceButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.white;

        MoneyButton.transform.FindChild( "RedButton" ).GetComponent<UISprite>().spriteName = "menu_content_leaderboard_button_down_pushed";
        MoneyButton.transform.FindChild( "RedButton/Label" ).GetComponent<UILabel>().color = Color.black;

        selectedSubType = 1;

        selectTier( selectedTier );
    }

    /// <summary>
    /// Scans every child of LeaderBoard, active or not, for the row whose row_number equals the
    /// rank, and returns null when a new row must be cloned. The component result is used without a
    /// null check, so every child must carry a LeaderBoardItem.
    /// </summary>
    private LeaderBoardItem FindRow( int rank )
    {
        for ( int a = 0; a < LeaderBoard.transform.childCount; a++ )
        {
            LeaderBoardItem row = LeaderBoard.transform.GetChild(a).GetComponent<LeaderBoardItem>();
            if ( row.row_number == rank )
            {
                return row;
            }
        }
        return null;
    }

    // add one leaderboard score item
    public void AddScore( Score score, int rank )
    {
        // Rows are cached by rank, so switching lists refills existing rows. Only a rank not seen
        // before clones a new row.
        LeaderBoardItem row = FindRow( rank );

        if ( row != null )
        {
            Logger.Log( item.transform.localPosition );
            Logger.Log( item.transform.localScale );
            row.SetPosition( rank.ToString() );
            row.SetDriverName( score.alias.ToUpperInvariant() );
            row.SetPoints( score.value.ToString() );

            if ( score.its_my_score )
            {
                // Background 2 marks the player's own row.
                row.SetBackground( 2 );
            }
            else
            {
                // Alternates backgrounds by rank: rank 1 gives 0, rank 2 gives 1 and rank 3 gives
                // 0.
                row.SetBackground( ( rank - 1 ) % 2 );
            }

            // A reused row keeps its earlier position and is not tweened again.
            row.gameObject.SetActive( true );
        }
        else
        {
            // clone a leaderboard item
            GameObject go = GameObject.Instantiate( item ) as GameObject;

            // now setup the parents
            go.transform.parent = LeaderBoard.transform;
            // Copies the template's world position and local scale after reparenting, and
            // SetItemPosition below then sets the row's own y.
            go.transform.position = item.transform.position;
            go.transform.localScale = item.transform.localScale;

            // remove clone from name
            go.name = go.name.Split( '(' )[ 0 ];

            // get the leaderboard item script
            row = go.GetComponent<LeaderBoardItem>();

            // look up the row's widgets
            row.Init();

            // set the row
            row.row_number = rank;

            // concat rank to name
            go.name += rank;

            // if the score is my set highlighted background (2), else set a background depending on the position (0 even (white), 1 odd (sky))
            if ( score.its_my_score )
            {
                row.SetBackground( 2 );
            }
            else
            {
                row.SetBackground( ( rank - 1 ) % 2 );
            }

            // calculate y position
            float newY = firstRowY - ( 75f * ( rank - 1 ) );

            // Example: with firstRowY = 200, rank 1 sits at 200 and rank 4 at 200 - 225 = -25.
            row.SetItemPosition( newY );
            row.SetPosition( rank.ToString() );
            row.SetDriverName( score.alias.ToUpperInvariant() );
            row.SetPoints( score.value.ToString() );
            // Only newly cloned rows tween in, and 0.85 is passed to StartTween.
            row.StartTween( .85f );
        }

        // Fills the own panel from this list entry. For world lists SelectTier later overwrites it
        // from the profile entry.
        if ( score.its_my_score )
        {
            MyData.SetActive( true );
            MyName.text = score.alias;
            MyPosition.text = rank.ToString();
            MyPoints.text = score.value.ToString();
        }

    }

}
