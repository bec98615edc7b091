/*
 * Holds the car classes (class n at index n-1) and the traffic colours, whose first entry is the
 * black car's. loadClass is the class asked for by the next menu load, -1 when none is.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarClasses : MonoBehaviour
{
    public List<CarClass> carClasses = new List<CarClass>();
    public List<Color> colors = new List<Color>();

    public static int loadClass = -1;

    private static CarClasses instance;

    public static CarClasses Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CarClasses>();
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
