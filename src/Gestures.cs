/*
 * The race's touch gestures component on the GUI root. GuiRootPanelLoader keeps it disabled until
 * the GUI is set up, and turns it on only in race scenes. While the race is ingame it turns a touch
 * into a lane change of the player's car: with swipe control (playerSetup.swipe_control 1) a
 * horizontal swipe longer than minSwipe moves it one lane that way; with tap control a tap on the
 * left or right half of the screen does.
 */
using UnityEngine;

public class Gestures : MonoBehaviour
{
    /// <summary>Pixels a touch must slide to count as a swipe.</summary>
    public float minSwipe = 50f;

    private float touchStartX;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchStartX = Input.mousePosition.x;
        }
        if (!Input.GetMouseButtonUp(0) || GameMode.Instance.state != GameMode.eState.ingame)
        {
            return;
        }
        float dx = Input.mousePosition.x - touchStartX;
        if (Profile.Instance.data.playerSetup.swipe_control == 1)
        {
            if (Mathf.Abs(dx) > minSwipe)
            {
                GameMode.Instance.car.ChangeLane(dx < 0f ? -1 : 1);
            }
        }
        else if (Mathf.Abs(dx) <= minSwipe)
        {
            GameMode.Instance.car.ChangeLane(Input.mousePosition.x < Screen.width / 2f ? -1 : 1);
        }
    }
}
