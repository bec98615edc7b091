/*
 * Drives the menu header's entrance and exit as chains of NGUI tweens, where each step's last
 * tween calls the next step when it finishes. A public request (ComeIn, GoOut, ComeInOptionButton
 * or GoOutOptionButton) stores an action and a pending flag. The chain runs at once if the
 * widget's layout has already been copied from the "In" placeholder sprites; otherwise Update
 * starts it on a later frame. While a chain runs, isAnimating blocks any new one. The last step of
 * a chain runs and clears the onFinishedAnimation callbacks. Update also moves the level progress
 * bar toward its target in equal per-frame steps.
 */
using UnityEngine;
using System.Collections.Generic;



public class HeaderContainerAnim : MonoBehaviour
{

	private UISprite left;
	private UISprite right;
	private UILabel playerName;
	private UISprite playerPicture;
	private UIWidget playerNameContainer;
	private UILabel cash;
	private UILabel currency;
	private UISprite whiteLine;
	private UISprite redLine;
	private UISprite grayLine;
	private UISprite optionsButton;
	private UISprite optionsIcon;
	
	private UISprite leftIn;
	private UISprite leftOut;
	
	private UISprite rightIn;
	private UISprite rightOut;
	
	private UISprite whiteLineIn;
	private UISprite whiteLineOut;
	
	private UISprite redLineIn;
	private UISprite redLineOut;
	
	private UISprite grayLineIn;
	private UISprite grayLineOut;
	
	private UISprite optionsButtonIn;
	private UISprite optionsButtonOut;

    private UIWidget levelProgressBarWidget;
    private UIProgressBar levelProgressBar;
    private UILabel levelNumber;

    /// <summary>
    /// Progress bar animation state: the value currently shown, the target, and the per-frame
    /// increment, which is 0 whenever no animation is running.
    /// </summary>
    private float levelBarValue;
    private float levelBarNewValue;
    private float changeStep;

    /// <summary>
    /// The bar reaches its target in about this many frames, whatever the distance, because the
    /// step is the whole distance divided by it.
    /// </summary>
    private const float TWEEN_DURATION_IN_FRAMES = 20f;
	
	private UIWidget mainWidget;
	
	/// <summary>
	/// Set only by DimensionsChanged; until then every request waits in Update.
	/// </summary>
	private bool isDimensionsChanged = false;
	
	public float speed = 1.0f;
	
	public float optionAnimSpeed = 1.0f;
	/// <summary>
	/// Set by each public request and cleared by the first step of a chain, so Update starts one
	/// chain per request.
	/// </summary>
	private bool startWhenPossible = false;
	
	/// <summary>
	/// Listeners run once when an in or out chain finishes, and the list is then replaced with an
	/// empty one. Add them before starting the chain.
	/// </summary>
	public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();
	
	private enum eActions
	{
		ComeIn,
		GoOut,
		ComeInOptionBTN,
		GoOutOptionBTN
	};
	
	private eActions action;
	
	/// <summary>
	/// Guards the first step of every chain. A request made while a chain runs has its pending flag
	/// cleared in that first step and is dropped, not queued.
	/// </summary>
	private bool isAnimating = false;

    private bool animLevelProgress = false;
	
	
	
