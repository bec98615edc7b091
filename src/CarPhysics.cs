/*
 * Drives a car forward along z each frame. The player's car (GameMode.Instance.car) speeds up to
 * topSpeed by acceleration while the race is ingame, and slows down to a stop by it once the tank
 * (GameMode.tank) is empty; it hands its speed and the tank to its CarSound, when it has one. It
 * drives in lane (an index of GameMode.allLanes, at first the one nearest its x): ChangeLane moves
 * it one lane, counted as a lane switch, and the car slides to that lane's x at steering units a
 * second. A traffic car keeps its lane's speed from SpawnManager, reading the lane from the
 * PopulationGroup that placed it. blackCar marks the black traffic car, passed one that the
 * player's car has passed.
 *
 * GameMode sets topSpeed and steering from the selected car's tuning; the view sets acceleration.
 */
using UnityEngine;

public class CarPhysics : MonoBehaviour
{
    public float topSpeed = 60f;
    public float acceleration = 10f;
    public float speed;
    public float steering = 20f;
    public bool blackCar;

    [HideInInspector]
    public int lane;
    [HideInInspector]
    public bool passed;

    [HideInInspector]
    public Transform trans;

    private CarSound carSound;
    private PopulationGroup group;

    private void Awake()
    {
        trans = transform;
        carSound = GetComponent<CarSound>();
    }

    private void Start()
    {
        group = GetComponent<PopulationGroup>();
        lane = GameMode.Instance.NearestLane(trans.position.x);
    }

    public void ChangeLane(int direction)
    {
        int to = Mathf.Clamp(lane + direction, 0, GameMode.Instance.allLanes.Count - 1);
        if (to != lane)
        {
            lane = to;
            GameMode.Instance.raceStats.laneSwitches++;
        }
    }

    /// <summary>True while the car slides from one lane to another.</summary>
    public bool BetweenLanes()
    {
        return trans.position.x != GameMode.Instance.allLanes[lane].position.x;
    }

    private void Update()
    {
        if (GameMode.Instance.car == this)
        {
            if (GameMode.Instance.state != GameMode.eState.ingame)
            {
                return;
            }
            float tank = GameMode.Instance.tank;
            speed = Mathf.MoveTowards(speed, tank > 0f ? topSpeed : 0f, acceleration * Time.deltaTime);
            if (carSound != null)
            {
                carSound.updateSound(tank, speed, topSpeed);
            }
            Vector3 position = trans.position;
            position.x = Mathf.MoveTowards(position.x, GameMode.Instance.allLanes[lane].position.x, steering * Time.deltaTime);
            trans.position = position;
        }
        else
        {
            speed = SpawnManager.Instance.getTrafficSpeed(group.lane.index);
        }
        trans.position += Vector3.forward * (speed * Time.deltaTime);
    }
}
