/*
 * Animates the pause screen. It registers eleven pieces with their in and out markers for the base
 * show and hide sequence, and turns on the come and go sounds. The three mission widgets are
 * refreshed at start and each time the screen is enabled, before the base class starts fading it
 * in.
 */
using UnityEngine;

public class PauseWidgetController : MainWidgetAnimationController
{

	public UIWidget topIn;
	public UIWidget bottomIn;
	public UIWidget musicIn;
	public UIWidget soundsIn;
	public UIWidget resumeButtonIn;
	public UIWidget quitButtonIn;
	public UIWidget tapButtonIn;
	public UIWidget swipeButtonIn;
	public UIWidget mission1In;
	public UIWidget mission2In;
	public UIWidget mission3In;
	
	public UIWidget topOut;
	public UIWidget bottomOut;
	public UIWidget musicOut;
	public UIWidget soundsOut;
	public UIWidget resumeButtonOut;
	public UIWidget quitButtonOut;
	public UIWidget tapButtonOut;
	public UIWidget swipeButtonOut;
	public UIWidget mission1Out;
	public UIWidget mission2Out;
	public UIWidget mission3Out;
	
	public UIWidget top;
	public UIWidget bottom;
	public UIWidget music;
	public UIWidget sounds;
	public UIWidget resumeButton;
	public UIWidget quitButton;
	public UIWidget tapButton;
	public UIWidget swipeButton;
	public UIWidget mission1;
	public UIWidget mission2;
	public UIWidget mission3;
    
    UIWidget[] missions;

    void Start()
    {        
        isComeSounds = true;
        // Built before UpdateMissions, which is given these same three widgets every time.
        missions = new UIWidget[] { mission1, mission2, mission3 };
        MissionWidgetController.UpdateMissions(missions);
        Initialize();
        // Registration order is also slide order. mission3 is added last, so its slide finishing
        // ends the sequence.
        AddItem(top, topIn, topOut);
        AddItem(bottom, bottomIn, bottomOut);
        AddItem(music, musicIn, musicOut);
        AddItem(sounds, soundsIn, soundsOut);
        AddItem(resumeButton, resumeButtonIn, resumeButtonOut);
        AddItem(quitButton, quitButtonIn, quitButtonOut);
        AddItem(tapButton, tapButtonIn, tapButtonOut);
        AddItem(swipeButton, swipeButtonIn, swipeButtonOut);
        AddItem(mission1, mission1In, mission1Out);
        AddItem(mission2, mission2In, mission2Out);
        AddItem(mission3, mission3In, mission3Out);
        // Each piece takes its in marker's size.
        SetDimensions();
    }

    protected override void OnEnable()
    {
        // Refreshing first means the missions show current values while the screen fades in.
        MissionWidgetController.UpdateMissions(missions);
        base.OnEnable();
    }
}
