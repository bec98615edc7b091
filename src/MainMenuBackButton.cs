/*
 * The back button of a main-menu panel, missions and options alike; the mirror of
 * InGameResultsBackButton. A tap or the Escape key hides the panel's animated widget
 * (widgetController) and, once it has gone, brings the main menu back through the
 * Main_Menu_Panel's MainMenuGUI.switchOtherPanelToMainMenu. On the back button inside the widget
 * (the usual place: it only hears Escape while the widget shows), it learns that the widget has
 * gone when it is disabled with it; elsewhere, Update sees the widget's animation end.
 */
using UnityEngine;

public class MainMenuBackButton : MonoBehaviour
{
	public MainWidgetAnimationController widgetController;

	private bool onClicked = false;

	void OnPress(bool isDown)
	{
		if (isDown)
		{
			SoundManager.PlayButtonTapSound();
			Back();
		}
	}

	void Back()
	{
		widgetController.HideWidget();
		onClicked = true;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}

		if (onClicked && !widgetController.runningAnimation)
		{
			BackToMainMenu();
		}
	}

	void OnDisable()
	{
		if (onClicked)
		{
			BackToMainMenu();
		}
	}

	void BackToMainMenu()
	{
		onClicked = false;
		GameUIPanels.GetPanel(PanelName.Main_Menu_Panel).GetComponentInChildren<MainMenuGUI>().switchOtherPanelToMainMenu();
	}
}
