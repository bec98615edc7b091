/*
 * Turns a car's tuning into the levels of the main menu's tuning bars; CarSelection keeps one as
 * tuning_manager. A value is cut into steps: topSpeed for Engine (topspeed_step), maxPistonCapacity
 * for Body (body_step), maxTurnAngle for RunningGear (turning_step). For a car:
 *   min     = floor(Stock / step)            the car's stock level
 *   max     = floor((Stock + Tuned) / step)  the level when fully tuned
 *   current = min + round(level * (Stock + Tuned) / step), at most max, where level is the owned
 *             car's engineLevel, bodyLevel or RunningLevel (each purchase adds
 *             step / (Stock + Tuned), so one level); current = min for a car not owned.
 * So Tuned / step levels are for sale. Views give Stock and Tuned as multiples of the step, with
 * Tuned at least one step, and Stock.maxTurnAngle at least 3 * turning_step, since MainMenuGUI
 * draws the running-gear bar three levels short (engine one level long), e.g. with the steps below:
 * topSpeed 50 + 30, maxPistonCapacity 40 + 30, maxTurnAngle 20 + 15 (levels 5..8, 4..7, 4..7).
 */
using UnityEngine;

public class TuningLevelManager
{
	public float topspeed_step = 10f;
	public float body_step = 10f;
	public float turning_step = 5f;

	/// <summary>
	/// The outs come in the order min, max, current.
	/// </summary>
	public void GetTunningIndexRange(TuningType type, CarTuning car, out int min, out int max, out int current)
	{
		int playerCarIndex = Profile.Data.playerCars.GetIndex(car.ID);
		PlayerCarTuning playerCar = playerCarIndex < 0 ? null : Profile.Data.playerCars.cars[playerCarIndex];

		float stock, tuned, step, level = 0f;
		switch (type)
		{
		case TuningType.Engine:
			stock = car.Stock.topSpeed;
			tuned = car.Tuned.topSpeed;
			step = topspeed_step;
			if (playerCar != null) level = playerCar.engineLevel;
			break;
		case TuningType.Body:
			stock = car.Stock.maxPistonCapacity;
			tuned = car.Tuned.maxPistonCapacity;
			step = body_step;
			if (playerCar != null) level = playerCar.bodyLevel;
			break;
		default:
			stock = car.Stock.maxTurnAngle;
			tuned = car.Tuned.maxTurnAngle;
			step = turning_step;
			if (playerCar != null) level = playerCar.RunningLevel;
			break;
		}

		min = Mathf.FloorToInt(stock / step);
		max = Mathf.FloorToInt((stock + tuned) / step);
		current = Mathf.Min(max, min + Mathf.RoundToInt(level * (stock + tuned) / step));
	}
}
