/*
 * Marks the object that takes the screenshots for sharing: a scene singleton that registers itself
 * in Awake or is found on first access.
 */
using UnityEngine;

public class ScreenShotCreator : MonoBehaviour
{
    private static ScreenShotCreator instance;

    public static ScreenShotCreator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScreenShotCreator>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