	// Use this for initialization
	void Start ()
	{
		// Every piece is looked up by child name. The "In" and "Out" sprites only mark target
		// rects and positions for the visible pieces.
		left = gameObject.transform.FindChild ("Left").GetComponent<UISprite> ();
		right = gameObject.transform.FindChild ("Right").GetComponent<UISprite> ();
		playerNameContainer = gameObject.transform.FindChild ("PlayerNameBG").GetComponent<UIWidget> ();
		cash = gameObject.transform.FindChild ("MoneyLabel").GetComponent<UILabel> ();
		currency = gameObject.transform.FindChild ("CurrencyLabel").GetComponent<UILabel> ();
		whiteLine = gameObject.transform.FindChild ("whiteLine").GetComponent<UISprite> ();
		redLine = gameObject.transform.FindChild ("Detail0").GetComponent<UISprite> ();
		grayLine = gameObject.transform.FindChild ("Detail1").GetComponent<UISprite> ();
		optionsButton = gameObject.transform.FindChild ("Options").GetComponent<UISprite> ();
		optionsIcon = gameObject.transform.FindChild ("Options/Icon").GetComponent<UISprite> ();
		
		leftIn = gameObject.transform.FindChild ("LeftIn").GetComponent<UISprite> ();
		leftOut = gameObject.transform.FindChild ("LeftOut").GetComponent<UISprite> ();
		
		rightIn = gameObject.transform.FindChild ("RightIn").GetComponent<UISprite> ();
		rightOut = gameObject.transform.FindChild ("RightOut").GetComponent<UISprite> ();
		
		whiteLineIn = gameObject.transform.FindChild ("whiteLineIn").GetComponent<UISprite> ();
		whiteLineOut = gameObject.transform.FindChild ("whiteLineOut").GetComponent<UISprite> ();
		
		redLineIn = gameObject.transform.FindChild ("Detail0In").GetComponent<UISprite> ();
		redLineOut = gameObject.transform.FindChild ("Detail0Out").GetComponent<UISprite> ();
		
		grayLineIn = gameObject.transform.FindChild ("Detail1In").GetComponent<UISprite> ();
		grayLineOut = gameObject.transform.FindChild ("Detail1Out").GetComponent<UISprite> ();
		
		optionsButtonIn = gameObject.transform.FindChild ("OptionsIn").GetComponent<UISprite> ();
		optionsButtonOut = gameObject.transform.FindChild ("OptionsOut").GetComponent<UISprite> ();

        levelProgressBarWidget = gameObject.transform.FindChild("LevelProgressBar").GetComponent<UIWidget>();
        levelProgressBar = gameObject.transform.FindChild("LevelProgressBar").GetComponent<UIProgressBar>();
        levelNumber = gameObject.transform.FindChild("LevelProgressBar/LevelNumber").GetComponent<UILabel>();
        
        // The header starts fully transparent and the bar starts empty, so nothing shows before
        // the first ComeIn chain.
        left.alpha = 0;
		right.alpha = 0;
		playerNameContainer.alpha = 0;
		cash.alpha = 0;
		currency.alpha = 0;
        levelProgressBarWidget.alpha = 0;
        levelProgressBar.value = 0;

        mainWidget = gameObject.GetComponent<UIWidget> ();
		mainWidget.alpha = 0;
		// NGUI calls this whenever the root widget's dimensions change, including the first
		// layout. That call is what enables pending requests.
		mainWidget.onChange = DimensionsChanged;

        // Shows the stored level until SetLevel replaces the text.
        levelNumber.text = Profile.Instance.data.playerLevel.ToString();
    }
	
	
	/// <summary>
	/// Copies each "In" placeholder's position and size onto its visible piece, so the pieces rest
	/// in the layout computed for the current screen.
	/// </summary>
	private void DimensionsChanged ()
	{
		left.SetRect (leftIn.transform.localPosition.x, leftIn.transform.localPosition.y, leftIn.localSize.x, leftIn.localSize.y);
		right.SetRect (rightIn.transform.localPosition.x, rightIn.transform.localPosition.y, rightIn.localSize.x, rightIn.localSize.y);
		whiteLine.SetRect (whiteLineIn.transform.localPosition.x, whiteLineIn.transform.localPosition.y, whiteLineIn.localSize.x, whiteLineIn.localSize.y);
		redLine.SetRect (redLineIn.transform.localPosition.x, redLineIn.transform.localPosition.y, redLineIn.localSize.x, redLineIn.localSize.y);
		grayLine.SetRect (grayLineIn.transform.localPosition.x, grayLineIn.transform.localPosition.y, grayLineIn.localSize.x, grayLineIn.localSize.y);
		optionsButton.SetRect (optionsButtonIn.transform.localPosition.x, optionsButtonIn.transform.localPosition.y, optionsButtonIn.localSize.x, optionsButtonIn.localSize.y);
		isDimensionsChanged = true;
	}
	
	
	/// <summary>
	/// Plays the sound even when the chain is later dropped because another chain is running.
	/// </summary>
	public void ComeIn (bool now = false)
	{
        SoundManager.PlayGuiGoOutSound(2);
		
		action = eActions.ComeIn;
		startWhenPossible = true;
		if (isDimensionsChanged)
			Step1 ();
	}



