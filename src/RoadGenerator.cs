/*
 * Marks the race scene's road: a scene singleton that registers itself in Awake or is found on
 * first access.
 */
using UnityEngine;

public class RoadGenerator : MonoBehaviour
{
    private static RoadGenerator instance;

    public static RoadGenerator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RoadGenerator>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
