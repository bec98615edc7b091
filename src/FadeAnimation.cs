/*
 * The fade that the main menu's animated pieces share: a piece fades in from transparent or out
 * over duration, or at once when now is true, and its finish list (onFinishedAnimation or another
 * of the piece's lists) then runs once and is emptied. A new fade on the same object replaces the
 * finish of the one it cuts short, so only the last request ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class FadeAnimation : MonoBehaviour
{
	public float duration = 0.3f;

	public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();

	protected void Fade(GameObject go, bool comeIn, bool now, EventDelegate.Callback finish)
	{
		TweenAlpha tween = TweenAlpha.Begin(go, now ? 0f : duration, comeIn ? 1f : 0f);
		tween.onFinished.Clear();
		if (now)
		{
			finish();
			return;
		}
		if (comeIn)
		{
			tween.from = 0f;
			tween.Sample(0f, false);
		}
		EventDelegate.Add(tween.onFinished, finish, true);
	}

	protected void FinishAnim()
	{
		RunOnce(ref onFinishedAnimation);
	}

	protected static void RunOnce(ref List<EventDelegate> list)
	{
		EventDelegate.Execute(list);
		list = new List<EventDelegate>();
	}
}
