/*
 * The race's touch gestures component on the GUI root. GuiRootPanelLoader keeps it disabled until
 * the GUI is set up, and turns it on only in race scenes.
 */
using UnityEngine;

public class Gestures : MonoBehaviour
{
}
