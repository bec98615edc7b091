/*
 * Drives the animated options panel. It registers the music, sound, tap, swipe, back, credits and
 * language widgets with the base animation controller, each with its in and out widgets, and keeps
 * the credits panel closed at start. While enabled it hides the upgrade panel, once at once and
 * again after one second. When disabled it shows the plus panel's tutorial swipe items again.
 * Disabling it also closes the credits, so leaving the options leaves none over the menu.
 */
using UnityEngine;
using TranslationRelatedNames;
using System.Collections;

public class OptionsWidgetController : MainWidgetAnimationController
{
    public UISprite musicButtonIn, musicButtonOut, musicButton;
    public UISprite soundButtonIn, soundButtonOut, soundButton;
    public UISprite tapButtonIn, tapButtonOut, tapButton;
    public UISprite swipeButtonIn, swipeButtonOut, swipeButton;
    public UISprite backButtonIn, backButtonOut, backButton;
    public UISprite creditsButtonIn, creditsButtonOut, creditsButton;
    public UIWidget localizationIn, localizationOut, localization;

    private CreditsContoller creditsController;

    void Start()
    {
        isComeSounds = true;
        creditsController = GameUIPanels.GetPanel(PanelName.Credits_Panel).GetComponent<CreditsContoller>();
        // Credits start inactive, so the first toggle from CreditsButton opens them.
        creditsController.SetActive(false);
        Initialize();
        AddItem(musicButton, musicButtonIn, musicButtonOut);
        AddItem(soundButton, soundButtonIn, soundButtonOut);
        AddItem(tapButton, tapButtonIn, tapButtonOut);
        AddItem(swipeButton, swipeButtonIn, swipeButtonOut);
        AddItem(backButton, backButtonIn, backButtonOut);
        AddItem(creditsButton, creditsButtonIn, creditsButtonOut);
		
        AddItem(localization, localizationIn, localizationOut);
        SetDimensions(false, false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
        StartCoroutine(HideUpgrade());
    }

    /// <summary>
    /// ShowPanel only reactivates the tutorial swipe items; the upgrade widget stays as HidePanel
    /// left it.
    /// </summary>
    public void OnDisable()
    {
        GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().ShowPanel();
        GameUIPanels.GetPanel(PanelName.Credits_Panel).GetComponent<CreditsContoller>().SetActive(false);
    }

    IEnumerator HideUpgrade()
    {
        yield return new WaitForSeconds(1);
        GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
    }
}
