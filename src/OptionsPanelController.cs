/*
 * Hides the options panel's base widget when the scene starts, so the panel begins closed.
 */
using UnityEngine;

/// <summary>
/// Control the Options panel
/// </summary>
public class OptionsPanelController : MonoBehaviour
{
	/// <summary>
	/// base widget of the Options panel
	/// </summary>
	public UIWidget mainWidget;
	/// <summary>
	/// Actual Options panel
	/// </summary>
	public UIWidget optionsWindget;
	
	void Start()
	{
		mainWidget.gameObject.SetActive(false);
	}


}
