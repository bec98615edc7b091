// Stand-in for NGUI's UIProgressBar: a value clamped to 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
