// Stand-in for NGUI's UIRect (base of widgets and panels): anchors and alpha, headless.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: the target it follows and a pixel offset from the target's side.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	/// <summary>True while any side has a target.</summary>
	public bool isAnchored
	{
		get
		{
			return leftAnchor.target != null || rightAnchor.target != null ||
				bottomAnchor.target != null || topAnchor.target != null;
		}
	}

	/// <summary>All four sides follow go with the given pixel offsets.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		SetSide(leftAnchor, t, left);
		SetSide(bottomAnchor, t, bottom);
		SetSide(rightAnchor, t, right);
		SetSide(topAnchor, t, top);
	}

	static void SetSide(AnchorPoint side, Transform target, int absolute)
	{
		side.target = target;
		side.relative = 0f;
		side.absolute = absolute;
	}

	/// <summary>Applies the anchors now.</summary>
	public void UpdateAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	/// <summary>Clears the anchor targets, so the rect no longer follows anything.</summary>
	public void ResetAndUpdateAnchors()
	{
		leftAnchor.target = null;
		rightAnchor.target = null;
		bottomAnchor.target = null;
		topAnchor.target = null;
	}

	/// <summary>Moves and sizes the rect after its anchor target; nothing for a plain rect.</summary>
	protected virtual void OnAnchor() { }

	protected virtual void OnRectUpdate() { }

	protected virtual void OnRectLateUpdate() { }

	// The only Update and LateUpdate in the widget hierarchy; subclasses hook the virtuals.
	protected void Update()
	{
		if (isAnchored) OnAnchor();
		OnRectUpdate();
	}

	protected void LateUpdate()
	{
		OnRectLateUpdate();
	}
}
