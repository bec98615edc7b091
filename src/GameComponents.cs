/*
 * Marks the race scene's object that holds its components: a scene singleton that registers
 * itself in Awake or is found on first access.
 */
using UnityEngine;

public class GameComponents : MonoBehaviour
{
    private static GameComponents instance;

    public static GameComponents Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameComponents>();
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
