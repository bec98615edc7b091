/*
 * Holds switches for gas consumption and piston loss, serializable so they can be set in the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class DebugSettings {
	public bool gasConsumption = true;

	public bool pistonLoss = true;
}
