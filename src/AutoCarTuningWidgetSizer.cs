/*
 * After each enable, waits for the end of the frame, copies the parent's width onto the widget and
 * sets its left anchor offset, plus the offset on the chosen side, to zero. Each offset that was
 * not zero restarts the coroutine to recheck. Once Check finds the offset already zero,
 * RunUpdateDimnsion becomes false.
 */
using System.Collections;
using UnityEngine;

public class AutoCarTuningWidgetSizer : MonoBehaviour
{
	public enum types : int
	{
		LEFT = 0,
		RIGHT = 1
	}

	public UIWidget widget;
	public UIWidget parentWidget;
	public types anchorType;

	private bool runUpdateDimnsion;

	public bool RunUpdateDimnsion
	{
		get { return this.runUpdateDimnsion; }
		set { this.runUpdateDimnsion = value; }
	}

	public void OnEnable()
	{
		this.runUpdateDimnsion = true;
		StartCoroutine(UpdateDimension());
	}

	private IEnumerator UpdateDimension()
	{
		yield return new WaitForEndOfFrame();

		widget.width = parentWidget.width;

		if (widget.leftAnchor.absolute != 0)
		{
			widget.leftAnchor.absolute = 0;
			StartCoroutine (UpdateDimension ());
		}

		if (this.anchorType == types.LEFT)
		{
			this.Check (ref widget.leftAnchor.absolute);
		}
		else
		{
			this.Check (ref widget.rightAnchor.absolute);
		}
	}

	/// <summary>
	/// Takes the anchor offset by ref so it can zero the NGUI field directly.
	/// </summary>
	private void Check(ref int widgetAnchor)
	{
		if (widgetAnchor != 0)
		{ 
			widgetAnchor = 0;
			StartCoroutine (UpdateDimension ());
		}
		else
		{
			this.runUpdateDimnsion = false;
		}
	}
}
