/*
 * Turns a results-screen button into the more-games button at load. The more-games handler is kept
 * and enabled, the challenge handler is destroyed, and the sprite and label switch to the
 * more-games versions.
 */
using UnityEngine;

public class FinishWidgetChallengeToMoreGames : MonoBehaviour {

    private const string androidSpriteName = "more_games";
    private const string iosSpriteName = "menu_content_options_icon_gamecenter";

    public OurGamesButton ourGamesFunction;
    public FinshedPanelChallengeButton challangeFunction;
    public UISprite buttonSprite;
    public UILabel buttonLabel;

    void Awake() {
        // Both handlers are switched off before one is turned back on, so only one of them can
        // react to a press.
        ourGamesFunction.enabled = false;
        challangeFunction.enabled = false;
        buttonSprite.spriteName = androidSpriteName;
        ourGamesFunction.enabled = true;        
        Destroy(challangeFunction);
        buttonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Android OUR Games Button Label");
    }
        
}
