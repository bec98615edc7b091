// Stand-in for NGUI's UILabel: a widget holding text and gradient colours, nothing drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;

	/// <summary>The label's text; null is stored as "".</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>NGUI fits the label to its text; no text is measured here.</summary>
	public override void MakePixelPerfect() { }
}
