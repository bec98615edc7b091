/*
 * Sets up the results panel for the race type. In a day race it shows the normal race icon and the
 * dollar advert label; in a night race it shows the night icon, the countdown and the reputation
 * label. Each frame during a night race, it dims the night icon and next-race label to 0.3 alpha
 * and shows the countdown while no night race is available. Once one is available, it shows them
 * fully and hides the countdown. Other scenes leave the panel as built.
 */
using UnityEngine;

public class FinishedPanelController : MonoBehaviour
{
    public UILabel advertButtonLabel;

	public UISprite normalRaceButtonSprite;
	public UISprite nightRaceButtonSprite;

    public UISprite defaultShareButtonSprite;
    public UILabel defaultShareButtonLabel;
    public UIButton defaultShareButtonShareFunction;

	public UILabel countdownLabel;
	public UIWidget nextRaceLabel;

    void Awake()
    {

    	if ( GameUIPanels.ActualScene == SceneType.Game)	{
	    	advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Dollar Label");
	    	SwapRaceButtonIcon(false);
	    } 
	    else if (GameUIPanels.ActualScene == SceneType.Game_Night) {
	    	advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Reputation Label");
	    	SwapRaceButtonIcon(true);
	    }
           
    }

    /**
     * Checks is it a night race or not, and shows or hides a set of widget on the panal. 
     */
    private void SwapRaceButtonIcon(bool nightRace)	{
		normalRaceButtonSprite.gameObject.SetActive(!nightRace);
		nightRaceButtonSprite.gameObject.SetActive(nightRace);
    	// The countdown is only shown in night races.
    	countdownLabel.gameObject.SetActive(nightRace);
    }

    void Update()
    {
        if (GameUIPanels.ActualScene == SceneType.Game_Night)
        {
            if (DailyEventController.Instance.IsNightRaceAvailable()) 
            {
				if ( nightRaceButtonSprite != null )
					nightRaceButtonSprite.alpha = 1;

				if ( countdownLabel != null )
					countdownLabel.alpha = 0;

				if ( nextRaceLabel != null )
					nextRaceLabel.alpha = 1;

            }
			else
			{
				if ( nightRaceButtonSprite != null )
					nightRaceButtonSprite.alpha = 0.30f;

				if ( countdownLabel != null )
					countdownLabel.alpha = 1;

				if ( nextRaceLabel != null )
					nextRaceLabel.alpha = 0.30f;
			}
        }

        // The countdown text is refreshed every frame in every scene, whether or not it is
        // visible.
        countdownLabel.text = DailyEventController.Instance.GetNightRaceFormattedCountown();

    }
}