    /// <summary>
    /// Starts from what the bar shows now, so a second call while the bar is moving begins from its
    /// current partial value, with a step of its own.
    /// </summary>
    public void SetLevelBar (float value)
    {
        levelBarValue = levelProgressBar.value;
        levelBarNewValue = value;
        changeStep = 0f;
        animLevelProgress = true;
        Logger.Log("AnimLevel");
    }

    public void SetLevel(string levelNumberText)
    {
        levelNumber.text = levelNumberText;
    }

    public void SetOptionIcon (bool needGameIcon)
	{
		if(needGameIcon)
			optionsIcon.spriteName = "menu_content_options_icon_gamecenter";
		else
			optionsIcon.spriteName = "ingame_icon_options";
    }
	
	
	public void GoOut (bool now = false)
	{
		action = eActions.GoOut;
		startWhenPossible = true;
		if (isDimensionsChanged)
			ReverseStep1 ();
	}
	
	public void ComeInOptionButton(bool now = false)
	{
		action = eActions.ComeInOptionBTN;
		startWhenPossible = true;
		
		if (isDimensionsChanged)
			OptionStep1 ();
	}
	
	public void GoOutOptionButton(bool now = false)
	{
		action = eActions.GoOutOptionBTN;
		startWhenPossible = true;
		
		if (isDimensionsChanged)
			ReverseOptionStep1 ();
	}
	
	private void OptionStep1 ()
	{
		// The pending flag is cleared before the busy check, so a request made during another
		// chain is discarded rather than retried.
		startWhenPossible = false;
		if (isAnimating)
			return;
		isAnimating = true;
		
		TweenPosition tween = TweenPosition.Begin (optionsButton.gameObject, 0.6f / optionAnimSpeed, optionsButtonIn.transform.localPosition);
		// The one-shot listener is removed after it fires. The option-button slide ends in Step6,
		// which also runs the finish callbacks and refreshes the level bar.
		EventDelegate.Add (tween.onFinished, Step6, true);
	}
	
	private void ReverseOptionStep1 ()
	{
		startWhenPossible = false;
		if (isAnimating)
			return;
		isAnimating = true;
		
		TweenPosition tween = TweenPosition.Begin (optionsButton.gameObject, 0.6f / optionAnimSpeed, optionsButtonOut.transform.localPosition);
		EventDelegate.Add (tween.onFinished, ReverseStep6, true);
	}
	
	
	
	private void Step1 ()
	{
		startWhenPossible = false;
		if (isAnimating)
			return;
		isAnimating = true;
		
		playerNameContainer.alpha = 0;
		cash.alpha = 0;
		currency.alpha = 0;
		whiteLine.alpha = 0;
		redLine.alpha = 0;
		grayLine.alpha = 0;
		optionsButton.alpha = 0;
		// The whole header widget fades in over 2/speed seconds, e.g. 2 s at speed 1, while its
		// inner pieces stay hidden. The pieces appear only in later steps.
		TweenAlpha tween = TweenAlpha.Begin (this.gameObject, 2.0f / speed, 1.0f);
		EventDelegate.Add (tween.onFinished, Step2, true);
	}
	
