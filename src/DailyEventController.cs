/*
 * The daily night race: one a day. The attempts the profile counts start again each day, and the
 * countdown is the time until the next day's race.
 */
using System;
using UnityEngine;

public class DailyEventController : MonoBehaviour
{
    private static DailyEventController instance;

    public static DailyEventController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DailyEventController>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public bool IsNightRaceAvailable()
    {
        ProfileData.NightRace nightRace = Profile.Data.nightRace;
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (nightRace.day != today)
        {
            nightRace.day = today;
            nightRace.attemptsToday = 0;
        }
        return nightRace.attemptsToday == 0;
    }

    /// <summary>
    /// The time until the next night race, as H:MM:SS.
    /// </summary>
    public string GetNightRaceFormattedCountown()
    {
        TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
        return string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
