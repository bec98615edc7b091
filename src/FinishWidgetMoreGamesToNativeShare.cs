/*
 * Turns a results-screen button into a share button at load. The share handler is kept and
 * enabled, the more-games handler is destroyed, and the sprite and label switch to the share
 * versions.
 */
using UnityEngine;

public class FinishWidgetMoreGamesToNativeShare : MonoBehaviour {

    private const string androidSpriteName = "android_share";
    private const string iosSpriteName = "more_games";

    public OurGamesButton ourGamesFunction;
    public UIButton shareFunction;
    public UISprite buttonSprite;
    public UILabel buttonLabel;

    void Awake() {
        ourGamesFunction.enabled = false;
        shareFunction.enabled = false;
        buttonSprite.spriteName = androidSpriteName;
        shareFunction.enabled = true;
        Destroy(ourGamesFunction);
        buttonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Share Button Label");
    }

}
