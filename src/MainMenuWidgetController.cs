/*
 * Extends the main menu widget's animation controller so that, after the base start-up, the night
 * race icon's scale tween runs only when a night race is available and none has been attempted
 * today.
 */
using UnityEngine;

/// <summary>
/// Controlls the Main Menu widget.
/// And the Night Event widget which shows when there is unplayed Night Event.
/// </summary>
public class MainMenuWidgetController : OldMainWidgetAnimationController
{
    public TweenScale nightRaceIcon;

    protected override void Start() {
		base.Start();
        //enable/disable the Night Event icon
        if (DailyEventController.Instance.IsNightRaceAvailable() && Profile.Data.nightRace.attemptsToday == 0) {
			nightRaceIcon.enabled = true;
		}
		else {
			nightRaceIcon.enabled = false;
		}
    }
}
