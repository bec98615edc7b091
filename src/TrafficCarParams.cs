/*
 * The traffic car prefab's speed range: SpawnManager spreads the lanes' speeds between minSpeed
 * (the last lane) and maxSpeed (lane 1).
 */
using UnityEngine;

public class TrafficCarParams : MonoBehaviour
{
    public float minSpeed = 20f;
    public float maxSpeed = 35f;
}