	private void Step2 ()
	{
		
		// Pieces snap to their off-screen "Out" positions before becoming visible, so each one
		// slides in from outside.
		left.transform.localPosition = leftOut.transform.localPosition;
		right.transform.localPosition = rightOut.transform.localPosition;
		whiteLine.transform.localPosition = whiteLineOut.transform.localPosition;
		redLine.transform.localPosition = redLineOut.transform.localPosition;
		grayLine.transform.localPosition = grayLineOut.transform.localPosition;
		optionsButton.transform.localPosition = optionsButtonOut.transform.localPosition;
		
		left.alpha = 1;
		right.alpha = 1;
		
		TweenPosition.Begin (left.gameObject, 0.4f / speed, leftIn.transform.localPosition);
		TweenPosition tween = TweenPosition.Begin (right.gameObject, 0.4f / speed, rightIn.transform.localPosition);
		// The left and right slides have the same duration, so the chain waits only on the right
		// one.
		EventDelegate.Add (tween.onFinished, Step3, true);
	}
	
	private void Step3 ()
	{
		TweenAlpha.Begin (playerNameContainer.gameObject, 0.4f / speed, 1);
		TweenAlpha.Begin (cash.gameObject, 0.4f / speed, 1);
		whiteLine.alpha = 1;
		TweenPosition.Begin (whiteLine.gameObject, 0.6f / speed, whiteLineIn.transform.localPosition);

		// The chain continues after the shortest tween (0.3 s). The name, cash and white-line
		// tweens are still running when Step4 starts, so the steps overlap.
		TweenAlpha tween = TweenAlpha.Begin (currency.gameObject, 0.3f / speed, 1);
		EventDelegate.Add (tween.onFinished, Step4, true);
	}
	
	private void Step4 ()
	{
		
		redLine.alpha = 1;
		optionsButton.alpha = 1;
		
		TweenPosition.Begin (optionsButton.gameObject, 0.6f / speed, optionsButtonIn.transform.localPosition);
		TweenPosition tween = TweenPosition.Begin (redLine.gameObject, 0.4f / speed, redLineIn.transform.localPosition);
		EventDelegate.Add (tween.onFinished, Step5, true);
	}
	
	private void Step5 ()
	{
		grayLine.alpha = 1;
        TweenAlpha.Begin(levelProgressBarWidget.gameObject, 0.3f / speed, 1);
		TweenPosition tween = TweenPosition.Begin (grayLine.gameObject, 0.6f / speed, grayLineIn.transform.localPosition);
		EventDelegate.Add (tween.onFinished, Step6, true);
	}
	
