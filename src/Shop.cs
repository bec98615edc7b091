/*
 * The Shop prefab's component; the game only keeps track of its instance.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public static Shop Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }
}
