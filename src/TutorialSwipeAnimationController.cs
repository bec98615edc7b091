/*
 * Shows a looping swipe hint on a scroll bar and arrow that guides the player to a newly unlocked
 * car class or to the next tuning page. Awake turns the saved level-up flag into a pending new-car
 * goal. Start and the per-frame tuning check begin the animation. Update then plays it in timed
 * periods. The CarSelectedEvent and TuningSwipeEvent hooks end the hint once the player reaches
 * the goal, clearing the tutorial flag in the saved profile.
 */
using UnityEngine;

public class TutorialSwipeAnimationController : MonoBehaviour {
	public enum ArrowType {
		Left,
		Right
	}
	public enum PositionType {
		Car,
		Tuning
	}
	public ArrowType type;
	public PositionType positionType = PositionType.Tuning;
	public UIScrollBar scrollBar;
	public UISprite arrow;
	public UIWidget carSwipePosition;
	public UIWidget tuningSwipePosition;
	public float animationTime = 2f;
	public float periodTime = 2f;
	/// <summary>
	/// Null until the first StartAnimation, so the first call always moves the object to the anchor
	/// widget for its position type.
	/// </summary>
	private PositionType? actualPosition;
	private float startTime;
	private float endTime;
	private float periodTimer;
	private bool animating = false;
	private bool newCar = false;
	private int newCarID = -1;
	private int tuningPage = 1;
	private bool newPeriod = false;

	/// <summary>
	/// Both events start as empty delegates, so raising them never meets null; every instance
	/// subscribes to them in Awake and leaves them when destroyed.
	/// </summary>
	public static System.Action<int> CarSelectedEvent = delegate {};

	public static System.Action<int> TuningSwipeEvent = delegate {};

	// Use this for initialization
	void Awake () 
	{
		scrollBar.value = 0;
		arrow.gameObject.SetActive(false);
		if (Profile.Instance.data.tutorialData.levelUp)
		{
			int carClassID = 1;
			foreach (CarClass carClass in CarClasses.Instance.carClasses)
			{
				// Matches a class other than the first whose required level the player has just
				// reached and whose first car is not owned yet. Its ID is built as text, so
				// carClassID 2 checks car 21.
				if (Profile.Instance.data.playerLevel >= carClass.requiredLevel && Profile.Instance.data.playerLevel < (carClass.requiredLevel + 1) && carClassID != 1 
					&& !Profile.Instance.data.playerCars.HasCar(System.Convert.ToInt32(carClassID + "1")))
				{
					Profile.Instance.data.tutorialData.levelUp = false;
					Profile.Instance.data.tutorialData.newCar = true;
					Profile.Instance.data.tutorialData.newCarID = newCarID = carClassID;
					Profile.Save();
				}
				carClassID++;
			}
		}
		// Cached once here, so CarSelected keeps using the value read at Awake.
		newCar = Profile.Instance.data.tutorialData.newCar;
		CarSelectedEvent += CarSelected;
		TuningSwipeEvent += TuningSwipe;
	}

	void OnDestroy ()
	{
		CarSelectedEvent -= CarSelected;
		TuningSwipeEvent -= TuningSwipe;
	}

