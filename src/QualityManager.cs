/*
 * Picks the graphics quality level from the device's memory and hands it on to the engine.
 */
using UnityEngine;

public static class QualityManager
{
    public static int CalculateQualityLevel()
    {
        int memory = SystemInfo.systemMemorySize;
        if (memory < 1024)
        {
            return 0;
        }
        return memory < 2048 ? 1 : 2;
    }

    public static void SetQuality(int level)
    {
        QualitySettings.SetQualityLevel(level);
    }
}
