/*
 * The race HUD on the Ingame panel. ActiveInagmeGui = true brings in the ingame widget and the
 * pause button (PauseBTNAnim on the Moving_Elements_Panel) and puts the race in ingame; false
 * hides the widget and sends the pause button out. PauseOrResumeButtonClicked pauses the race
 * (state pause, time stopped, the Pause panel and its PauseWidgetController widget shown); called
 * again it sends the pause widget out, and Update resumes the race once the widget has gone.
 *
 * Update writes the race's distance in yards on distanceLabel and, in a night race, the share of
 * its cars passed so far on the night race slider.
 *
 * The view sets ingameWidget (the panel's IngameWidgetController, inactive at load) and
 * distanceLabel. Start binds
 * the pause button's UIButton onClick to PauseOrResumeButtonClicked, so the Moving Elements
 * panel's view gives that button a UIButton without an onClick of its own. The Ingame panel must
 * be listed before the Swiper Or Tap panel, whose ControlPanelController looks for this in Awake.
 */
using UnityEngine;

public class IngameGUI : MonoBehaviour
{
    public IngameWidgetController ingameWidget;
    public UILabel distanceLabel;

    private bool activeIngameGui;
    private PauseBTNAnim pauseButton;
    private UIPanel pausePanel;
    private PauseWidgetController pauseWidget;
    private bool resuming;

    private static IngameGUI instance;

    public static IngameGUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<IngameGUI>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public bool ActiveInagmeGui
    {
        get
        {
            return activeIngameGui;
        }
        set
        {
            activeIngameGui = value;
            if (value)
            {
                // Enabling the widget runs its fade in.
                ingameWidget.gameObject.SetActive(true);
                // The button only comes in once its panel runs, so the panel is switched on first.
                GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel).gameObject.SetActive(true);
                pauseButton.ComeIn();
                GameMode.Instance.state = GameMode.eState.ingame;
            }
            else
            {
                ingameWidget.gameObject.SetActive(false);
                pauseButton.GoOut();
            }
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The loader has registered every panel by now.
        pauseButton = GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel).GetComponentInChildren<PauseBTNAnim>(true);
        EventDelegate.Add(pauseButton.GetComponent<UIButton>().onClick, PauseOrResumeButtonClicked);
    }

    public void PauseOrResumeButtonClicked()
    {
        if (GameMode.Instance.state == GameMode.eState.ingame)
        {
            GameMode.Instance.state = GameMode.eState.pause;
            Time.timeScale = 0f;

            pausePanel = GameUIPanels.GetPanel(PanelName.Pause_Panel);
            pauseWidget = GameUIPanels.GetMainWitget(pausePanel).GetComponent<PauseWidgetController>();
            pausePanel.gameObject.SetActive(true);
            // Enabling the widget runs its show animation.
            pauseWidget.gameObject.SetActive(true);
        }
        else if (pauseWidget != null && pauseWidget.gameObject.activeSelf && !resuming)
        {
            resuming = true;
            pauseWidget.HideWidget();
        }
    }

    private void Update()
    {
        distanceLabel.text = GameMode.Instance.raceStats.yards.ToString();
        if (GameMode.Instance.nightRaceConfig.nightRace)
        {
            ingameWidget.nightRaceSlider.GetComponent<UISlider>().value = GameMode.Instance.raceStats.overtakes / (float)GameMode.Instance.NumberOfCars();
        }
        // HideWidget deactivates the widget when its animation ends.
        if (resuming && !pauseWidget.gameObject.activeSelf)
        {
            resuming = false;
            pausePanel.gameObject.SetActive(false);
            Time.timeScale = 1f;
            GameMode.Instance.state = GameMode.eState.ingame;
        }
    }
}
