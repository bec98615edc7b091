/*
 * The main menu's car selection: a plain object that MainMenuGUI creates with its own transform
 * and ticks from its Update. It shows one car a class, the first prefab of each CarClasses entry
 * instantiated under the menu camera's object (the scene's Menu3DCaneraParams) with a Car on it,
 * only the selected one active; it starts on the class of the profile's selected car.
 * ForceSelectCar slides the new car in from the side; when the move ends it raises
 * CarSelectedEvent with the car's CarTuning and runs onFinishedCarSelection once. A swipe on
 * "Main Widget/CarContainer/CarViewContainer" selects too, while touchable and enabled: 50 or more
 * to the left the next car, to the right the previous one, wrapping around.
 * A shown car shows its owned paint job and colour (a car not owned: paint job 0 in its first base
 * colour) on its body, its first MeshRenderer (depth first): the material's _PaintJob and _Color.
 * FadeTo covers or uncovers the 3D view with the menu camera's alphaQuad (_Alpha 1 covered).
 * Views: the scene's Menu3DCaneraParams with its alphaQuad set; each class's first car prefab with
 * its CarTuning and a MeshRenderer body, and nothing that needs the race to wake.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSelection
{
	public enum animActions
	{
		FadeIn,
		FadeOut
	}

	private static CarSelection instance;

	public static CarSelection Instance
	{
		get
		{
			return instance;
		}
		set
		{
			instance = value;
		}
	}

	public List<Car> cars = new List<Car>();
	public int selected;
	public TuningLevelManager tuning_manager = new TuningLevelManager();
	/// <summary>
	/// A swipe selects only while this and the touchable flag are both set.
	/// </summary>
	public bool enabled = true;

	public System.Action<CarTuning> CarSelectedEvent = delegate {};
	/// <summary>
	/// Run once when a selection move ends, then replaced by an empty list.
	/// </summary>
	public List<EventDelegate> onFinishedCarSelection = new List<EventDelegate>();

	public int shownPaintJob { get; private set; }
	public int shownColor { get; private set; }

	private const float moveTime = 0.3f;
	private const float moveDistance = 3f;
	private const float fadeTime = 0.5f;
	private const float swipeDistance = 50f;

	private Menu3DCaneraParams menuCamera;
	private bool touchable = true;
	private float drag;

	private bool moving = false;
	private float moveStart;
	private Vector3 moveFrom;

	private bool fading = false;
	private float fadeStart;
	private float fadeFrom;
	private float fadeTo;

	public CarSelection(Transform menu)
	{
		instance = this;
		menuCamera = Object.FindObjectOfType<Menu3DCaneraParams>();

		for (int i = 0; i < CarClasses.Instance.carClasses.Count; i++)
		{
			GameObject carObject = Object.Instantiate(CarClasses.Instance.carClasses[i].carPrefabs[0]) as GameObject;
			carObject.transform.parent = menuCamera.transform;
			carObject.transform.localPosition = Vector3.zero;
			Car car = carObject.AddComponent<Car>();
			car.index = i;
			car.tuning = carObject.GetComponent<CarTuning>();
			carObject.SetActive(false);
			cars.Add(car);
		}
		// Car 31 is class 3, at index 2.
		ShowCar(Profile.Data.playerCars.selectedCarID / 10 - 1);

		GameObject carView = menu.FindChild("Main Widget/CarContainer/CarViewContainer").gameObject;
		UIEventListener.Get(carView).onPress += OnPress;
		UIEventListener.Get(carView).onDrag += OnDrag;
	}

	public int CarCount()
	{
		return cars.Count;
	}

	public void ForceSelectCar(int index)
	{
		MoveTo(index, index > selected ? 1f : -1f);
	}

	public void SetTouchable(bool isTouchable)
	{
		touchable = isTouchable;
	}

	public void FadeTo(animActions action, bool now)
	{
		fadeTo = action == animActions.FadeIn ? 0f : 1f;
		if (now)
		{
			fading = false;
			menuCamera.alphaQuad.material.SetFloat("_Alpha", fadeTo);
			return;
		}
		fadeFrom = menuCamera.alphaQuad.material.GetFloat("_Alpha");
		fadeStart = Time.time;
		fading = true;
	}

	/// <summary>
	/// Shows the paint job on the shown car. With save it becomes the owned car's selected and
	/// owned paint job, and the colour kept for it is shown.
	/// </summary>
	public void SetCarMaterial(int paintJob, bool save)
	{
		shownPaintJob = paintJob;
		Body().SetFloat("_PaintJob", paintJob);

		if (save)
		{
			PlayerCarTuning playerCar = OwnedCar();
			playerCar.selected_paint_job = paintJob;
			playerCar.paint_jobs[paintJob] = true;
			SetCarColor(playerCar.selected_colors[paintJob]);
			Profile.Save();
		}
	}

	public void SetCarColor(int colorIndex)
	{
		shownColor = colorIndex;
		Body().SetColor("_Color", cars[selected].tuning.carColors[colorIndex]);
	}

	/// <summary>
	/// Keeps the shown colour as the owned car's colour for its selected paint job.
	/// </summary>
	public void SaveShopCarColorInProfile()
	{
		PlayerCarTuning playerCar = OwnedCar();
		playerCar.selected_colors[playerCar.selected_paint_job] = shownColor;
		Profile.Save();
	}

	public void Update()
	{
		if (fading)
		{
			float f = Mathf.InverseLerp(fadeStart, fadeStart + fadeTime, Time.time);
			menuCamera.alphaQuad.material.SetFloat("_Alpha", Mathf.Lerp(fadeFrom, fadeTo, f));
			if (f >= 1f)
				fading = false;
		}

		if (moving)
		{
			float t = Mathf.InverseLerp(moveStart, moveStart + moveTime, Time.time);
			cars[selected].transform.localPosition = Vector3.Lerp(moveFrom, Vector3.zero, t);
			if (t >= 1f)
			{
				moving = false;
				CarSelectedEvent(cars[selected].tuning);
				EventDelegate.Execute(onFinishedCarSelection);
				onFinishedCarSelection = new List<EventDelegate>();
			}
		}
	}

	/// <summary>
	/// side 1 brings the car in from the right, -1 from the left.
	/// </summary>
	private void MoveTo(int index, float side)
	{
		ShowCar(index);
		moveFrom = new Vector3(side * moveDistance, 0f, 0f);
		cars[selected].transform.localPosition = moveFrom;
		moveStart = Time.time;
		moving = true;
	}

	private void ShowCar(int index)
	{
		cars[selected].gameObject.SetActive(false);
		selected = index;
		cars[selected].gameObject.SetActive(true);

		int playerCarIndex = Profile.Data.playerCars.GetIndex(cars[selected].tuning.ID);
		if (playerCarIndex >= 0)
		{
			PlayerCarTuning playerCar = Profile.Data.playerCars.cars[playerCarIndex];
			SetCarMaterial(playerCar.selected_paint_job, false);
			SetCarColor(playerCar.selected_colors[playerCar.selected_paint_job]);
		}
		else
		{
			SetCarMaterial(0, false);
			SetCarColor(cars[selected].tuning.Base_Color_Indexes_Per_Vinyl[0]);
		}
	}

	private PlayerCarTuning OwnedCar()
	{
		return Profile.Data.playerCars.cars[Profile.Data.playerCars.GetIndex(cars[selected].tuning.ID)];
	}

	private Material Body()
	{
		return cars[selected].GetComponentInChildren<MeshRenderer>().material;
	}

	private void OnPress(GameObject go, bool isDown)
	{
		if (isDown)
		{
			drag = 0f;
			return;
		}
		if (!touchable || !enabled)
			return;

		// A drag to the left brings the next car in from the right.
		if (drag <= -swipeDistance)
			MoveTo(selected + 1 >= CarCount() ? 0 : selected + 1, 1f);
		else if (drag >= swipeDistance)
			MoveTo(selected - 1 < 0 ? CarCount() - 1 : selected - 1, -1f);
	}

	private void OnDrag(GameObject go, Vector2 delta)
	{
		drag += delta.x;
	}
}
