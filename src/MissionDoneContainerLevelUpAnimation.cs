/*
 * Animates the mission ring on the mission-done screen, filling the progress bar toward the
 * completed-mission share of the current level. When the bar fills, it advances the displayed
 * level. Callers set the public GUI fields, call Init to draw them, then call LevelUp once per
 * completed mission. Update interpolates the bar, fires the particle effect and sound near a full
 * ring, and on completion runs NextLevel. That step logs an analytics event and sets the tutorial
 * level-up flag that the swipe hint reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDoneContainerLevelUpAnimation : MonoBehaviour {

	public UIProgressBar progressbar;
	public UILabel levelNumber;
	public UISprite background;
	public UISprite foreground;
    public ParticleSystem particleEffect;

    [HideInInspector] public int actualGuiLevelNumber;
	[HideInInspector] public float actualGuiSliderValue;
	[HideInInspector] public float actualGuiCompletedMissionsCount;

	/// <summary>
	/// Set in Awake, so only the most recently awoken instance is reachable through Instance.
	/// </summary>
	private static MissionDoneContainerLevelUpAnimation instance;
	private float newGuiSliderValue;
	private float animationStartTime;
	private float animationEndTime;
    private float animationTime = 2f;
    private bool startLevelUpAnimation;
    private bool levelUpSoundPlayed = false;
    private float particleEffectTime;

    public static MissionDoneContainerLevelUpAnimation Instance {
		get {return instance;}
		set {instance = value;}
	}

	// Use this for initialization
	public void Awake () 
	{
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startLevelUpAnimation)
		{
            var time = Time.time;
			float progress = Mathf.InverseLerp(animationStartTime, animationEndTime, time);

			progressbar.value =  Mathf.Lerp(actualGuiSliderValue, newGuiSliderValue, progress);
            // The effect starts particleEffect.duration before the end, and only when this fill
            // completes the ring; the sound plays once.
            if (particleEffectTime <= time && newGuiSliderValue > 0.99f)
            {
                particleEffect.gameObject.SetActive(true);
                if (!levelUpSoundPlayed)
                {
                    levelUpSoundPlayed = true;
                    SoundManager.Play("mission complited");
                }
            }
			// Treats 99% of the duration as finished, then commits the new fill as the starting
			// value for the next animation.
			if(progress >= 0.99f)
            {
                startLevelUpAnimation = false;
				actualGuiSliderValue = newGuiSliderValue;
				if (progressbar.value > 0.99f)
                {
					NextLevel();
				}
            }
		}
	}

	//---------- Private Functions -----------

	private void NextLevel()
	{
        progressbar.value = actualGuiSliderValue = 0f;
        // Pre-increment, so the label shows the new level.
        levelNumber.text = (++actualGuiLevelNumber).ToString();

		// The ring sprite is chosen by the number of missions needed for the next level.
		background.spriteName = "mission_ring" + Profile.getRequirementsForNextLevel(actualGuiLevelNumber);
		foreground.spriteName = "mission_ring" + Profile.getRequirementsForNextLevel(actualGuiLevelNumber);

		actualGuiCompletedMissionsCount = 0;

        var data = new Dictionary<string, string>();
        data.Add("LEVEL", actualGuiLevelNumber.ToString());
        var coins = Profile.Instance.data.total.coins;
        // Rounds coins down to a thousand, e.g. 12345 is logged as 12000.
        data.Add("COIN", (coins - coins % 1000).ToString());
        FlurryEventManager.LogEvent("LEVEL_UP", data);
        Logger.Log("FLURRY_EVENT: LEVEL_UP { LEVEL=" + actualGuiLevelNumber.ToString() + "; COIN=" + (coins - coins % 1000).ToString() + " }");

        // TUTORIAL : LEVELUP
        Profile.Instance.data.tutorialData.levelUp = true;
        // Saved so the swipe hint's Awake can look for a newly unlocked car class.
        Profile.Save();
    }

	//----------------------- Public Interface / REMOTE FUNCTIONS -----------------------

	public void Init()
	{
		progressbar.gameObject.SetActive(true);
		background.spriteName = "mission_ring" + Profile.getRequirementsForNextLevel(actualGuiLevelNumber);
		foreground.spriteName = "mission_ring" + Profile.getRequirementsForNextLevel(actualGuiLevelNumber);
        levelNumber.text = actualGuiLevelNumber.ToString();
		progressbar.value = actualGuiSliderValue;
        particleEffect.gameObject.SetActive(false);

    }

	public void LevelUp(float time = 2f, int missionsAdded = 1)
	{
        animationTime = time;
        // Uses the count before incrementing, e.g. count 2, missionsAdded 1 and 4 required gives
        // 0.75, and the next call gives 1.0, which triggers NextLevel.
        newGuiSliderValue = (actualGuiCompletedMissionsCount++ + missionsAdded) / Profile.getRequirementsForNextLevel(actualGuiLevelNumber);

        animationStartTime =  Time.time;
        animationEndTime = animationStartTime + animationTime;
        // The particle start time is set back by the effect's length, so the effect ends with the
        // fill.
        particleEffectTime = animationEndTime - particleEffect.duration;

        startLevelUpAnimation = true;
	}

	public void CheckLevel()
	{
		progressbar.gameObject.SetActive(true);

		levelNumber.text = Profile.Instance.data.playerLevel.ToString();
		// Computes the bar from saved profile data, then hides the bar again.
		progressbar.value = (float)Profile.Instance.data.completedMissionsCount/Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel);

		progressbar.gameObject.SetActive(false);
	}
}
