/*
 * Keeps a child scroll view sized to several pages of this widget and places it again whenever the
 * widget's dimensions change. It then tells the scroll view's Paginator to recompute its page
 * size.
 */
using UnityEngine;

public class PaginatorSizer : MonoBehaviour
{

    private UIWidget widget;
  
    /// <summary>
    /// The scroll view's width is pages times this widget's width, so a 600 x 400 widget gives an
    /// 1800 x 400 scroll view.
    /// </summary>
    private int pages = 3;

    // Use this for initialization
	void Start ()
	{

		widget = GetComponent<UIWidget>();
        // This assignment replaces any onChange handler already set on this widget.
        widget.onChange = new UIWidget.OnDimensionsChanged( ReSize );

        ReSize();

	}

    /// <summary>
    /// Sets the scroll view's rect first, then moves it to this widget's world position and shifts
    /// it right by one widget width in local space, so its place does not depend on where SetRect
    /// left it. The Paginator update comes last so it sees the new size.
    /// </summary>
    public void ReSize()
    {
        
        Vector3 pos = transform.localPosition;
        Vector2 size = widget.localSize;
        
        Logger.Log("ScrollViewContainer(Widget) Pos: (" + pos.x + ", " + pos.y + "), Size: (" + size.x + "," + size.y + ")" );

        UIWidget scrollView = transform.FindChild( "Scroll View" ).GetComponent<UIWidget>();

        // hack: position scroll view at the parent position (so the scroll will ALLWAYS have the same position
        Vector3 parentPosition = widget.transform.position;
        
        // calcuate the new scrollView size
        scrollView.SetRect(
            0 ,
            0 ,
            pages * size.x,
            size.y
        );

        // position scrollview at parent position
        scrollView.transform.position = parentPosition;

        // make scrollview positioned relatively to itself
        scrollView.transform.localPosition = new Vector3( scrollView.transform.localPosition.x + size.x, scrollView.transform.localPosition.y );

        // traverse the scroll view and set the position of the paginator
        transform.FindChild( "Scroll View" ).GetComponent<Paginator>().UpdatePageSize();

    }

}
