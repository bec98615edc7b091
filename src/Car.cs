/*
 * Marks one car of the main menu's selection: on each car that CarSelection shows and on each
 * selection dot of the menu (MainMenuGUI.tapCarSelectionDot reads it). index is the car's place in
 * CarSelection.cars (class n at index n-1) and tuning is that car's CarTuning.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	public int index;
	public CarTuning tuning;
}
