/*
 * Drives a car forward along z each frame. The player's car (GameMode.Instance.car) speeds up to
 * topSpeed by acceleration while the race is ingame and hands its speed to its CarSound, when it
 * has one. A traffic car keeps its lane's speed from SpawnManager, reading the lane from the
 * PopulationGroup that placed it. blackCar marks the black traffic car.
 *
 * The view sets topSpeed (above the traffic's maxSpeed) and acceleration on the player's car.
 */
using UnityEngine;

public class CarPhysics : MonoBehaviour
{
    public float topSpeed = 60f;
    public float acceleration = 10f;
    public float speed;
    public bool blackCar;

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
    }

    private void Update()
    {
        if (GameMode.Instance.car == this)
        {
            if (GameMode.Instance.state != GameMode.eState.ingame)
            {
                return;
            }
            speed = Mathf.MoveTowards(speed, topSpeed, acceleration * Time.deltaTime);
            if (carSound != null)
            {
                // There is no fuel, so the tank counts as full.
                carSound.updateSound(1f, speed, topSpeed);
            }
        }
        else
        {
            speed = SpawnManager.Instance.getTrafficSpeed(group.lane.index);
        }
        trans.position += Vector3.forward * (speed * Time.deltaTime);
    }
}
