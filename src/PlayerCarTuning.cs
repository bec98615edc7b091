/*
 * One owned car in the profile: its tier, paint jobs and colours, tuning levels and, once it has
 * gone up a tier, the traffic speeds that SpawnManager uses for it.
 */
[System.Serializable]
public class PlayerCarTuning
{
    public int carID;
    public string carName;
    public int tierIncrement;
    public int selected_paint_job;
    public bool[] paint_jobs = { true, false, false, false };
    /// <summary>
    /// A colour index for each paint job.
    /// </summary>
    public int[] selected_colors = new int[4];
    public float engineLevel;
    public float bodyLevel;
    public float RunningLevel;
    public float enemyCarMinSpeed;
    public float enemyCarMaxSpeed;
}
