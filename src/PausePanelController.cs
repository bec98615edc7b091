/*
 * Hides the pause panel's main widget when the scene starts.
 */
using UnityEngine;


public class PausePanelController : MonoBehaviour
{
    public UIWidget mainWidget;

    void Start()
    {
        mainWidget.gameObject.SetActive(false);
    }
}
