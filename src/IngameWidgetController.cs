/*
 * In night scenes only, hides the normal-race elements and adds the night-race slider to the
 * in-game widget's show and hide animation. In other scenes nothing is registered, so enabling the
 * widget only fades it in.
 */
using UnityEngine;

public class IngameWidgetController : MainWidgetAnimationController
{
    public UIWidget nightRaceSlider;
    public UIWidget nightRaceSliderInPosition;
    public UIWidget nightRaceSliderOutPosition;

    public GameObject[] normalRaceGUI = null; // UI elements that show in nonNightRace mode only

    void Start()
    {
        if (GameUIPanels.ActualScene == SceneType.Game_Night)
        {
            // ha nightRace van,  a nightRace UI-t betesszük.
            NightRaceInitialization();

            // Clears any registered items so the slider is the only one.
            Initialize();

            AddItem(nightRaceSlider, nightRaceSliderInPosition, nightRaceSliderOutPosition);
            
            // Gives the slider its in marker's size.
            SetDimensions();
        }
    }

    private void NightRaceInitialization()
    {
        foreach (var gObj in normalRaceGUI) gObj.SetActive(false);
    }
}
