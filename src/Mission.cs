/*
 * One mission of the Missions prefab: a task with a target, done over all races or within one
 * race, and the gold that skipping it costs. Its progress comes from the profile.
 */
using UnityEngine;

[System.Serializable]
public class Mission
{
    public eMissonTask task;
    public float target = 1;
    public bool inOneRace;
    public int skipPrice = 10;

    [System.NonSerialized]
    public float progress;
    [System.NonSerialized]
    public string missionText;

    /// <summary>
    /// Writes missionText from the localized text of the task, with the target in place of {0}.
    /// </summary>
    public void createString()
    {
        string key = "Mission." + task + (inOneRace ? " In One Race" : string.Empty);
        missionText = string.Format(Localization.Get(key), target);
    }

    public float Progress()
    {
        return Mathf.Clamp01(progress / target);
    }

    /// <summary>
    /// The label colour: yellow for missions done in one race, white for the rest.
    /// </summary>
    public Color In1Race()
    {
        return inOneRace ? new Color(1f, 0.85882354f, 0.24313726f) : Color.white;
    }
}
