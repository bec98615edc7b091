/*
 * Holds the data for one car class: its prefabs, shop prefab name, combo multiplier and the player
 * level that unlocks it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarClass : MonoBehaviour
{
	public List<GameObject> carPrefabs;
	public List<string> carPrefabNames;

	public string carShopPrefabName;

	public float comboMultiplier = 1.0f;
    /// <summary>
    /// Read by the swipe hint to detect a class unlocked by the current level.
    /// </summary>
    public int requiredLevel = 1;
}
