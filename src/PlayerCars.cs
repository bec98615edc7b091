/*
 * The cars the player owns, in slots that may be empty, and the ID of the selected one.
 */
[System.Serializable]
public class PlayerCars
{
    public PlayerCarTuning[] cars = new PlayerCarTuning[0];
    public int selectedCarID;

    public bool HasCar(int id)
    {
        return GetIndex(id) >= 0;
    }

    /// <summary>
    /// The slot of the car with that ID, -1 when it is not owned.
    /// </summary>
    public int GetIndex(int id)
    {
        for (int i = 0; i < cars.Length; i++)
        {
            if (cars[i] != null && cars[i].carID == id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Puts the car in the first empty slot, or a new one, with its base colour for each paint
    /// job.
    /// </summary>
    public void AddCar(int id, string name)
    {
        var car = new PlayerCarTuning();
        car.carID = id;
        car.carName = name;
        car.selected_colors = (int[])Profile.FindCar(id).Base_Color_Indexes_Per_Vinyl.Clone();

        int slot = System.Array.IndexOf(cars, null);
        if (slot < 0)
        {
            slot = cars.Length;
            System.Array.Resize(ref cars, cars.Length + 1);
        }
        cars[slot] = car;
    }
}
