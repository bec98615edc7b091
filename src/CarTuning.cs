/*
 * A car prefab's shop and tuning data: its ID (the tens digit is its class), name, prices, the
 * nine colours it can be painted, the base colour of each of its four paint jobs, and its stock
 * values with what tuning can add to them.
 */
using UnityEngine;

public class CarTuning : MonoBehaviour
{
    [System.Serializable]
    public class Parameters
    {
        public float topSpeed;
        public float maxPistonCapacity;
        public float maxTurnAngle;
    }

    public int ID;
    public string CarName;
    public int CarPrice;
    public int CarPaintjobPrice;
    public Color[] carColors = new Color[9];
    public int[] Base_Color_Indexes_Per_Vinyl = new int[4];
    public Parameters Stock = new Parameters();
    public Parameters Tuned = new Parameters();
}
