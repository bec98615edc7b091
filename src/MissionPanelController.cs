/*
 * Hides the missions panel's main widget when the scene starts.
 */
using UnityEngine;

public class MissionPanelController : MonoBehaviour
{
	public UIWidget mainWidget;

	void Start()
	{
		mainWidget.gameObject.SetActive(false);
	}
}
