/*
 * Shows one leaderboard row as NGUI labels for rank, driver name and points over a background
 * sprite. Init must run before any setter, because it looks up the child widgets by name.
 */
using UnityEngine;

public class LeaderBoardItem : MonoBehaviour
{
    public UIWidget leaderBoardTable;

    public int row_number = 1;
    private UILabel Position;
    private UILabel DriverName;
    private UILabel Points;
    private UISprite BackGround;
   
    public void Init()
    {
        Position = transform.FindChild("Position").GetComponent<UILabel>();
        DriverName = transform.FindChild("Name").GetComponent<UILabel>();
        Points = transform.FindChild("Point").GetComponent<UILabel>();
        BackGround = transform.FindChild("BackGround").GetComponent<UISprite>();
    }

    /// <summary>
    /// 0 picks the dark stripe and 1 the light stripe, which callers can alternate per row. 2 picks
    /// the player-row sprite. Any other value falls back to dark.
    /// </summary>
    public void SetBackground(int type)
    {
        switch (type)
        {
            case (0):
                BackGround.spriteName = "menu_content_leaderboard_darkline";
                break;
            case (1):
                BackGround.spriteName = "menu_content_leaderboard_lightline";
                break;
            case (2):
                BackGround.spriteName = "menu_content_leaderboard_playerline2";
                break;
            default:
                BackGround.spriteName = "menu_content_leaderboard_darkline";
                break;
        }
    }

    public void SetPosition(string position)
    {
        Position.text = position;
    }

    public void SetDriverName(string name)
    {
        DriverName.text = name;
    }

    public void SetPoints(string points)
    {
        Points.text = points;
    }

    public void SetPositionSign(int type)
    {
    }

    /// <summary>
    /// Keeps only x. The two-argument Vector3 constructor sets z to 0, and y becomes the given
    /// position.
    /// </summary>
    public void SetItemPosition(float position)
    {
        Vector3 current = transform.localPosition;
        transform.localPosition = new Vector3(current.x, position);
    }

    public void StartTween(float delay)
    {
        TweenPosition tween = gameObject.AddComponent<TweenPosition>();
        tween.from = (transform.localPosition - new Vector3(-1800, 0, 0));
        tween.to = transform.localPosition;
        tween.style = UITweener.Style.Once;
        tween.method = UITweener.Method.EaseOut;
        tween.duration = 0.5f;
        tween.delay = delay;
    }
}
