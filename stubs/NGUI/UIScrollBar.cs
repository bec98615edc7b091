// Stand-in for NGUI's UIScrollBar: a slider used as a scroll position.
public class UIScrollBar : UISlider
{
}
