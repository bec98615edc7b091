/*
 * Starts either a normal race or a night race from the main menu. A click is recorded at once, but
 * the scene change waits in Update until the menu animation finishes. Night races open a buy panel
 * with the entry cost, while normal races clear the night-race settings and load the race level.
 */
using UnityEngine;

public class RaceButton : MonoBehaviour
{
    public UILabel countdownText;
    public UISprite icon;
    public bool nightRace;
    private MainMenuGUI mainMenuGui;
    private bool nextScene = false;

    private void Start()
    {
        nextScene = false;
        mainMenuGui = GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponent<MainMenuGUI>();

        // A full-strength icon without a countdown means the night race is open now; otherwise the
        // icon is dimmed and the countdown is shown.
        if (nightRace && DailyEventController.Instance.IsNightRaceAvailable() )
        {
            if (icon != null )
            {
                icon.alpha = 1.0f;
            }
            if (countdownText != null )
            {
                countdownText.alpha= 0;
            }
        }
        else
        {
            if (icon != null )
            {
                icon.alpha = 0.3f;
            }
            if (countdownText != null )
            {
                countdownText.alpha = 1.0f;
            }
        }   
    }

    private void OnClick()
    {
        // Clicks during a menu animation are ignored, so the race counter is not increased twice.
        if (MainMenuGUI.isRunningAnimation())
        {
            return;
        }
        SoundManager.PlayButtonTapSound(); 
        Profile.Instance.data.playerStat.races_before_buy_newcar++;
        Profile.Save();
        if (!nightRace)
        {
            mainMenuGui.switchOtherPanel(false);        
        }
        // Defers the transition so the panel switch animation can run first.
        nextScene = true;
    }
    
    private void Update()
    {
        if( countdownText != null )
        {
            // Refreshed every frame, so the countdown keeps running.
            countdownText.text = DailyEventController.Instance.GetNightRaceFormattedCountown();
        }
        
        if ( nextScene && !MainMenuGUI.isRunningAnimation() )
        {           
            nextScene = false;

            if ( nightRace )
            {
                float entryCost = GameMode.nightRaceEntryCost;
                var nightRaceIsAvailable = DailyEventController.Instance.IsNightRaceAvailable();
                var canEnter = false;
                string message = string.Empty;

                if (nightRaceIsAvailable)
                {
                    message = Localization.Get("BuyPanel.Start Night Race.Description");
                }
                else
                {
                    message = Localization.Get("BuyPanel.Not Available Night Race.Description");
                }

                // Entry needs both enough coins and an open night race.
                canEnter = Profile.Instance.data.total.coins >= entryCost && nightRaceIsAvailable;

                if (!canEnter && nightRaceIsAvailable)
                {
                    message = Localization.Get("BuyPanel.Disabled Start Night Race.Description");
                    string[] parts = message.Split('|');
                    // The localized text must contain a '|' where the shortfall goes, e.g. 300
                    // coins against a cost of 500 inserts 200.
                    message = parts[0] + (Mathf.Abs(Profile.Instance.data.total.coins - entryCost)) + parts[1];
                }

                // The first argument is true whenever the race can't start, whether it is closed
                // or coins are short.
                BuyPanelController.Instance.ShowPanel(!canEnter, 
                                                                  BuyPanelType.NightRace, 
                                                                  ((int)entryCost).ToString(), 
                                                                  message, 
                                                                  Localization.Get("BuyPanel.Start Night Race.Title")
                                                                 );
            }
            else
            {
                // Resets the night-race settings so a normal race does not inherit them.
                Profile.Instance.SetNightRace(false, 0, -1);
                LevelLoader.LoadLevel(LevelLoader.Game, true);
            }
        }
    }
}
