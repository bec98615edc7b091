/*
 * Holds the per-scene registry of loaded UI panels, keyed by PanelName, plus the scene type the
 * loader detected. Initialize must run before AddPanel, and Destroy clears the scene and the panel
 * list when the root goes away. The extension methods find either a panel's first child widget,
 * cached by the panel object's name, or a named child widget.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public static class GameUIPanels
{
    /// <summary>
    /// Null means no scene has been detected, either before loading or because the scene name
    /// matches no SceneType.
    /// </summary>
    private static SceneType? actualScene;
    public static SceneType? ActualScene
    {
        get
        {
            return actualScene;
        }
        set
        {
            actualScene = value;
        }
    }
    
    static Dictionary<PanelName, UIPanel> uiPanelList;
    static Dictionary<string, UIWidget> mainWidgetList;

    public static void Initialize()
    {
        uiPanelList = new Dictionary<PanelName, UIPanel>();
        mainWidgetList = new Dictionary<string, UIWidget>();

        actualScene = null;
    }

    public static void Destroy()
    {
        ActualScene = null;
        uiPanelList = null;
    }

    public static void AddPanel(PanelName panelName, UIPanel panel)
    {
        // Dictionary.Add throws when the same PanelName is registered twice.
        uiPanelList.Add(panelName, panel);
    }

    public static UIPanel GetPanel(PanelName panelName)
    {
        UIPanel panel = null;
        // A missing name is logged as a warning and returns null instead of throwing.
        try
        {
            panel = uiPanelList[panelName];
        }
        catch
        {
            Logger.LogWarning(panelName.ToString() + " nem található.");
        }

        return panel;
    }

    public static UIWidget GetMainWitget(this UIPanel uiPanel)
    {
        UIWidget widget = null;

        // A cache miss throws KeyNotFoundException, which sends control to the child scan below.
        try
        {
            widget = mainWidgetList[uiPanel.gameObject.name];

            if (widget != null) return widget;
        }
        catch
        {
            // Takes the first direct child that carries a UIWidget. Each child is activated for
            // the lookup and gets its previous active state back after it, and the one returned is
            // cached.
            for (int i = 0; i < uiPanel.transform.childCount; i++)
            {
                bool isActive = uiPanel.transform.GetChild(i).gameObject.activeSelf;
                uiPanel.transform.GetChild(i).gameObject.SetActive(true);
                widget = uiPanel.transform.GetChild(i).GetComponent<UIWidget>();
                uiPanel.transform.GetChild(i).gameObject.SetActive(isActive);
                if (widget != null)
                {
                    mainWidgetList.Add(uiPanel.gameObject.name, widget);
                    break;
                }
            }
            // Nothing is cached on failure, so a later call scans again.
            if (widget == null)
            {
                Logger.LogError("Nincs Widget, " + uiPanel.gameObject.name + " panelnál.");
            }
        }
        return widget;
    }

    public static UIWidget GetWitget(this UIPanel uiPanel ,string widgetName)
    {
        // Looks only for a child at that name or path under the panel.
        return uiPanel.transform.FindChild(widgetName).GetComponent<UIWidget>();
    }
}