	private void Step6 ()
	{
		// onFinishedAnimation is never set to null in this class, so this check only matters if
		// outside code assigns null to the public field.
		if (onFinishedAnimation != null)
		{
			EventDelegate.Execute (onFinishedAnimation);
			// Replacing the list makes each callback run once per finished chain.
			onFinishedAnimation = new List<EventDelegate> ();
		}
		isAnimating = false;
		
        // Progress is missions done divided by the missions needed for the next level. For
        // example, 3 of 10 gives 0.3, and Update then animates the bar to that value.
        SetLevelBar((float)Profile.Instance.data.completedMissionsCount / Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel));
        SetLevel(Profile.Instance.data.playerLevel.ToString());
    }
	
	
	/// <summary>
	/// Ends the exit chain and the option-button exit path. Unlike Step6, it leaves the level bar
	/// alone.
	/// </summary>
	private void ReverseStep6 ()
	{
		if (onFinishedAnimation != null)
		{
			EventDelegate.Execute (onFinishedAnimation);
			onFinishedAnimation = new List<EventDelegate> ();
		}
		isAnimating = false;
	}
	
	private void ReverseStep5 ()
	{
		left.alpha = 0;
		right.alpha = 0;
		// The side panels are hidden outright, then the whole widget fades out, and the chain ends
		// in ReverseStep6.
		TweenAlpha tween = TweenAlpha.Begin (this.gameObject, 0.5f / speed, 0);
		EventDelegate.Add (tween.onFinished, ReverseStep6, true);
	}
	
	private void ReverseStep4 ()
	{
		whiteLine.alpha = 0;
		TweenPosition.Begin (left.gameObject, 0.4f / speed, leftOut.transform.localPosition);
		TweenPosition tween = TweenPosition.Begin (right.gameObject, 0.4f / speed, rightOut.transform.localPosition);
		EventDelegate.Add (tween.onFinished, ReverseStep5, true);
	}
	
	private void ReverseStep3 ()
	{
		redLine.alpha = 0;
		optionsButton.alpha = 0;
		
		TweenAlpha.Begin (playerNameContainer.gameObject, 0.4f / speed, 0);
		TweenAlpha.Begin (cash.gameObject, 0.4f / speed, 0);
		TweenPosition.Begin (whiteLine.gameObject, 0.6f / speed, whiteLineOut.transform.localPosition);
		TweenAlpha tween = TweenAlpha.Begin (currency.gameObject, 0.3f / speed, 0);
		EventDelegate.Add (tween.onFinished, ReverseStep4, true);
	}
	
	private void ReverseStep2 ()
	{
		grayLine.alpha = 0;
		TweenPosition.Begin (optionsButton.gameObject, 0.6f / speed, optionsButtonOut.transform.localPosition);
		TweenPosition tween = TweenPosition.Begin (redLine.gameObject, 0.4f / speed, redLineOut.transform.localPosition);
		EventDelegate.Add (tween.onFinished, ReverseStep3, true);
	}
	
	/// <summary>
	/// The exit chain mirrors the entrance in reverse order: the gray line and bar first, then the
	/// red line and options button, then the name, cash and white line, then the side panels, then
	/// the root fade.
	/// </summary>
	private void ReverseStep1 ()
	{
		
		startWhenPossible = false;
		if (isAnimating)
			return;
		isAnimating = true;

        TweenAlpha.Begin(levelProgressBarWidget.gameObject, 0.3f / speed, 0);
        TweenPosition tween = TweenPosition.Begin (grayLine.gameObject, 0.6f / speed, grayLineOut.transform.localPosition);
		EventDelegate.Add (tween.onFinished, ReverseStep2, true);
	}
	
	
	
	// Update is called once per frame
	void Update ()
	{
		// Retries the stored request every frame until layout is known. The first step clears the
		// pending flag even when it bails out because a chain is busy.
		if (isDimensionsChanged && startWhenPossible)
		{
			switch (action)
			{
				case eActions.ComeIn:
					Step1 ();
					break;
				case eActions.GoOut:
					ReverseStep1 ();
					break;
				case eActions.ComeInOptionBTN:
					OptionStep1 ();
					break;
				case eActions.GoOutOptionBTN:
					ReverseOptionStep1 ();
					break;
			}
		}

        if (animLevelProgress)
        {
            // A tolerance of 0.01 stops the loop even when the fixed step does not land exactly on
            // the target.
            if( Mathf.Abs( levelBarValue - levelBarNewValue) > 0.01 )
            {
                if (changeStep == 0f)
                {
                    // The step is computed once per animation. For example, moving from 0.2 to 0.7
                    // gives 0.5 / 20 = 0.025 per frame, so the bar arrives in about 20 frames.
                    changeStep = (levelBarNewValue - levelBarValue) / TWEEN_DURATION_IN_FRAMES;
                }
                levelBarValue = levelBarValue + changeStep;
                levelProgressBar.value = levelBarValue;
            }
            else
            {
                // Snaps to the exact target and resets the step to 0, so the next SetLevelBar
                // computes a fresh step.
                levelBarValue = levelBarNewValue;
                levelProgressBar.value = levelBarValue;
                changeStep = 0f;
                animLevelProgress = false;
            }
        }
	}
}
