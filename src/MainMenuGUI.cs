/*
 * Runs the car-selection main menu. It finds NGUI widgets under its own transform by fixed paths,
 * and it reads and writes the player's profile for coins, owned cars, tuning levels, paint jobs
 * and colours. Each panel animation is tracked by keeping that panel's finish-delegate list in the
 * static animationLists. A list empties when its one-shot AnimFinish fires, and isRunningAnimation
 * gates taps and Update's deferred action on that. Purchases go through one shared popup: a tap
 * handler checks price and coins, records productTypeForBuy and calls OpenPopup, and BuyConfirmBuy
 * or BuyConfirmCancel later acts on that field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class MainMenuGUI : MonoBehaviour
{
	public GameObject BaseWindow;
	public GameObject MenuButtons;
	public GameObject PlayerNameLabel;
	public UITexture PlayerPicture;
	public UISprite ShopIcon;
	public UILabel playerLevelLabel;
	public UIProgressBar levelBar;
	/// <summary>
	/// Shows the coin total. Every write to it is wrapped in a null check, so the menu still runs
	/// when this label is not assigned in the Inspector.
	/// </summary>
	public UILabel Pot;
	/// <summary>
	/// Shared confirmation popup for every product. Each tap handler overwrites its title,
	/// description and price before calling OpenPopup.
	/// </summary>
	public BuyPopUpAnim buypopupAnim;
	public MainMenuWidgetController mainWidgetController;
	public UILabel reputation;
	public UILabel engineDescription;
	public UILabel runningGearDescription;
	public UILabel bodyDescription;

	/// <summary>
	/// Found by type in Start. It receives the index range for engine, body and running gear at
	/// slots 0, 1 and 2.
	/// </summary>
	private MainMenuTuningBarAnimation tuningBars;
	private CarTuning selectedCarTuning;
	private GameObject purchaseCarButton;
	private UILabel carNameLabel;
	private UILabel carTierLabel;
	/// <summary>
	/// Created in Start from this transform. It is a plain object, so Update ticks it by hand each
	/// frame.
	/// </summary>
	private CarSelection carselection;
	/// <summary>
	/// True while the selected car is not owned. The three tuning tap handlers return without
	/// opening the popup while it is set.
	/// </summary>
	private bool car_purchase_mode;
	private CarTuningContainerAnim carTuningContainerAnim;
	private CarTuningBarAnim engineTuningBarAnim;
	private CarTuningBarAnim runningGearTuningBarAnim;
	private CarTuningBarAnim bodyTuningBarAnim;
	/// <summary>
	/// Action that Update performs once no tracked animation is running. None means nothing is
	/// pending.
	/// </summary>
	private GUIActions nextGUIAction;
	/// <summary>
	/// Paint job index that BuyConfirmCancel puts back on the car when a paint-job purchase is
	/// cancelled.
	/// </summary>
	private int usedPaintJobBeforeBuyPopup;
	private GameObject scrollView;
	/// <summary>
	/// What the open popup is selling. The tap handlers set it just before OpenPopup, and
	/// BuyConfirmBuy and BuyConfirmCancel read it.
	/// </summary>
	private eProductTypes productTypeForBuy;
	private Paginator paginator;
	/// <summary>
	/// Number of tuning bars whose hide-signs animation has not yet finished. CarSelected raises it
	/// to 3 and ShowSigns counts it down.
	/// </summary>
	private int runningSignsAnimation;
	private MainMenuPlusController menuPlusController;
	public Menu3DCaneraParams menu3DCaneraParams;
	/// <summary>
	/// Handle of the delayed plus-panel hide started by OpenPopup, so BuyConfirmCancel can stop it.
	/// </summary>
	private Coroutine hideUpgradeCoroutine;
	public bool animations = true;
	/// <summary>
	/// Four paint buttons. Indexes 0 to 3 match the profile's paint_jobs flags and its
	/// selected_paint_job value.
	/// </summary>
	private UILabel[] paintPrices = new UILabel[4];
	private UISprite[] paintPreviews = new UISprite[4];
	/// <summary>
	/// Nine colour swatches. Swatch i is painted with selectedCarTuning.carColors[i].
	/// </summary>
	private UISprite[] carColorSprites = new UISprite[9];
	private UISprite[] carColorFrames = new UISprite[9];
	/// <summary>
	/// Escape quits only while this is true. switchOtherPanel clears it and
	/// switchOtherPanelToMainMenu sets it again.
	/// </summary>
	private bool activeMainMenu = true;
	/// <summary>
	/// Label gradients: red marks a price the player cannot afford, and orange marks an affordable
	/// price or an owned item.
	/// </summary>
	private Color gradientTop_Red = new Color(1f, 0.48235294f, 0.48235294f);
	private Color gradientBottom_Red = new Color(1f, 0f, 0f);
	private Color gradientTop_Orange = new Color(1f, 0.85882354f, 0.24313726f);
	private Color gradientBottom_Orange = new Color(1f, 0.4509804f, 0f);
	private bool comeInAndGoOutSound = true;
	/// <summary>
	/// Cleared on the first frame with no tracked animation running; the paginator is then sent to
	/// page 0 exactly once.
	/// </summary>
	private bool pageAnimation = true;

	/// <summary>
	/// DoNothing is not None. Update has no case for it, so when animations go idle it is only
	/// reset to None and car touch is not turned back on.
	/// </summary>
	private enum GUIActions
	{
		None = 0,
		OpenMainAfterMission = 1,
		DoNothing = 2,
		EnableCarSelector = 3,
		EnableCarSelectorAndFlashEngine = 4,
		EnableCarSelectorAndFlashRunningGear = 5,
		EnableCarSelectorAndFlashBody = 6,
	}

	/// <summary>
	/// Paintjob1 to Paintjob4 map to buyPaintjob(1) to buyPaintjob(4), and to profile paint-job
	/// indexes 0 to 3.
	/// </summary>
	private enum eProductTypes
	{
		Car = 0,
		Engine = 1,
		RunningGear = 2,
		Body = 3,
		Paintjob1 = 4,
		Paintjob2 = 5,
		Paintjob3 = 6,
		Paintjob4 = 7,
	}

	#region UNITY_METHODS
	
	/// <summary>
	/// Resolves widget references by fixed hierarchy paths. If a child is renamed or moved,
	/// FindChild returns null and the chained GetComponent call throws. animationLists is replaced
	/// here, which drops any lists tracked by an earlier menu instance.
	/// </summary>
	void Awake ()
	{
		animationLists = new List <List<EventDelegate>>();
		NGUITools.SetActive(BaseWindow, true);
		NGUITools.SetActive(MenuButtons, true);
		
		engineTuningBarAnim = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarTuningContainer/"+"Engine").GetComponent <CarTuningBarAnim> ();
		runningGearTuningBarAnim  = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarTuningContainer/"+"RunningGear").GetComponent <CarTuningBarAnim> ();
		bodyTuningBarAnim   = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarTuningContainer/"+"Body").GetComponent <CarTuningBarAnim> ();
		
		carTuningContainerAnim = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarTuningContainer").GetComponent<CarTuningContainerAnim>();

		// Assigned here even though the field is public, so the first Menu3DCaneraParams found in
		// the scene replaces any Inspector value.
		menu3DCaneraParams =  FindObjectOfType<Menu3DCaneraParams>();

		if (Pot)
			Pot.text = Profile.Data.total.coins.ToString();
		
		scrollView = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View").gameObject;
		paginator = scrollView.GetComponent<Paginator>();

		PlayerNameLabel.GetComponent<UILabel>().text = Profile.Instance.data.playerAlias.ToUpperInvariant();
		
		// The static flag makes the analytics session start only once per process, even when the
		// menu loads again.
		if (!isFlurryInitialized) {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
			isFlurryInitialized = true;
		}
	}

    /// <summary>
    /// Static, so the flag outlives this component when the menu is destroyed and recreated.
    /// </summary>
    private static bool isFlurryInitialized = false;
	
    /// <summary>
    /// Each entry is an animation's onFinished delegate list. NGUI removes a one-shot delegate
    /// after it runs, so an entry with Count 0 means that animation has ended.
    /// </summary>
    static List <List<EventDelegate>> animationLists = new List<List <EventDelegate>>();

    /// <summary>
    /// Raised with the current car whenever the selection or its tuning changes. The empty lambda
    /// lets it be invoked safely when nothing has subscribed.
    /// </summary>
    static public System.Action<CarTuning> selectedCarEvent = (a) => { };
	
	/// <summary>
	/// Builds the selection model and widget caches, resets the tuning, paint and colour displays,
	/// and then starts every panel's come-in animation, tracking each finish list in
	/// animationLists.
	/// </summary>
	void Start ()
	{
		menuPlusController = GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>();

		// The selection is created before the reset calls below, because ResetTuningSliders reads
		// carselection.tuning_manager.
		carselection = new CarSelection(transform);
		carselection.CarSelectedEvent += CarSelected;
		// The car is faded out here and faded back in at the end of Start, after all panel
		// animations have been started.
		carselection.FadeTo(CarSelection.animActions.FadeOut, true);

		tuningBars = FindObjectOfType<MainMenuTuningBarAnimation>();
		
		// selectedCarTuning must be set before the reset calls and Refresh, since all of them read
		// its ID and prices.
		selectedCarTuning = Profile.Instance.selectedCar.GetComponent<CarTuning>();

        selectedCarEvent(selectedCarTuning);
		
		purchaseCarButton = transform.FindChild("Main Widget/CarContainer/CarViewContainer/PurchaseCar").gameObject;
		carNameLabel = transform.FindChild("Main Widget/CarContainer/CarViewContainer/CarNameConatiner/CarName").GetComponent<UILabel>();
		carTierLabel = transform.FindChild("Main Widget/CarContainer/CarViewContainer/CarNameConatiner/CarTier").GetComponent<UILabel>();
		
		// Caches the price label and preview sprite of PaintButton1 to PaintButton4 at indexes 0
		// to 3.
		for (int i = 0; i < 4; i++)
		{
			paintPrices[i] = transform.FindChild ("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarPaintContainer").FindChild("PaintButton" + (i+1).ToString()).FindChild("BG/Price").GetComponent<UILabel>();
			paintPreviews[i] = transform.FindChild ("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarPaintContainer").FindChild("PaintButton" + (i+1).ToString()).FindChild("BG/PaintPreviewFrame/PaintPreview").GetComponent<UISprite>();
		}
		
		// Caches the sprite and frame of Color1 to Color9 at indexes 0 to 8.
		for (int i = 0; i < 9; i++)
		{
			carColorSprites[i] = transform.FindChild ("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarColorContainer").FindChild("Color"+(i+1).ToString()).FindChild("ColorSprite").GetComponent<UISprite>();
			carColorFrames[i] = transform.FindChild ("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarColorContainer").FindChild("Color"+(i+1).ToString()).FindChild("ColorForeGround").GetComponent<UISprite>();
		}
		
		#region RESET
		// Needs the caches filled above, because these methods index paintPrices, paintPreviews,
		// carColorSprites and carColorFrames.
		ResetTuningSliders ();
		ResetPaintJobs ();
		ResetCarColors ();
		#endregion
		
		//Set shop icon
		ShopIcon.spriteName = "menu_bottom_icon_moregames";
		
		SoundManager.PlayGuiComeInSound(1);
		
		//Turn off touch on carselection
		carselection.SetTouchable(false);
		
        // Combined with the touch lock above, this delays car swiping until Update finds every
        // come-in animation finished.
        nextGUIAction = GUIActions.EnableCarSelector;
		
		#region SHOW GUIS
		mainWidgetController.ShowWidget();
		
		// Each block starts a panel's come-in, tracks its finish list and adds a one-shot
		// AnimFinish, so the list empties when that animation ends.
		HeaderContainerAnim headerAnim = transform.FindChild("Main Widget/HeaderContainer").GetComponent<HeaderContainerAnim>();
		headerAnim.ComeIn(false);
		animationLists.Add(headerAnim.onFinishedAnimation);
		EventDelegate.Add(headerAnim.onFinishedAnimation, AnimFinish, true);
		
		CarViewContainerAnim cv = transform.FindChild("Main Widget/CarContainer/CarViewContainer").GetComponent<CarViewContainerAnim>();
		cv.ComeIn(false);
		animationLists.Add(cv.onFinishedAnimation);
		EventDelegate.Add(cv.onFinishedAnimation, AnimFinish, true); 
		
		// The container's own animation is not added to animationLists, so it does not hold back
		// the deferred action.
		carTuningContainerAnim.ComeIn(false);
		
		engineTuningBarAnim.ComeIn(false);
		animationLists.Add(engineTuningBarAnim.onFinishedAnimation);
		EventDelegate.Add(engineTuningBarAnim.onFinishedAnimation, AnimFinish, true); 
		
		runningGearTuningBarAnim.ComeIn(false);
		animationLists.Add(runningGearTuningBarAnim.onFinishedAnimation);
		EventDelegate.Add(runningGearTuningBarAnim.onFinishedAnimation, AnimFinish, true); 
		
		bodyTuningBarAnim.ComeIn(false);
		animationLists.Add(bodyTuningBarAnim.onFinishedAnimation);
		EventDelegate.Add(bodyTuningBarAnim.onFinishedAnimation, AnimFinish, true); 
		
		//UPPER CONTAINER
		CarPaintContainerAnim paintContainerAnim = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarPaintContainer").GetComponent<CarPaintContainerAnim>();
		EventDelegate.Add(paintContainerAnim.onFinishedAnimation, AnimFinish, true); 
		paintContainerAnim.ComeIn(true);
		animationLists.Add(paintContainerAnim.onFinishedAnimation);
		
		CarColorContainerAnim colorContainerAnim = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarColorContainer").GetComponent<CarColorContainerAnim>();
		EventDelegate.Add(colorContainerAnim.onFinishedAnimation, AnimFinish, true); 
		colorContainerAnim.ComeIn(true);
		animationLists.Add(colorContainerAnim.onFinishedAnimation);
		
		EventDelegate.Add(paginator.onFinishedAnimation, AnimFinish, true);
		paginator.ComeIn(false);
		animationLists.Add(paginator.onFinishedAnimation);
		#endregion
		
		carselection.FadeTo(CarSelection.animActions.FadeIn, false);
		
		MissionContainer.UpdateMissions(true);
		
		if (comeInAndGoOutSound)
           SoundManager.PlayGuiComeInSound(1);
		
		activeMainMenu = true;

		SoundManager.Play("music menu loop");
        // Runs last, so labels, coins and the tutorial flag reflect the profile after all setup is
        // done.
        Refresh();
	}

	/// <summary>
	/// Polls every frame instead of waiting on callbacks. Once isRunningAnimation is false it
	/// performs the one-time page reset and any pending nextGUIAction.
	/// </summary>
	void Update()
	{
		if (pageAnimation && !isRunningAnimation ())
		{
			// after all animations, if animation is allowed turn of scroll view animation
			pageAnimation = false;
			paginator.selectPage0 ();
		}
		
		//Logic (waitless approach) for animation launch from derrived classes
		if (nextGUIAction != GUIActions.None && !isRunningAnimation())
		{
			bool resetActions = true;
			// For a flash case the action becomes DoNothing and is kept, and the flash's finish
			// list is tracked. When the flash ends, the next pass finds no matching case and
			// clears the action to None. For example, after an engine buy, touch turns on, the
			// engine's last sign flashes, and then the action settles to None.
			switch (nextGUIAction)
			{
			case GUIActions.EnableCarSelector:
				carselection.SetTouchable(true);
				break;
			case GUIActions.EnableCarSelectorAndFlashEngine:
				carselection.SetTouchable(true);
                nextGUIAction = GUIActions.DoNothing;
				EventDelegate.Add(engineTuningBarAnim.onFinishedFlashAnimation, AnimFinish, true); 
				engineTuningBarAnim.FlashLastSign(0);
				animationLists.Add(engineTuningBarAnim.onFinishedFlashAnimation);
				resetActions = false;
				break;
			case GUIActions.EnableCarSelectorAndFlashRunningGear:
				carselection.SetTouchable(true);
                nextGUIAction = GUIActions.DoNothing;
				EventDelegate.Add(runningGearTuningBarAnim.onFinishedFlashAnimation, AnimFinish, true); 
				runningGearTuningBarAnim.FlashLastSign(0);
				animationLists.Add(runningGearTuningBarAnim.onFinishedFlashAnimation);
				resetActions = false;
				break;
			case GUIActions.EnableCarSelectorAndFlashBody:
				carselection.SetTouchable(true);
                nextGUIAction = GUIActions.DoNothing;
				EventDelegate.Add(bodyTuningBarAnim.onFinishedFlashAnimation, AnimFinish, true); 
				bodyTuningBarAnim.FlashLastSign(0);
				animationLists.Add(bodyTuningBarAnim.onFinishedFlashAnimation);
				resetActions = false;
				break;
			}
			if (resetActions)
				nextGUIAction = GUIActions.None;
		}

		// Unity reports the Android back key as Escape, so pressing back quits the app only while
		// the main menu is the active panel.
		if(activeMainMenu)
		{
			if(Input.GetKeyDown (KeyCode.Escape)) {
				Logger.Log ("Aplication quit.");
				Application.Quit();
			} 
		}
		if(carselection != null)
		{
			// carselection is null only until Start has run.
			carselection.Update();
		}
	}
	#endregion
	
	#region Derrived event handlers
	/// <summary>
	/// Does nothing itself. It is registered one-shot on finish lists, and its removal after firing
	/// is what empties the list that isRunningAnimation checks.
	/// </summary>
	void AnimFinish()
	{
	}
	#endregion
	
	#region Public GUI Methods
    /// <summary>
    /// The base tier is the car ID divided by ten, plus the profile's tierIncrement when the car is
    /// owned. Example: ID 31 gives tier 3, and with tierIncrement 1 it returns 4. For a car not in
    /// the profile the index fails the range check, so only the base tier is returned.
    /// </summary>
    private int GetSelectedCarActualTier()
    {
        int selectedCarIndex = Profile.Instance.data.playerCars.GetIndex(selectedCarTuning.ID);
        int carTier = selectedCarTuning.ID / 10;
        int tierUpgrade = 0;

        if (Profile.Instance.data.playerCars.cars.Length > selectedCarIndex && selectedCarIndex > -1)
            if (Profile.Instance.data.playerCars.cars[selectedCarIndex] != null)
                tierUpgrade = Profile.Instance.data.playerCars.cars[selectedCarIndex].tierIncrement;

        return tierUpgrade + carTier;
    }

    /// <summary>
    /// Rewrites the header labels, coins, gold and tuning descriptions from the profile and
    /// localization, notifies subscribers, and recomputes the tutorial flag. It does not touch the
    /// sliders, paints or colours, so callers pair it with the reset methods.
    /// </summary>
    public void Refresh ()
	{
        carNameLabel.text = GetSelectedCarActualTier() + Localization.Get ("MainMenuPanel.Bonus Label");
		carTierLabel.text = Localization.Get ("MainMenuPanel.CarTier")+ GetSelectedCarActualTier ();

		reputation.text = "§" + Profile.Instance.data.currentGold;
		
		engineDescription.text = Localization.Get ("MainMenuPanel.Engine Description label");
		runningGearDescription.text = Localization.Get ("MainMenuPanel.Running Description label");
		bodyDescription.text = Localization.Get ("MainMenuPanel.Boody Description label");
		
		// MakePixelPerfect resizes each label to its new localized text.
		engineDescription.MakePixelPerfect();
		runningGearDescription.MakePixelPerfect();
		bodyDescription.MakePixelPerfect();
		
		if (Pot)
			Pot.text = Profile.Instance.data.total.coins.ToString();
		
        selectedCarEvent(selectedCarTuning);
        
		#region NEW USER TUTORIAL
		// Sets nextTuning only when all four hold: the player can afford a paint job, the flag is
		// not already set, the car is owned, and its swipe tutorial is not recorded. Any other
		// combination clears the flag.
		if (Profile.Instance.data.total.coins >= selectedCarTuning.CarPaintjobPrice &&
			! Profile.Instance.data.tutorialData.nextTuning &&
			Profile.Instance.data.playerCars.HasCar(selectedCarTuning.ID) &&
			! Profile.Instance.data.tutorialData.successTuningSwipe.Contains(selectedCarTuning.ID))
		{
			Profile.Instance.data.tutorialData.nextTuning = true;
		}
		else
			Profile.Instance.data.tutorialData.nextTuning = false;
		#endregion
	}
	
	/// <summary>
	/// Hides the menu so another panel can show. It locks touch, plays go-out animations tracked in
	/// animationLists, and deactivates the current page's containers. switchOtherPanelToMainMenu
	/// reverses these steps for the same page.
	/// </summary>
	public void switchOtherPanel(bool optionsPanel = false)
	{
		activeMainMenu = false;

        // The alpha quad is set to 1 for every panel except options, and
        // switchOtherPanelToMainMenu sets it back to 0.
        if (!optionsPanel)
        {
            menu3DCaneraParams.alphaQuad.material.SetFloat("_Alpha", 1);
        }

		carselection.SetTouchable(false);
		paginator.SetTouchable(false);
		mainWidgetController.HideWidget();
		menuPlusController.HidePanel ();
		
		HeaderContainerAnim headerAnim = transform.FindChild("Main Widget/HeaderContainer").GetComponent<HeaderContainerAnim>();
		EventDelegate.Add(headerAnim.onFinishedAnimation, AnimFinish, true); 
		headerAnim.GoOutOptionButton(false);
		animationLists.Add(headerAnim.onFinishedAnimation);
		
		CarViewContainerAnim cv = transform.FindChild("Main Widget/CarContainer").Find ("CarViewContainer").GetComponent<CarViewContainerAnim>();
		EventDelegate.Add(cv.onFinishedAnimation, AnimFinish, true); 
		cv.GoOut(false);
		animationLists.Add(cv.onFinishedAnimation);
		
		// Page 0 holds the tuning bars, page 1 the paint buttons and page 2 the colour swatches.
		// Only the visible page's objects are deactivated.
		switch (Paginator.GetActualPage())
		{
		case 0:
			carTuningContainerAnim.gameObject.SetActive(false);
			
			engineTuningBarAnim.gameObject.SetActive(false);
			
			runningGearTuningBarAnim.gameObject.SetActive(false);
			
			bodyTuningBarAnim.gameObject.SetActive(false);
			break;
		case 1:
			CarPaintContainerAnim cpc = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarPaintContainer").GetComponent<CarPaintContainerAnim>();
			cpc.gameObject.SetActive(false);
			break;
		case 2:
			CarColorContainerAnim ccc = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarColorContainer").GetComponent<CarColorContainerAnim>();
			ccc.gameObject.SetActive(false);
			break;
		}
		
		SoundManager.PlayGuiGoOutSound(1);
		
		paginator.GoOut(false);
		
		animationLists.Add(paginator.onFinishedAnimation);
		EventDelegate.Add(paginator.onFinishedAnimation, AnimFinish, true); 
		
		// Only an unowned car can show the purchase button or the level-unlock notice, so they are
		// hidden only in that case.
		if (!Profile.Instance.data.playerCars.HasCar (selectedCarTuning.ID))
		{
			CarViewContainerAnim cvc = transform.FindChild("Main Widget/CarContainer").Find ("CarViewContainer").GetComponent<CarViewContainerAnim>();
			cvc.HideLevelUnlock();
			if (cvc.isPurchaseButtonVisible)
			{
				EventDelegate.Add(cvc.onFinishedAnimationPB, AnimFinish, true); 
				cvc.GoOutPurchaseButton(false);
				animationLists.Add(cvc.onFinishedAnimationPB);
			}
		}

		menuPlusController.HidePanel ();
	}
	
	/// <summary>
	/// Brings the menu back. Car touch stays off, and EnableCarSelector waits in nextGUIAction
	/// until the come-in animations end.
	/// </summary>
	public void switchOtherPanelToMainMenu()
	{
		menuPlusController.ShowPanel ();

		activeMainMenu = true;

        menu3DCaneraParams.alphaQuad.material.SetFloat("_Alpha", 0);

		SoundManager.PlayGuiComeInSound(1);
		carselection.SetTouchable(false);
        nextGUIAction = GUIActions.EnableCarSelector;
		
		mainWidgetController.ShowWidget();
		
		HeaderContainerAnim headerAnim = transform.FindChild("Main Widget/HeaderContainer").GetComponent<HeaderContainerAnim>();
		EventDelegate.Add(headerAnim.onFinishedAnimation, AnimFinish, true); 
		headerAnim.ComeInOptionButton(false);
		animationLists.Add(headerAnim.onFinishedAnimation);
		
		CarViewContainerAnim cv = transform.FindChild("Main Widget/CarContainer").Find ("CarViewContainer").GetComponent<CarViewContainerAnim>();
		EventDelegate.Add(cv.onFinishedAnimation, delegate() { AnimFinish(); }, true); 
		cv.ComeIn(false);
		animationLists.Add(cv.onFinishedAnimation);
		
		switch (Paginator.GetActualPage())
		{
		case 0:
			carTuningContainerAnim.gameObject.SetActive(true);
			
			engineTuningBarAnim.gameObject.SetActive(true);
			
			runningGearTuningBarAnim.gameObject.SetActive(true);
			
			bodyTuningBarAnim.gameObject.SetActive(true);
			break;
		case 1:
			CarPaintContainerAnim cpc = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarPaintContainer").GetComponent<CarPaintContainerAnim>();
			cpc.gameObject.SetActive(true);
			break;
		case 2:
			CarColorContainerAnim ccc = transform.FindChild("Main Widget/CarContainer/ScrollViewContainer/Scroll View/CarColorContainer").GetComponent<CarColorContainerAnim>();
			ccc.gameObject.SetActive(true);
			break;
		}
		
		paginator.ComeIn(false);
		EventDelegate.Add(paginator.onFinishedAnimation, AnimFinish, true); 
		
		if (!Profile.Instance.data.playerCars.HasCar (selectedCarTuning.ID))
		{
            // The class index is ID / 10 - 1, so ID 31 reads carClasses[2]. Below that class's
            // requiredLevel, the unlock level is shown instead of the purchase button.
            CarClass selectedCarClass = CarClasses.Instance.carClasses[selectedCarTuning.ID / 10 - 1];
            CarViewContainerAnim cvc = transform.FindChild("Main Widget/CarContainer/CarViewContainer").GetComponent<CarViewContainerAnim>();
            if (Profile.Instance.data.playerLevel < selectedCarClass.requiredLevel)
            {
                cvc.ShowLevelUnlock(selectedCarClass.requiredLevel);
            }
            else
            {
                cvc.HideLevelUnlock();
                if (!cvc.isPurchaseButtonVisible)
                {
                    cvc.ComeInPurchaseButton(false);
                    EventDelegate.Add(cvc.onFinishedAnimationPB, AnimFinish, true);
                }
            }
		}
		// The paginator becomes touchable at once, unlike the car selector, which waits for
		// Update.
		paginator.SetTouchable(true);

        selectedCarEvent(selectedCarTuning);
		
		// Reloads labels and the tuning and paint displays from the profile as it stands now.
		Refresh();
		ResetTuningSliders ();
		ResetPaintJobs ();
	}
	
	/// <summary>
	/// Shows coins, the player level, and mission progress toward the next level. The cast makes
	/// the division floating point, so 3 completed of 10 required gives 0.3 instead of integer 0.
	/// </summary>
	public void UpdateMission()
	{
		if (Pot)
		{ 
			Pot.text = Profile.Instance.data.total.coins.ToString();
		}

        playerLevelLabel.text = Profile.Instance.data.playerLevel.ToString();
        levelBar.value = (float)Profile.Instance.data.completedMissionsCount / Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel);
	}
	#endregion
	
	#region Animations
	/// <summary>
	/// Static, so any caller can gate input on it. When
	/// OldMainWidgetAnimationController.runningAnimation is set it answers false without checking
	/// the lists. Otherwise, any tracked list that still holds a delegate counts as a running
	/// animation. Lists are never removed, so an emptied list stays in place and simply counts as
	/// finished.
	/// </summary>
	public static bool isRunningAnimation()
	{
		if (OldMainWidgetAnimationController.runningAnimation)
			return false;
		
		foreach (List <EventDelegate> l in animationLists)
		{
			if (l.Count > 0)
				return true;
		}
		
		return false;
	}
	#endregion
	
	#region Private GUI Methods
	
	/// <summary>
	/// Handles engine, body and running gear in turn. For each it fetches the index range from the
	/// tuning manager, feeds the bar slot, and sets the price text and colour. When max is
	/// greater than current, an upgrade is offered at the price for level current + 1; otherwise
	/// the bar shows the maximized string. Cars the player does not own get NotAvailable colours.
	/// </summary>
	private void ResetTuningSliders ()
	{
		Logger.Log ("reset tuning sliders");

        int min_range, max, current;
		bool selectedCarOwned = Profile.Instance.data.playerCars.HasCar (selectedCarTuning.ID);

        carselection.tuning_manager.GetTunningIndexRange(TuningType.Engine, selectedCarTuning, out min_range, out max, out current);
        // Engine indexes go to slot 0 raised by one. Body goes to slot 1 unchanged, and running
        // gear goes to slot 2 lowered by three.
        tuningBars.SetRange(min_range+1, max+1, current+1, 0);

        if (selectedCarOwned == true)
        {
			string message = Localization.Get ("MainMenuPanel.Tuning Slider.MAXIMIZED String");
			int price =  TuningPrice.Instance.GetTopSpeedPriceForLevel(current+1);
            if (max > current)
            {
				// The "0,0" format with the is-IS culture groups thousands with a period, so 12500
				// shows as $12.500.
				message = "$" + price.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
            }
            engineTuningBarAnim.SetPrice (message);
			
            if (max > current) // max level not left
            {
				// Example: 900 coins against a price of 1000 gives -100, so the bar turns
				// NotEnoughtMoney. At exactly 1000 coins the difference is 0 and the bar stays
				// Normal.
				if(Profile.Instance.data.total.coins-price < 0)
                	engineTuningBarAnim.SetColors (CarTuningBarAnim.tColors.NotEnoughtMoney);
				else
					engineTuningBarAnim.SetColors (CarTuningBarAnim.tColors.Normal);
            }
            else
                engineTuningBarAnim.SetColors (CarTuningBarAnim.tColors.Maximized);
        }
        else
            engineTuningBarAnim.SetColors(CarTuningBarAnim.tColors.NotAvailable);

        carselection.tuning_manager.GetTunningIndexRange(TuningType.Body, selectedCarTuning, out min_range, out max, out current);
        tuningBars.SetRange(min_range, max, current, 1);
        if (selectedCarOwned == true)
        {
			string message = Localization.Get ("MainMenuPanel.Tuning Slider.MAXIMIZED String");
            int price = TuningPrice.Instance.GetMaxPistonCapacityPriceForLevel(current + 1);
            if (max > current)
            {
				message =  "$" + price.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
            }
            bodyTuningBarAnim.SetPrice (message);
			
			Logger.Log (Localization.Get ("MainMenuPanel.Tuning Slider.Body current String") + ":" + current + "; " + Localization.Get ("MainMenuPanel.Tuning Slider.Max String") + ":" + max);
            if (max > current) // max level not left
            {
				if(Profile.Instance.data.total.coins-price < 0)
                	bodyTuningBarAnim.SetColors (CarTuningBarAnim.tColors.NotEnoughtMoney);
				else
					bodyTuningBarAnim.SetColors (CarTuningBarAnim.tColors.Normal);
            }
            else
                bodyTuningBarAnim.SetColors (CarTuningBarAnim.tColors.Maximized);
        }
        else
            bodyTuningBarAnim.SetColors(CarTuningBarAnim.tColors.NotAvailable);


        carselection.tuning_manager.GetTunningIndexRange(TuningType.RunningGear, selectedCarTuning, out min_range, out max, out current);
        tuningBars.SetRange(min_range - 3, max - 3, current - 3, 2);
        if (selectedCarOwned == true)
        {
			string message = Localization.Get ("MainMenuPanel.Tuning Slider.MAXIMIZED String");
            int price = TuningPrice.Instance.GetMaxTurnAnglePriceForLevel(current + 1);
            if (max > current)
            {
				message = "$" + price.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
            }
            runningGearTuningBarAnim.SetPrice (message);
            if (max > current) // max level not left
            {
				if(Profile.Instance.data.total.coins-price < 0)
                	runningGearTuningBarAnim.SetColors (CarTuningBarAnim.tColors.NotEnoughtMoney);
				else
					runningGearTuningBarAnim.SetColors (CarTuningBarAnim.tColors.Normal);
            }
            else
                runningGearTuningBarAnim.SetColors (CarTuningBarAnim.tColors.Maximized);
        }
        else
            runningGearTuningBarAnim.SetColors(CarTuningBarAnim.tColors.NotAvailable);
    }
	
	/// <summary>
	/// For an unowned car, every button shows the price, in red if unaffordable, and the method
	/// returns before SelectPaint. For an owned car, it reapplies the stored paint job and then
	/// labels each button Equipped, Use for paint jobs already bought, or the price.
	/// </summary>
	private void ResetPaintJobs ()
	{
		int playerCarIndex = Profile.Data.playerCars.GetIndex(selectedCarTuning.ID);
		if (playerCarIndex < 0)
		{ // car not owned
			for (int i = 0; i < 4; i++)
			{
                // Preview sprite sets by car ID: 11, 21, 31, 41 and 51 map to car2, car3, car1,
                // car5 and car4, and any other ID maps to car1. The suffix is the button index 0
                // to 3.
                switch (selectedCarTuning.ID)
                {
                    case 11: paintPreviews[i].spriteName = "menu_content_paint_button_car2_" + i; break;
                    case 21: paintPreviews[i].spriteName = "menu_content_paint_button_car3_" + i; break;
                    case 31: paintPreviews[i].spriteName = "menu_content_paint_button_car1_" + i; break;
                    case 41: paintPreviews[i].spriteName = "menu_content_paint_button_car5_" + i; break;
                    case 51: paintPreviews[i].spriteName = "menu_content_paint_button_car4_" + i; break;
                    default: paintPreviews[i].spriteName = "menu_content_paint_button_car1_" + i; break;
                }
				if (Profile.Instance.data.total.coins < selectedCarTuning.CarPaintjobPrice)
				{
					paintPrices[i].color = Color.white;
                    paintPrices[i].gradientTop = gradientTop_Red;
                    paintPrices[i].gradientBottom = gradientBottom_Red;
				}
				else
				{
					paintPrices[i].color = Color.white;
                    paintPrices[i].gradientTop = gradientTop_Orange;
                    paintPrices[i].gradientBottom = gradientBottom_Orange;
				}
				paintPrices[i].text = "$" + selectedCarTuning.CarPaintjobPrice.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
			}
			return;
		}
		int selectedPaintJob = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
		// selected_paint_job is 0-based and SelectPaint takes a 1-based number, hence the +1.
		// SelectPaint does nothing while a tracked animation runs.
		SelectPaint(selectedPaintJob+1);
		
		for (int i = 0; i < 4; i++)
		{ // car owned
            switch (selectedCarTuning.ID)
            {
                case 11: paintPreviews[i].spriteName = "menu_content_paint_button_car2_" + i; break;
                case 21: paintPreviews[i].spriteName = "menu_content_paint_button_car3_" + i; break;
                case 31: paintPreviews[i].spriteName = "menu_content_paint_button_car1_" + i; break;
                case 41: paintPreviews[i].spriteName = "menu_content_paint_button_car5_" + i; break;
                case 51: paintPreviews[i].spriteName = "menu_content_paint_button_car4_" + i; break;
                default: paintPreviews[i].spriteName = "menu_content_paint_button_car1_" + i; break;
            }
			if (i == selectedPaintJob)
			{
				paintPrices[i].text = Localization.Get ("MainMenuPanel.Tuning Slider.Equipped String");
				paintPrices[i].color = Color.white;
                paintPrices[i].gradientTop = gradientTop_Orange;
                paintPrices[i].gradientBottom = gradientBottom_Orange;
			}
            else if (Profile.Data.playerCars.cars[playerCarIndex].paint_jobs[i] == true)
            {
                paintPrices[i].text = Localization.Get("MainMenuPanel.Tuning Slider.Use String");
                paintPrices[i].color = Color.white;
                paintPrices[i].gradientTop = gradientTop_Orange;
                paintPrices[i].gradientBottom = gradientBottom_Orange;
            }
			else
			{
				if (Profile.Instance.data.total.coins < selectedCarTuning.CarPaintjobPrice)
				{
					paintPrices[i].color = Color.white;
                    paintPrices[i].gradientTop = gradientTop_Red;
                    paintPrices[i].gradientBottom = gradientBottom_Red;
				}
				else
				{
					paintPrices[i].color = Color.white;
                    paintPrices[i].gradientTop = gradientTop_Orange;
                    paintPrices[i].gradientBottom = gradientBottom_Orange;
				}
				paintPrices[i].text = "$" + selectedCarTuning.CarPaintjobPrice.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
			}
		}
	}
	
	/// <summary>
	/// UpdateCarColorsGUI returns a 0-based index and SelectCarColor subtracts one, so the +1 keeps
	/// them aligned. For an unowned car SelectCarColor returns early, so only the swatch frames
	/// change.
	/// </summary>
	private void ResetCarColors ()
	{
		SelectCarColor (UpdateCarColorsGUI () + 1);
	}
	
	/// <summary>
	/// An owned car uses the colour stored for its current paint job; an unowned car uses the first
	/// base colour. All nine swatches are painted from carColors, only the chosen one gets the
	/// selected frame, and its 0-based index is returned.
	/// </summary>
	private int UpdateCarColorsGUI ()
	{
		int playerCarIndex = Profile.Data.playerCars.GetIndex(selectedCarTuning.ID);
		int selected_car_color_id = 0;
		if ( playerCarIndex >= 0 )
		{
			selected_car_color_id = Profile.Data.playerCars.cars[playerCarIndex].selected_colors[Profile.Instance.data.playerCars.cars[playerCarIndex].selected_paint_job];
		} else {
			selected_car_color_id = selectedCarTuning.Base_Color_Indexes_Per_Vinyl[0];
		}
		
		for (int i = 0; i < 9; i++)
		{
			carColorSprites[i].color = selectedCarTuning.carColors[i];
			if (selected_car_color_id == i)
			{
				carColorFrames[i].spriteName = "menu_colouring_button_selected";
			} else {
				carColorFrames[i].spriteName = "menu_colouring_button_base";
			}
		}
		
		return selected_car_color_id;
	}
	
	/// <summary>
	/// Called once per tuning bar as its hide-signs animation ends. Only the last of the three
	/// calls, when the counter reaches zero, resets the sliders and shows the signs, so the bars
	/// take their new values while hidden.
	/// </summary>
	private void ShowSigns()
	{
        runningSignsAnimation--;
        
        if (runningSignsAnimation != 0)
            return;

		ResetTuningSliders ();
		
		engineTuningBarAnim.ShowSigns(false);
		EventDelegate.Add(engineTuningBarAnim.onFinishedSignsAnimation, AnimFinish, true); 
		
		runningGearTuningBarAnim.ShowSigns(false);
		EventDelegate.Add(runningGearTuningBarAnim.onFinishedSignsAnimation, AnimFinish, true);
		
		bodyTuningBarAnim.ShowSigns(false);
		EventDelegate.Add(bodyTuningBarAnim.onFinishedSignsAnimation, AnimFinish, true);  
	}
	
	private void ChangePaintJobToBuy ()
	{
		int playerCarIndex = Profile.Data.playerCars.GetIndex(selectedCarTuning.ID);
		if ( playerCarIndex < 0 ) { return; }
		
		switch (productTypeForBuy)
		{
		case eProductTypes.Paintjob1:
			usedPaintJobBeforeBuyPopup = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
			carselection.SetCarMaterial (0, false);
			carselection.SetCarColor (selectedCarTuning.Base_Color_Indexes_Per_Vinyl[Profile.Instance.data.playerCars.cars[playerCarIndex].selected_paint_job]);
			break;
		case eProductTypes.Paintjob2:
			usedPaintJobBeforeBuyPopup = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
			carselection.SetCarMaterial (1, false);
			carselection.SetCarColor (selectedCarTuning.Base_Color_Indexes_Per_Vinyl[Profile.Instance.data.playerCars.cars[playerCarIndex].selected_paint_job]);
			break;
		case eProductTypes.Paintjob3:
			usedPaintJobBeforeBuyPopup = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
			carselection.SetCarMaterial (2, false);
			carselection.SetCarColor (selectedCarTuning.Base_Color_Indexes_Per_Vinyl[Profile.Instance.data.playerCars.cars[playerCarIndex].selected_paint_job]);
			break;
		case eProductTypes.Paintjob4:
			usedPaintJobBeforeBuyPopup = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
			carselection.SetCarMaterial (3, false);
			carselection.SetCarColor (selectedCarTuning.Base_Color_Indexes_Per_Vinyl[Profile.Instance.data.playerCars.cars[playerCarIndex].selected_paint_job]);
			break;
		}
	}
	
	/// <summary>
	/// Hides the plus panel 1.3 seconds after OpenPopup starts it. BuyConfirmCancel stops it and
	/// shows the panel instead.
	/// </summary>
	IEnumerator HideUpgradeWidget()
	{
        yield return new WaitForSeconds(1.3f);

		menuPlusController.HidePanel ();
	}
	#endregion
	
	#region Derrived event handlers

	/// <summary>
	/// Handles carselection's selection event and is also called by CheckPriceColor. It starts the
	/// sign hide-and-show cycle, sets purchase mode, and updates the purchase button and level
	/// notice using the selected parameter. selectedCarTuning is replaced only just before the
	/// refresh calls that read it.
	/// </summary>
	public void CarSelected(CarTuning selected)
	{
        selectedCarEvent(selected);

        if (Profile.Instance.data.tutorialData.newCar)
        {
            TutorialSwipeAnimationController.CarSelectedEvent(selected.ID / 10);
        }

		purchaseCarButton.GetComponent<ShineAnim>().SetEnabled(false);
		
		CarClasses carClasses = CarClasses.Instance;
		
		// play signs animation if were not running
        if (runningSignsAnimation == 0)
        {
            // Raises the counter to 3, one per bar. A selection made while the signs are still
            // cycling skips this block and leaves the running cycle to finish.
            runningSignsAnimation++;
			engineTuningBarAnim.HideSigns(false);
			EventDelegate.Add(engineTuningBarAnim.onFinishedSignsAnimation, ShowSigns);
            runningSignsAnimation++;
			runningGearTuningBarAnim.HideSigns(false);
			EventDelegate.Add(runningGearTuningBarAnim.onFinishedSignsAnimation, ShowSigns);
            runningSignsAnimation++;
			bodyTuningBarAnim.HideSigns(false);
			EventDelegate.Add(bodyTuningBarAnim.onFinishedSignsAnimation, ShowSigns);
        }
		// if the car is bought dont show the buy button
		if (Profile.Instance.data.playerCars.HasCar(selected.ID))
		{
			// For an owned car: it becomes the profile's selected car, and any visible purchase
			// button goes out.
			car_purchase_mode = false;
			Profile.Instance.SelectCar(selected.ID);
			carselection.SetTouchable(false);
            // A pending action, such as a flash queued after a buy, is not overwritten.
            if (nextGUIAction == GUIActions.None)
			    nextGUIAction = GUIActions.EnableCarSelector;
			
			//animations handly by showsigns
			CarViewContainerAnim cvc = transform.FindChild("Main Widget/CarContainer").Find ("CarViewContainer").GetComponent<CarViewContainerAnim>();
			cvc.HideLevelUnlock();
			if (cvc.isPurchaseButtonVisible)
			{
				cvc.GoOutPurchaseButton(false);
				animationLists.Add(cvc.onFinishedAnimationPB);
				EventDelegate.Add(cvc.onFinishedAnimationPB, AnimFinish, true); 
			}
		}
		else
		{   // if car is not bought show the buy button
			// For an unowned car: tuning taps are blocked through car_purchase_mode, and either
			// the unlock level or the purchase button is shown.
			car_purchase_mode = true;
			carselection.SetTouchable(false);
			if (nextGUIAction == GUIActions.None)
			    nextGUIAction = GUIActions.EnableCarSelector;
			//animations handly by showsigns
            CarClass selectedCarClass = carClasses.carClasses[selected.ID/10-1];
            CarViewContainerAnim cvc = transform.FindChild("Main Widget/CarContainer").Find("CarViewContainer").GetComponent<CarViewContainerAnim>();
			// Below the class's required level, the purchase button goes out and the unlock level
			// is shown. Otherwise the price is filled in and the button comes in if it is hidden.
			if (Profile.Instance.data.playerLevel < selectedCarClass.requiredLevel)
			{
				if (cvc.isPurchaseButtonVisible)
				{
					cvc.GoOutPurchaseButton(false);
					animationLists.Add(cvc.onFinishedAnimationPB);
					EventDelegate.Add(cvc.onFinishedAnimationPB, AnimFinish, true); 
				}
				cvc.ShowLevelUnlock(selectedCarClass.requiredLevel);
			}
			else
			{
				cvc.HideLevelUnlock();
				purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().text = selected.CarPrice.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
				if(!cvc.isPurchaseButtonVisible)
				{
					cvc.ComeInPurchaseButton(false);
					animationLists.Add(cvc.onFinishedAnimationPB);
					EventDelegate.Add(cvc.onFinishedAnimationPB, AnimFinish, true); 
				}
				
				
				//change header on CarContainer
				if(Profile.Instance.data.total.coins - selected.CarPrice < 0)
				{
					// If the player cannot afford the car, the shine stays off and the price and
					// currency turn red. Otherwise the shine runs and the text is orange.
					purchaseCarButton.GetComponent<ShineAnim>().SetEnabled(false);

					purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().color = Color.white;
					purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().gradientTop = gradientTop_Red;
					purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().gradientBottom = gradientBottom_Red;

					purchaseCarButton.transform.FindChild("Currency").GetComponent<UILabel>().color = Color.white;
					purchaseCarButton.transform.FindChild("Currency").GetComponent<UILabel>().gradientTop = gradientTop_Red;
					purchaseCarButton.transform.FindChild("Currency").GetComponent<UILabel>().gradientBottom = gradientBottom_Red;
				} else {
					purchaseCarButton.GetComponent<ShineAnim>().SetEnabled(true);
					purchaseCarButton.GetComponent<ShineAnim>().SetWaitingSpeed(5);
					purchaseCarButton.GetComponent<ShineAnim>().SetAnimSpeed(1.0f);

					purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().color = Color.white;
					purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().gradientTop = gradientTop_Orange;
					purchaseCarButton.transform.FindChild("Price").GetComponent<UILabel>().gradientBottom = gradientBottom_Orange;

					purchaseCarButton.transform.FindChild("Currency").GetComponent<UILabel>().color = Color.white;
					purchaseCarButton.transform.FindChild("Currency").GetComponent<UILabel>().gradientTop = gradientTop_Orange;
					purchaseCarButton.transform.FindChild("Currency").GetComponent<UILabel>().gradientBottom = gradientBottom_Orange;
				}
			}
		}
		// Assigned only now, so the refresh and reset calls below read the newly selected car.
		selectedCarTuning = selected;
		Refresh();
		ResetPaintJobs ();
		ResetCarColors ();
		ResetTuningSliders ();
	}
	
	/// <summary>
	/// Recolours the paint prices against the current coins, then reruns CarSelected on the same
	/// car to refresh everything else. For an owned car, ResetPaintJobs inside that call writes
	/// these labels again.
	/// </summary>
	public void CheckPriceColor()
	{
		for (int i = 0; i < 4; i++)
		{
			if (Profile.Instance.data.total.coins < selectedCarTuning.CarPaintjobPrice)
			{
				paintPrices[i].color = Color.white;
                paintPrices[i].gradientTop = gradientTop_Red;
                paintPrices[i].gradientBottom = gradientBottom_Red;
			}
			else
			{
				paintPrices[i].color = Color.white;
                paintPrices[i].gradientTop = gradientTop_Orange;
                paintPrices[i].gradientBottom = gradientBottom_Orange;
			}
			paintPrices[i].text = "$" + selectedCarTuning.CarPaintjobPrice.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
		}
		
		CarSelected(selectedCarTuning);
	}
	
	#region TAP HANDLERS
	
	/// <summary>
	/// Opens the popup for the next body level only if all of these hold: no animation runs, the
	/// car is owned, a level remains (max greater than current), and the coins cover the price for
	/// level current + 1. If any check fails, the method returns without feedback.
	/// </summary>
	public void tapBuyBodyLevel()
	{
		if (isRunningAnimation()) return;
		
		// if we want keep tuning car blocked
		if (car_purchase_mode) return;
		
		int min_range, max, current;
		
		carselection.tuning_manager.GetTunningIndexRange(TuningType.Body, selectedCarTuning, out min_range, out max, out current);
        
		// The maximized string is set first, but any path that reaches the popup replaces it with
		// the price.
		buypopupAnim.SetPrice (Localization.Get ("MainMenuPanel.Tuning Slider.MAXIMIZED String"));
		
		int price = TuningPrice.Instance.GetMaxPistonCapacityPriceForLevel(current + 1);
        if (max > current)
        {
			buypopupAnim.SetPrice ( price.ToString("0,0",new System.Globalization.CultureInfo("is-IS")));
        }
        else return;
        if (Profile.Instance.data.total.coins < price)
            return;

		buypopupAnim.SetTitle ( Localization.Get ("MainMenuPanel.Tuning Slider.Popup Body Title String"));
		buypopupAnim.SetDescription (Localization.Get ("MainMenuPanel.Tuning Slider.Popup Body Description String"));
		productTypeForBuy = eProductTypes.Body;
		OpenPopup();
	}
	
	/// <summary>
	/// Same checks as the body handler, using running-gear indexes and the turn-angle price for
	/// level current + 1.
	/// </summary>
	public void tapBuyRunningGearLevel ()
	{
		if (isRunningAnimation()) return;
		
		// if we want keep tuning car blocked
		if (car_purchase_mode) return;
		
		int min_range, max, current;
		carselection.tuning_manager.GetTunningIndexRange(TuningType.RunningGear, selectedCarTuning, out min_range, out max, out current);
		buypopupAnim.SetPrice (Localization.Get ("MainMenuPanel.Tuning Slider.MAXIMIZED String"));
		
		
		int price = TuningPrice.Instance.GetMaxTurnAnglePriceForLevel(current + 1);
		if (max > current)
        {
			buypopupAnim.SetPrice ( price.ToString("0,0",new System.Globalization.CultureInfo("is-IS")));
        }
        else return;
	    if (Profile.Instance.data.total.coins < price)
            return;
	    
		buypopupAnim.SetTitle ( Localization.Get ("MainMenuPanel.Tuning Slider.Popup RUNNING Title String"));
		buypopupAnim.SetDescription (Localization.Get ("MainMenuPanel.Tuning Slider.Popup RUNNING Description String"));
		productTypeForBuy = eProductTypes.RunningGear;
		OpenPopup();
	}
	
	/// <summary>
	/// Same checks as the body handler, using engine indexes and the top-speed price for level
	/// current + 1.
	/// </summary>
	public void tapBuyEngineLevel ()
	{
		if (isRunningAnimation()) return;
		
		// if we want keep tuning car blocked
		if (car_purchase_mode) return;
		
		int min_range, max, current;
		carselection.tuning_manager.GetTunningIndexRange(TuningType.Engine, selectedCarTuning, out min_range, out max, out current);
		buypopupAnim.SetPrice (Localization.Get ("MainMenuPanel.Tuning Slider.MAXIMIZED String"));
		
		int price = TuningPrice.Instance.GetTopSpeedPriceForLevel(current + 1);
		if (max > current)
		{
			buypopupAnim.SetPrice ( price.ToString("0,0",new System.Globalization.CultureInfo("is-IS")));

		}
		else return;
		if (Profile.Instance.data.total.coins < price)
		    return;
		
		buypopupAnim.SetTitle ( Localization.Get ("MainMenuPanel.Tuning Slider.Popup ENGINE Title String"));
		buypopupAnim.SetDescription (Localization.Get ("MainMenuPanel.Tuning Slider.Popup ENGINE Description String"));
		productTypeForBuy = eProductTypes.Engine;
		OpenPopup();
	}
	
	public void EnableCarSlider()
	{
		// Enabling is refused while a tracked animation runs; disabling is always allowed.
		if (isRunningAnimation())
			return;

        carselection.enabled = true;
	}
	
	public void DisableCarSlider()
	{
        carselection.enabled = false;
	}
	
	/// <summary>
	/// Closes the popup without buying. It shows the plus panel again, stops the delayed hide,
	/// fades the scroll view back in once the popup has gone out, and turns car touch back on
	/// through nextGUIAction.
	/// </summary>
	public void BuyConfirmCancel()
	{
		SoundManager.PlayButtonTapSound();


		menuPlusController.ShowPanel ();
		StopCoroutine(hideUpgradeCoroutine);

        // For paint products, puts back the paint job that was on the car before the popup opened.
        switch (productTypeForBuy)
        {
            case eProductTypes.Paintjob1:
                carselection.SetCarMaterial(usedPaintJobBeforeBuyPopup, false);
                break;
            case eProductTypes.Paintjob2:
                carselection.SetCarMaterial(usedPaintJobBeforeBuyPopup, false);
                break;
            case eProductTypes.Paintjob3:
                carselection.SetCarMaterial(usedPaintJobBeforeBuyPopup, false);
                break;
            case eProductTypes.Paintjob4:
                carselection.SetCarMaterial(usedPaintJobBeforeBuyPopup, false);
                break;
        }
        // The saved colour goes back on the car too.
        ResetCarColors ();
		
		EventDelegate.Add(buypopupAnim.onFinishedAnimation, AnimFinish, true);
		EventDelegate.Add(buypopupAnim.onFinishedAnimation, ShowScrollView);
		buypopupAnim.GoOut(false);

        nextGUIAction = GUIActions.EnableCarSelector;
		
		Refresh();
	}
	
	/// <summary>
	/// Called from BuyConfirmBuy after tapPurchaseCar has checked the coins. It adds and selects
	/// the car, logs an analytics event with the race count since the last car purchase, resets
	/// that count, deducts the price and saves, then updates the GUI.
	/// </summary>
	public void buyCar ()
	{
		SoundManager.PlayButtonTapSound();
		
		Profile.Instance.data.playerCars.AddCar(selectedCarTuning.ID, selectedCarTuning.CarName);
		Profile.Instance.SelectCar(selectedCarTuning.ID);

        Logger.Log(selectedCarTuning.ID);

        Dictionary<string, string> new_car_properties = new Dictionary<string, string>();
        new_car_properties.Add("races_before_buy", Profile.Instance.data.playerStat.races_before_buy_newcar.ToString());
        FlurryAndroid.logEvent("buy_car_" + Profile.Instance.selectedPlayerCarTuning.carID, new_car_properties);
        Profile.Instance.data.playerStat.races_before_buy_newcar = 0;
		
		Profile.Instance.data.total.coins -= selectedCarTuning.CarPrice;
		
        if (Pot)
            Pot.text = Profile.Instance.data.total.coins.ToString();
		
		Profile.Save();
		carselection.SetTouchable(false);
        nextGUIAction = GUIActions.EnableCarSelector;
		
		CarViewContainerAnim cvc = transform.FindChild("Main Widget/CarContainer/CarViewContainer").GetComponent<CarViewContainerAnim>();
		EventDelegate.Add(cvc.onFinishedAnimationPB, AnimFinish, true); 
		cvc.GoOutPurchaseButton(false);

		car_purchase_mode = false;
		ResetTuningSliders ();
		// Stores the colour shown in the shop as the car's colour before ResetCarColors reads it
		// from the profile.
		carselection.SaveShopCarColorInProfile();
		ResetPaintJobs ();
		ResetCarColors ();

        selectedCarEvent(selectedCarTuning);
	}
	
	/// <summary>
	/// Deducts the price for level current + 1, then raises RunningLevel by turning_step divided by
	/// the tuned plus stock maximum turn angle. Example: a step of 5 with tuned 10 and stock 90 adds
	/// 0.05. If the selected car or its CarTuning is missing, the analytics event still fires, with
	/// an empty dictionary.
	/// </summary>
	public void buyRunningGearTuning ()
	{
		SoundManager.PlayButtonTapSound();
		
		Dictionary <string,string> UpgradeBuyDic = new Dictionary<string, string>();	
		if (Profile.Instance.selectedCar != null)
		{
			CarTuning carTuning = Profile.Instance.selectedCar.GetComponent<CarTuning>();
			if (carTuning != null)
			{
				int min_range, max, current;
				carselection.tuning_manager.GetTunningIndexRange(TuningType.RunningGear, selectedCarTuning, out min_range, out max, out current);
				int price = TuningPrice.Instance.GetMaxTurnAnglePriceForLevel(current + 1);
				Profile.Instance.data.total.coins -= price;
                if(Pot)
                    Pot.text = Profile.Instance.data.total.coins.ToString();
				float actual_max = carTuning.Tuned.maxTurnAngle + carTuning.Stock.maxTurnAngle;
                int playerCarIndex = Profile.Data.playerCars.GetIndex(carTuning.ID);
                Profile.Data.playerCars.cars[playerCarIndex].RunningLevel += carselection.tuning_manager.turning_step/actual_max;
                UpgradeBuyDic.Add("actual_runninggear_tuning",Profile.Data.playerCars.cars[playerCarIndex].RunningLevel.ToString());
				ResetTuningSliders();				
			}
		} 
		FlurryAndroid.logEvent("upgradebuy_runninggear_forcar_"+Profile.Instance.selectedPlayerCarTuning.carID, UpgradeBuyDic);
        Profile.Save();

        selectedCarEvent(selectedCarTuning);
	}
	
	/// <summary>
	/// Works like the running-gear purchase, but adds body_step divided by the tuned plus stock
	/// piston capacity to bodyLevel.
	/// </summary>
	public void buyBodyTuning ()
	{
		Dictionary <string,string> UpgradeBuyDic = new Dictionary<string, string>();	
		if (Profile.Instance.selectedCar != null)
		{
			CarTuning carTuning = Profile.Instance.selectedCar.GetComponent<CarTuning>();
			if (carTuning != null)
			{
				int min_range, max, current;
				carselection.tuning_manager.GetTunningIndexRange(TuningType.Body, selectedCarTuning, out min_range, out max, out current);
				int price = TuningPrice.Instance.GetMaxPistonCapacityPriceForLevel(current + 1);
				Profile.Instance.data.total.coins -= price;
                if(Pot)
                   Pot.text = Profile.Instance.data.total.coins.ToString();
				float actual_max = carTuning.Tuned.maxPistonCapacity + carTuning.Stock.maxPistonCapacity;
                int playerCarIndex = Profile.Data.playerCars.GetIndex(carTuning.ID);
                Profile.Data.playerCars.cars[playerCarIndex].bodyLevel += carselection.tuning_manager.body_step/actual_max;
                UpgradeBuyDic.Add("actual_body_tuning", Profile.Data.playerCars.cars[playerCarIndex].bodyLevel.ToString());
				ResetTuningSliders();
			}
			
		}
		FlurryAndroid.logEvent("upgradebuy_body_forcar_"+Profile.Instance.selectedPlayerCarTuning.carID, UpgradeBuyDic);
        Profile.Save();

        selectedCarEvent(selectedCarTuning);
	}
	
	/// <summary>
	/// Same scheme, adding topspeed_step divided by the tuned plus stock top speed to engineLevel.
	/// Here the analytics event, CheckPriceColor, saving and the notification all sit inside the
	/// null checks, so none of them run when the car or its CarTuning is missing.
	/// </summary>
	public void buyEngineTuning ()
	{
		Dictionary <string,string> UpgradeBuyDic = new Dictionary<string, string>();	
		if (Profile.Instance.selectedCar != null)
		{
			CarTuning carTuning = Profile.Instance.selectedCar.GetComponent<CarTuning>();
			if (carTuning != null)
			{
				int min_range, max, current;
				carselection.tuning_manager.GetTunningIndexRange(TuningType.Engine, selectedCarTuning, out min_range, out max, out current);
				int price = TuningPrice.Instance.GetTopSpeedPriceForLevel(current + 1);
				Profile.Instance.data.total.coins -= price;
                if (Pot)
                    Pot.text = Profile.Instance.data.total.coins.ToString();
				float actual_max = carTuning.Tuned.topSpeed + carTuning.Stock.topSpeed;
				Logger.Log (carTuning.ID);
                int playerCarIndex = Profile.Data.playerCars.GetIndex(carTuning.ID);
				Logger.Log (playerCarIndex);
                Profile.Data.playerCars.cars[playerCarIndex].engineLevel += carselection.tuning_manager.topspeed_step/actual_max;
                UpgradeBuyDic.Add("actual_engine_tuning",Profile.Data.playerCars.cars[playerCarIndex].engineLevel.ToString());
				ResetTuningSliders();

				FlurryAndroid.logEvent("upgradebuy_engine_forcar_"+Profile.Instance.selectedPlayerCarTuning.carID, UpgradeBuyDic);
				CheckPriceColor();
				Profile.Save();

				selectedCarEvent(selectedCarTuning);
			}
		}
	}
	
	/// <summary>
	/// Takes a 1-based PaintjobID. It first relabels the currently selected button as Use or its
	/// price. It charges and logs only when the chosen paint job is not yet owned, then applies it
	/// and labels it Equipped. Example: with job 0 selected, buying 3 relabels button 0 as Use and
	/// button 2 as Equipped.
	/// </summary>
	public void buyPaintjob (int PaintjobID)
	{
		int playerCarIndex = Profile.Data.playerCars.GetIndex(selectedCarTuning.ID);
		if ( playerCarIndex < 0 ) { return; }
		
		int selected_paint_job_id = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
		
		if (Profile.Data.playerCars.cars[playerCarIndex].paint_jobs[selected_paint_job_id] )
		{
			paintPrices[selected_paint_job_id].text = Localization.Get ("MainMenuPanel.Tuning Slider.Use String");
		}
		else
		{
            paintPrices[selected_paint_job_id].text = "$" + selectedCarTuning.CarPaintjobPrice.ToString("0,0",new System.Globalization.CultureInfo("is-IS"));
        }
		
		if ( ! Profile.Data.playerCars.cars[playerCarIndex].paint_jobs[PaintjobID-1] )
		{ // not bought before
            Profile.Instance.data.total.coins -= selectedCarTuning.CarPaintjobPrice;
            if (Pot)
                Pot.text = Profile.Instance.data.total.coins.ToString();
			FlurryAndroid.logEvent("buy_paintjob_"+(PaintjobID-1)+"_forcar_"+Profile.Instance.selectedPlayerCarTuning.carID);
		}
		carselection.SetCarMaterial (PaintjobID-1, true);
		paintPrices[PaintjobID-1].text = Localization.Get ("MainMenuPanel.Tuning Slider.Equipped String");
	}
	
	/// <summary>
	/// Fades the scroll view back to full alpha over 0.5 seconds, undoing the fade-out in
	/// OpenPopup.
	/// </summary>
	public void ShowScrollView()
	{
		TweenAlpha.Begin(scrollView, 0.5f, 1);
	}
	
	/// <summary>
	/// Starts the popup's go-out before applying the purchase. The default EnableCarSelector is
	/// replaced by a flash action for upgrades, which Update runs after the popup has gone so that
	/// the bought level's sign flashes.
	/// </summary>
	public void BuyConfirmBuy()
	{
		if (isRunningAnimation()) return;
		SoundManager.PlayButtonTapSound();
		
		EventDelegate.Add(buypopupAnim.onFinishedAnimation, AnimFinish, true);
		EventDelegate.Add(buypopupAnim.onFinishedAnimation, ShowScrollView);
		buypopupAnim.GoOut(false);

        nextGUIAction = GUIActions.EnableCarSelector;
		
		switch (productTypeForBuy)
		{
		case eProductTypes.Car:
			buyCar();
			break;
		case eProductTypes.Engine:
			buyEngineTuning ();
            nextGUIAction = GUIActions.EnableCarSelectorAndFlashEngine;
			break;
		case eProductTypes.RunningGear:
			buyRunningGearTuning ();
            nextGUIAction = GUIActions.EnableCarSelectorAndFlashRunningGear;
			break;
		case eProductTypes.Body:
			buyBodyTuning ();
            nextGUIAction = GUIActions.EnableCarSelectorAndFlashBody;
			break;
		case eProductTypes.Paintjob1:
			buyPaintjob (1);
			break;
		case eProductTypes.Paintjob2:
			buyPaintjob (2);
			break;
		case eProductTypes.Paintjob3:
			buyPaintjob (3);
			break;
		case eProductTypes.Paintjob4:
			buyPaintjob (4);
			break;
		}
	}
	
	/// <summary>
	/// Returns without feedback when the coins are short. The popup price omits the dollar sign
	/// used on the menu labels.
	/// </summary>
	public void tapPurchaseCar()
	{
		if (isRunningAnimation())
			return;
		
		Logger.Log (selectedCarTuning.ID);
		if (Profile.Instance.data.total.coins < selectedCarTuning.CarPrice)
			return;
		buypopupAnim.SetPrice ( selectedCarTuning.CarPrice.ToString("0,0",new System.Globalization.CultureInfo("is-IS")));
		buypopupAnim.SetTitle (Localization.Get ("MainMenuPanel.Bay Car Label"));
		buypopupAnim.SetDescription (string.Empty);
		productTypeForBuy = eProductTypes.Car;
		OpenPopup();
	}
	#endregion
	
	/// <summary>
	/// Used by every purchase. It hides the plus panel, locks car touch, fades the scroll view out,
	/// brings the popup in and schedules the delayed hide. nextGUIAction becomes DoNothing, so
	/// Update does not turn touch back on when the popup finishes coming in; only the confirm or
	/// cancel handler restores EnableCarSelector.
	/// </summary>
	public void OpenPopup()
	{
		SoundManager.PlayPopupSound();
		
		menuPlusController.HidePanel ();
		carselection.SetTouchable(false);

        TweenAlpha.Begin(scrollView, 0.5f, 0);
		
		EventDelegate.Add(buypopupAnim.onFinishedAnimation, delegate() { AnimFinish(); });
		buypopupAnim.ComeIn(false);
        nextGUIAction = GUIActions.DoNothing;
		hideUpgradeCoroutine = StartCoroutine (HideUpgradeWidget ());
	}
	
	#region Car selection arrows
	
	/// <summary>
	/// Ignored while a tracked animation runs. Otherwise it jumps straight to the tapped car's
	/// index.
	/// </summary>
	public void tapCarSelectionDot (Car input)
	{
		if (isRunningAnimation())
			return;
		
        EventDelegate.Add(carselection.onFinishedCarSelection, AnimFinish, true); 
        carselection.ForceSelectCar(input.index);
		Logger.Log(input.index);
	}
	#endregion
	
	/// <summary>
	/// Wraps around: with 5 cars, the car after index 4 is index 0.
	/// </summary>
	public void carSelectionNextCar ()
	{
		int next_car = carselection.selected+1;
		if (next_car >= carselection.CarCount()) {
			next_car = 0;
		}
		carselection.ForceSelectCar (next_car);
	}
	
	/// <summary>
	/// Wraps around: the car before index 0 is CarCount() - 1.
	/// </summary>
	public void carSelectionPrevCar ()
	{
		int prev_car = carselection.selected-1;
		if (prev_car < 0) {
			prev_car = carselection.CarCount()-1;
		}
		carselection.ForceSelectCar (prev_car);
	}
	
	/// <summary>
	/// Takes a 1-based colour number. It does nothing while an animation runs or when the car is
	/// not owned. Otherwise it applies the colour, stores it in the profile and updates the swatch
	/// frames, which read it from there.
	/// </summary>
	public void SelectCarColor (int carColorNumber)
	{
		if (isRunningAnimation())
			return;
		
		int playerCarIndex = Profile.Data.playerCars.GetIndex(selectedCarTuning.ID);
		if ( playerCarIndex < 0 ) { return; }
		
		carselection.SetCarColor (carColorNumber-1);
		carselection.SaveShopCarColorInProfile ();
		UpdateCarColorsGUI ();
	}
	
	/// <summary>
	/// Takes a 1-based number. An owned paint job is applied at once: the previously selected
	/// button is relabelled and the new one is marked Equipped. An unowned paint job opens the
	/// popup, if affordable, with numbers 1 to 4 mapped to Paintjob1 to Paintjob4.
	/// </summary>
	public void SelectPaint (int paintjobNumber)
	{
		if (isRunningAnimation())
			return;
		
		eProductTypes type = eProductTypes.Paintjob1;
		
		int playerCarIndex = Profile.Data.playerCars.GetIndex(selectedCarTuning.ID);
		if ( playerCarIndex < 0 ) { return; }
		
		if (Profile.Data.playerCars.cars[playerCarIndex].paint_jobs[paintjobNumber-1])
		{ // paintjob bought
			int paintJobID = Profile.Data.playerCars.cars[playerCarIndex].selected_paint_job;
			if (Profile.Data.playerCars.cars[playerCarIndex].paint_jobs[paintJobID])
			{
				paintPrices[paintJobID].text = Localization.Get ("MainMenuPanel.Tuning Slider.Use String");
			} else {
				paintPrices[paintJobID].text = "$"+selectedCarTuning.CarPaintjobPrice;
			}
			carselection.SetCarMaterial (paintjobNumber - 1, true);
			UpdateCarColorsGUI ();
			paintPrices[paintjobNumber-1].text = Localization.Get ("MainMenuPanel.Tuning Slider.Equipped String");
		}
		else
		{ // not bought
			
			if (Profile.Instance.data.total.coins < selectedCarTuning.CarPaintjobPrice)
				return;
			
			buypopupAnim.SetPrice (selectedCarTuning.CarPaintjobPrice.ToString());
			buypopupAnim.SetTitle (Localization.Get ("MainMenuPanel.Tuning Slider.Popup BUY PAINTJOB String"));
			buypopupAnim.SetDescription (string.Empty);
			switch (paintjobNumber)
			{
			case 1:
				type = eProductTypes.Paintjob1;
				break;
			case 2:
				type = eProductTypes.Paintjob2;
				break;
			case 3:
				type = eProductTypes.Paintjob3;
				break;
			case 4:
				type = eProductTypes.Paintjob4;
				break;
			}
			productTypeForBuy = type;
			ChangePaintJobToBuy ();
			OpenPopup();
		}
	}

    /// <summary>
    /// Optional effect spawned at the tier label when the car moves up a tier.
    /// </summary>
    public GameObject tierUpgradeParticlePrefab = null;
	
	/// <summary>
	/// Upgrades the car through the profile, then resets the sliders and calls Refresh so the tier
	/// label shows the new tierIncrement. If a particle prefab is set, its instance is destroyed
	/// after 4 seconds.
	/// </summary>
	public void UpgradeCarNextTier()
    {
     
        menuPlusController.UpgradeCar();

		Profile.Instance.UpgradeSelectedCarToNextTier();
        ResetTuningSliders();
		Refresh();


		if (tierUpgradeParticlePrefab != null)
		{
            GameObject particle = Instantiate(tierUpgradeParticlePrefab, carTierLabel.transform.position, Quaternion.identity) as GameObject;
            Destroy(particle, 4.0f);
		}

    }
	
	#endregion
}
