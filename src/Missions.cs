/*
 * The Missions prefab: every mission in the order the player gets them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Missions : MonoBehaviour
{
    public List<Mission> missions = new List<Mission>();

    private static Missions instance;

    public static Missions Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Missions>();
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
