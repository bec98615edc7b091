/*
 * The player's three current missions, filled from the Missions prefab and the profile's mission
 * progress. A completed mission counts towards the next level and its slot takes the next
 * mission.
 */
public static class MissionContainer
{
    public static Mission[] currentMissions = new Mission[3];

    /// <summary>
    /// Fills the slots from the profile; with updateTexts each mission's text is written too.
    /// </summary>
    public static void UpdateMissions(bool updateTexts)
    {
        ProfileData.MissionProgress progress = Profile.Data.missions;
        for (int i = 0; i < 3; i++)
        {
            int index = progress.current[i];
            currentMissions[i] = index >= 0 && index < Missions.Instance.missions.Count ? Missions.Instance.missions[index] : null;
            if (currentMissions[i] != null)
            {
                currentMissions[i].progress = progress.progress[i];
                if (updateTexts)
                {
                    currentMissions[i].createString();
                }
            }
        }
    }

    /// <summary>
    /// Counts a race for the current missions: a mission done in one race completes when the
    /// race's count reaches its target, the others add the count to their progress and complete
    /// when that reaches it. Saved. Returns how many missions the race completed.
    /// </summary>
    public static int CountRace(GameMode.RaceStats race)
    {
        UpdateMissions(false);
        int completed = 0;
        for (int slot = 0; slot < 3; slot++)
        {
            Mission mission = currentMissions[slot];
            if (mission == null)
            {
                continue;
            }
            float progress = race.Count(mission.task) + (mission.inOneRace ? 0f : mission.progress);
            if (progress >= mission.target)
            {
                CompleteMission(slot);
                completed++;
            }
            else if (!mission.inOneRace)
            {
                Profile.Data.missions.progress[slot] = progress;
            }
        }
        Profile.Save();
        return completed;
    }

    /// <summary>
    /// Completes the mission in that slot (0..2): it counts towards the next level, the player
    /// levels up when the requirement is met, and the slot takes the next mission. Saved.
    /// </summary>
    public static void CompleteMission(int slot)
    {
        ProfileData data = Profile.Data;
        data.completedMissionsCount++;
        if (data.completedMissionsCount >= Profile.getRequirementsForNextLevel(data.playerLevel))
        {
            data.playerLevel++;
            data.completedMissionsCount = 0;
            data.tutorialData.levelUp = true;
        }
        ProfileData.MissionProgress progress = data.missions;
        progress.current[slot] = progress.next < Missions.Instance.missions.Count ? progress.next++ : -1;
        progress.progress[slot] = 0;
        Profile.Save();
        UpdateMissions(true);
    }
}
