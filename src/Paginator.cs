/*
 * Turns the pages of the main menu's Scroll View (on "Scroll View", with a UIWidget three pages
 * wide, which PaginatorSizer sizes and places on page 0): page 0 tuning, 1 paint, 2 colour. The
 * pages' containers sit side by side in the Scroll View, one page width apart (CarTuningContainer,
 * CarPaintContainer, CarColorContainer at x = -width/3, 0, +width/3), and turning to a page moves
 * the Scroll View so that page shows, over duration. A page change raises
 * TutorialSwipeAnimationController.TuningSwipeEvent. While touchable (from the start), a swipe on
 * the Scroll View of swipeDistance or more to the left turns to the next page, to the right the
 * previous one. ComeIn fades the Scroll View up from transparent, GoOut fades it out;
 * onFinishedAnimation runs once when either ends (at once when now is true) and is then emptied.
 */
using UnityEngine;

public class Paginator : FadeAnimation
{
	public float swipeDistance = 50f;


	private static int actualPage = 0;

	private UIWidget widget;
	private Vector3 firstPagePosition;
	private float pageWidth;
	private bool touchable = true;
	private float drag;

	void Awake()
	{
		actualPage = 0;
		widget = GetComponent<UIWidget>();
		UpdatePageSize();
	}

	public static int GetActualPage()
	{
		return actualPage;
	}

	public void selectPage0()
	{
		SelectPage(0);
	}

	public void selectPage1()
	{
		SelectPage(1);
	}

	public void selectPage2()
	{
		SelectPage(2);
	}

	public void SetTouchable(bool isTouchable)
	{
		touchable = isTouchable;
	}

	/// <summary>
	/// Called right after the Scroll View has been placed on page 0; puts it back on the actual
	/// page.
	/// </summary>
	public void UpdatePageSize()
	{
		pageWidth = widget.width / 3f;
		firstPagePosition = transform.localPosition;
		transform.localPosition = PagePosition(actualPage);
	}

	public void ComeIn(bool now)
	{
		Fade(gameObject, true, now, FinishAnim);
	}

	public void GoOut(bool now)
	{
		Fade(gameObject, false, now, FinishAnim);
	}

	private void SelectPage(int page)
	{
		bool changed = page != actualPage;
		actualPage = page;
		TweenPosition.Begin(gameObject, duration, PagePosition(page));
		if (changed)
			TutorialSwipeAnimationController.TuningSwipeEvent(page);
	}

	private Vector3 PagePosition(int page)
	{
		return new Vector3(firstPagePosition.x - page * pageWidth, firstPagePosition.y, firstPagePosition.z);
	}


	void OnPress(bool isDown)
	{
		if (isDown)
		{
			drag = 0f;
			return;
		}
		if (!touchable)
			return;

		if (drag <= -swipeDistance && actualPage < 2)
			SelectPage(actualPage + 1);
		else if (drag >= swipeDistance && actualPage > 0)
			SelectPage(actualPage - 1);
	}

	void OnDrag(Vector2 delta)
	{
		drag += delta.x;
	}
}
