/*
 * One inspector entry telling the loader which panel prefab to load, for which scene and under
 * what name.
 */
using UnityEngine;

[System.Serializable]
public class GuiRootPanel
{
    public UIPanel panel;
    public SceneType sceneType;
    public PanelName panelName;
    public bool onlyInDebugBuild;
    public Vector2 localScale = new Vector2(1, 1);
}
