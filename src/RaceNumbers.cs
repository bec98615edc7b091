/*
 * Holds the ten digit materials that CarPaint puts on a car's race number, digit d at index d.
 * The view sets racenumbers.
 */
using UnityEngine;

public class RaceNumbers : MonoBehaviour
{
    public Material[] racenumbers = new Material[10];

    private static RaceNumbers instance;

    public static RaceNumbers Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RaceNumbers>();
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
