/*
 * Builds the GUI for the current scene. On Awake it resets the shared GameUIPanels registry,
 * matches the loaded scene name to a SceneType, instantiates every configured panel meant for that
 * scene under this root and registers it by PanelName. One frame later a coroutine sets the
 * starting visibility of the registered panels for the main menu or for a race. Gestures stay off
 * until then and are turned on only in race scenes. OnDestroy clears the registry so the next
 * scene starts empty.
 */
using UMU;
using System.Collections;
using UnityEngine;
using System;

public class GuiRootPanelLoader : MonoBehaviour
{
    public Gestures gestures;
    public GuiRootPanel[] panels;

    void Awake()
    {
        // Az inicializálás előtt nem kell, hogy a gesture-ök működjenek.
        gestures.enabled = false;

        // Must run before any AddPanel call, because it creates the dictionaries and sets
        // ActualScene to null.
        GameUIPanels.Initialize();
        // Tries each SceneType index in turn. The first one whose name matches the loaded scene
        // wins; if none matches, ActualScene stays null.
        for (int i = 0; i < Enum.GetNames(typeof(SceneType)).Length; i++)
        {
            if (EqualsSceneName((SceneType)i))
            {
                GameUIPanels.ActualScene = (SceneType)i;
                break;
            }
        }

        if (GameUIPanels.ActualScene == null)
        {
            Logger.LogError(Application.loadedLevelName + " névvel ellátott scene, nincs fölvéve a SceneType enum-ba.");
        }

        foreach (GuiRootPanel panelScenePro in panels)
        {
            bool isLoad = false;
            // A panel loads when its scene matches, when it is marked AllScene, or when it is a
            // Game panel and the scene is Game_Night, so night races reuse the day-race panels.
            if (panelScenePro != null && ((GameUIPanels.ActualScene == panelScenePro.sceneType) || (panelScenePro.sceneType == SceneType.AllScene) || (panelScenePro.sceneType == SceneType.Game && GameUIPanels.ActualScene == SceneType.Game_Night)))
            {
                isLoad = true;
            }

            // Debug-only panels are dropped from non-debug builds even when their scene matches.
            if (!DebugMode.IsDebug && panelScenePro.onlyInDebugBuild) isLoad = false;

            if (panelScenePro != null && isLoad)
            {
                UIPanel panel = Instantiate(panelScenePro.panel) as UIPanel;
                if (panel == null)
                {
                    Logger.LogError("Hiányzó UIPanel");
                    enabled = false;
                }
                else
                {
                    panel.transform.parent = transform;

                    // Only x and y come from the config; z is kept at 1.
                    panel.transform.localScale = new Vector3(panelScenePro.localScale.x, panelScenePro.localScale.y, 1);

                    panel.transform.localPosition = Vector3.zero;
                    panel.SetAnchor(gameObject, 1, 1, 1, 1);
                    // Strips the "(Clone)" suffix added on instantiation, so the object keeps the
                    // prefab's name, which GameUIPanels uses as its widget cache key.
                    panel.gameObject.name = panel.gameObject.name.Split('(')[0];
                    GameUIPanels.AddPanel(panelScenePro.panelName, panel);
                }
            }
        }

        StartCoroutine(GuiInitialize());
    }

    private bool EqualsSceneName(SceneType panelScene)
    {
        // Enum names use underscores where scene names have spaces, so Game_Night matches a scene
        // named "Game Night".
        return Application.loadedLevelName.Equals(panelScene.ToString().Replace('_', ' '));
    }

    IEnumerator GuiInitialize()
    {
        // Waits one frame so the panels instantiated in Awake have run their own Start before
        // their widgets are switched on or off.
        yield return null;
        // Main Menu
        if (EqualsSceneName(SceneType.Main_Menu))
        {
            gestures.enabled = false;
            GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Options_Panel)).gameObject.SetActive(false);
        }
        // Game
        else if (EqualsSceneName(SceneType.Game) || EqualsSceneName(SceneType.Game_Night))
        {
            gameObject.AddComponent<GUIRoot>();
            gestures.enabled = true;

            GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel).gameObject.SetActive(false);
            GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Pause_Panel)).gameObject.SetActive(false);
            GameUIPanels.GetPanel(PanelName.Pause_Panel).gameObject.SetActive(false);

            // The Finish panel stays active, while its main widget and the finish-reason widget
            // start hidden.
            GameUIPanels.GetPanel(PanelName.Finish_Panel).gameObject.SetActive(true);
            GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Finish_Panel)).gameObject.SetActive(false);
            GameUIPanels.GetWitget(GameUIPanels.GetPanel(PanelName.Finish_Panel), "FinishReason Widget").gameObject.SetActive(false);

            GameUIPanels.GetPanel(PanelName.Swiper_Or_Tap_Panel).gameObject.SetActive(true);
        }

    }

    void OnDestroy()
    {
        GameUIPanels.Destroy();
    }
}
