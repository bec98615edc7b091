// Stand-in for NGUI's UITweener: the base of the tweens, run headless by Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	[NonSerialized] float mFactor;
	[NonSerialized] float mDirection = 1f;
	[NonSerialized] bool mStarted;
	[NonSerialized] float mDelayLeft;

	/// <summary>Back to the start: factor 0, start value applied; the tween stays enabled or not as it was.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mDirection = 1f;
		mFactor = 0f;
		Sample(0f, false);
	}

	/// <summary>Applies the eased value for factor.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets the T on go (adding one if needed) and restarts it: Once, Linear, no delay, the given duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.delay = 0f;
		comp.style = Style.Once;
		comp.method = Method.Linear;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	// Advances by real time when ignoreTimeScale (so tweens run while the game is paused).
	protected void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			return;
		}

		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = 1f;
			}
		}

		if (style == Style.Once && mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f, true);
			enabled = false;
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	// Runs the finish list; one-shot entries are dropped, the rest stay for the next run.
	void Finish()
	{
		List<EventDelegate> old = onFinished;
		onFinished = new List<EventDelegate>();
		if (old == null) return;
		EventDelegate.Execute(old);
		for (int i = 0; i < old.Count; i++)
		{
			EventDelegate ed = old[i];
			if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed);
		}
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - MathF.Cos(f * MathF.PI * 0.5f);
			case Method.EaseOut: return MathF.Sin(f * MathF.PI * 0.5f);
			case Method.EaseInOut: return 0.5f - 0.5f * MathF.Cos(f * MathF.PI);
			default: return f;
		}
	}
}