	void Start()
	{
		if (Profile.Instance.data.tutorialData.newCar && positionType == PositionType.Car)
		{
			// Dividing the car ID by ten gives its class, e.g. car 31 gives class 3, matching the
			// class IDs used above.
			NewCar(Profile.Instance.data.tutorialData.newCarID, Profile.Instance.selectedPlayerCarTuning.carID / 10);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once a period's pause has passed, the sweep restarts from its starting value.
		if (newPeriod && periodTimer < Time.time)
		{
			newPeriod = false;
			StartAnimation();
		}
		if (animating)
		{
            // Maps elapsed time to 0..1 over animationTime; for Right the value runs from 1 down
            // to 0.
            var value = (type == ArrowType.Right) ? 1f - Mathf.InverseLerp(startTime, endTime, Time.time) : Mathf.InverseLerp(startTime, endTime, Time.time);
			scrollBar.value = value;
			// At the end of a sweep, the next period is scheduled periodTime seconds later, and
			// only once per sweep.
			if (type == ArrowType.Right && value <= 0f || type == ArrowType.Left && value >= 1f) 
			{
				if (!newPeriod) 
				{
					periodTimer = Time.time + periodTime;
					newPeriod = true;
				}
			} 
			// Alpha peaks at 0.8 mid-sweep and falls to -0.2 at both ends, e.g. value 0.25 gives
			// InverseLerp(1, 0.5, 0.75) - 0.2 = 0.3.
			if (value < 0.5f)
			{
				arrow.alpha = Mathf.InverseLerp(1f, 0.5f, Mathf.Abs(1f - value)) - 0.2f;
			}
			else
			{
				arrow.alpha = Mathf.InverseLerp(0f, 0.5f, Mathf.Abs(1f - value)) - 0.2f;
			}
		}
		//tuning
		if (Profile.Instance.data.tutorialData.nextTuning && positionType == PositionType.Tuning && !animating
		    && Profile.Instance.data.tutorialData.nextTuningPage != Paginator.GetActualPage())
		{
			// Rechecked every frame, so the hint restarts whenever the visible page differs from
			// the saved target page.
			NewTuning(Profile.Instance.data.tutorialData.nextTuningPage, Paginator.GetActualPage());
		} else if (!Profile.Instance.data.tutorialData.nextTuning && positionType == PositionType.Tuning && animating)
		{
			StopAnimation();
		}
	}

	void NewCar (int goalID, int actualID)
	{
		if (positionType == PositionType.Car)
		{
			newCarID = goalID;
			// Compares class IDs, e.g. actual 2 and goal 3 gives 2 - 3 < 0, so Left is chosen.
			StartAnimation(actualID - goalID < 0 || Mathf.Abs(CarClasses.Instance.carClasses.Count - actualID + 1) < Mathf.Abs(actualID - goalID) ? ArrowType.Left : ArrowType.Right);
		}
	}

	void NewTuning (int goalPage, int actualPage)
	{
		if (positionType == PositionType.Tuning)
		{
			tuningPage = goalPage;
			StartAnimation(actualPage - goalPage < 0 ? ArrowType.Left : ArrowType.Right);
		}
	}

	void CarSelected (int ID)
	{
		if (!newCar)
			return;
		// Reaching the goal class clears the saved flag; any other selection re-aims the hint from
		// the new class.
		if (positionType == PositionType.Car && ID == newCarID)
		{
			Profile.Instance.data.tutorialData.newCar = false;
			Profile.Save();
			StopAnimation();
		} else 
		{
			NewCar(newCarID, ID);
		}
	}

	void TuningSwipe (int page)
	{
		if (!Profile.Instance.data.tutorialData.nextTuning)
			return;
		if (positionType == PositionType.Tuning && page == tuningPage)
		{
			Profile.Instance.data.tutorialData.nextTuning = false;
			// Stores the car ID so that car's tuning swipe counts as done.
			Profile.Instance.data.tutorialData.successTuningSwipe.Add(Profile.Instance.selectedPlayerCarTuning.carID);
			Profile.Save();
			StopAnimation();
		} else 
		{
			NewTuning(tuningPage, page);
		}
	}

	void StartAnimation (ArrowType arrowType)
	{
		type = arrowType;
		StartAnimation();
	}

	void StartAnimation ()
	{
		if (arrow)
			arrow.gameObject.SetActive(true);
		if (actualPosition != positionType)
		{
			actualPosition = positionType;
			switch(actualPosition)
			{
			case PositionType.Car : 
				if (carSwipePosition)
				{
					gameObject.transform.position = carSwipePosition.transform.position;
				}
				break;
			case PositionType.Tuning : 
				if (tuningSwipePosition)
				{
					gameObject.transform.position = tuningSwipePosition.transform.position;
				}
				break;
			}
		}
		// Sets the scroll bar to the sweep's starting end before Update begins interpolating.
		scrollBar.value = type == ArrowType.Right ? 1f : 0f;
		animating = true;
		startTime = Time.time;
		endTime = startTime + animationTime;
	}

	void StopAnimation ()
	{
		if (arrow)
			arrow.gameObject.SetActive(false);
		scrollBar.value = type == ArrowType.Right ? 1f : 0f;
		animating = false;
	}

	public void ArrowActive (bool active)
	{
		arrow.gameObject.SetActive(active);
	}
}
