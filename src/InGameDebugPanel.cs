/*
 * Holds the in-game debug panel's label and night-race button for other code to reach.
 */
using UnityEngine;

public class InGameDebugPanel : MonoBehaviour {
    public UILabel label;
    public UIWidget nightraceButton;
}
