// Stand-in for NGUI's UIWidget: size, colour, alpha and the onChange notice, nothing drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public delegate void OnDimensionsChanged();

	/// <summary>
	/// Raised after width or height change, and once for the first layout: a widget starts
	/// "changed". It is raised at the widget's next Update or LateUpdate (so a change made during
	/// a frame is announced in that frame's LateUpdate), and only while onChange is set.
	/// </summary>
	public OnDimensionsChanged onChange;

	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected Color mColor = Color.white;

	[System.NonSerialized] bool mChanged = true;

	public int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public void SetDimensions(int w, int h)
	{
		if (w == mWidth && h == mHeight) return;
		mWidth = w;
		mHeight = h;
		mChanged = true;
	}

	/// <summary>Places the widget (centred pivot) on the rect x,y,w,h in its parent's space.</summary>
	public void SetRect(float x, float y, float w, float h)
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(x + w * 0.5f, y + h * 0.5f, p.z);
		SetDimensions(Round(w), Round(h));
	}

	static int Round(float f)
	{
		return (int)System.Math.Floor(f + 0.5f);
	}

	public virtual void MakePixelPerfect() { }

	/// <summary>Follows a UIWidget target: its world position shifted by the offsets, its size grown by them.</summary>
	protected override void OnAnchor()
	{
		Transform t = leftAnchor.target;
		if (t == null) t = rightAnchor.target;
		if (t == null) t = bottomAnchor.target;
		if (t == null) t = topAnchor.target;
		if (t == null) return;
		UIWidget target = t.GetComponent<UIWidget>();
		if (target == null) return;

		int l = leftAnchor.absolute, r = rightAnchor.absolute;
		int b = bottomAnchor.absolute, tp = topAnchor.absolute;
		Vector3 tpos = t.position;
		Vector3 own = transform.position;
		transform.position = new Vector3(tpos.x + (l + r) * 0.5f, tpos.y + (b + tp) * 0.5f, own.z);
		SetDimensions(target.width - l + r, target.height - b + tp);
	}

	protected override void OnRectUpdate() { RaiseChange(); }

	protected override void OnRectLateUpdate() { RaiseChange(); }

	void RaiseChange()
	{
		if (!mChanged || onChange == null) return;
		mChanged = false;
		onChange();
	}
}
