/*
 * Loops a pair of arrow sprites around a fuel sign. Each cycle snaps both arrows back to their
 * start markers and to transparent, then fades them in to 0.7 alpha while sliding them 200 units
 * sideways, and the end of the first arrow's fade starts the next cycle. Show turns the widget on
 * and starts the loop. Hide turns it off and clears the flag that lets the loop restart. A static
 * Instance lets other code reach the one controller in the scene.
 */
using UnityEngine;

public class FuelSignArrowsController : MonoBehaviour
{
    public enum eDirections { Left, Right};

    public UIWidget fuelSignArrowsWidget;
    public UISprite arrow1, arrow2;
    public UISprite arrow1Start, arrow2Start;
    /// <summary>
    /// Cycles per second. Each fade and slide lasts 1 / arrowAnimSpeed seconds, so the default of 2
    /// gives 0.5 s.
    /// </summary>
    public float arrowAnimSpeed = 2f;

    public eDirections arrowDirection = eDirections.Left;
    private bool needArrowAnim;

    private static FuelSignArrowsController instance;

    /// <summary>
    /// Returns the object registered in Awake, or searches the scene when nothing has registered
    /// yet.
    /// </summary>
    public static FuelSignArrowsController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FuelSignArrowsController>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public void Awake()
    {
        instance = this;
    }

    void StartArrowAnim()
    {
        // Checked at the start of each cycle, so after Hide the running tween ends and the loop
        // stops there.
        if (!needArrowAnim) return;

        arrow1.transform.localPosition = arrow1Start.transform.localPosition;
        arrow2.transform.localPosition = arrow2Start.transform.localPosition;
        arrow1.alpha = arrow2.alpha = 0f;
        float xOffset = 200;
        // Left keeps +200, so target x = start x − 200; Right flips the sign, so a start x of 50
        // gives a target of 250.
        if (arrowDirection == eDirections.Right) xOffset *= -1;

        Vector3 arrow1Target = new Vector3(arrow1Start.transform.localPosition.x - xOffset, arrow1Start.transform.localPosition.y);
        Vector3 arrow2Target = new Vector3(arrow2Start.transform.localPosition.x - xOffset, arrow2Start.transform.localPosition.y);
        
        TweenAlpha tweenerAlpha = TweenAlpha.Begin(arrow1.gameObject, 1f / arrowAnimSpeed, 0.7f);
        TweenAlpha.Begin(arrow2.gameObject, 1f / arrowAnimSpeed, 0.7f);

        TweenPosition.Begin(arrow1.gameObject, 1f / arrowAnimSpeed, arrow1Target);
        TweenPosition.Begin(arrow2.gameObject, 1f / arrowAnimSpeed, arrow2Target);

        // Chains the next cycle on the first arrow's fade. Both arrows share one duration, so they
        // finish together.
        EventDelegate.Add(tweenerAlpha.onFinished, StartArrowAnim);
    }

    private void HideMe()
    {
        fuelSignArrowsWidget.gameObject.SetActive(false);
    }

    public void Show()
    {
        fuelSignArrowsWidget.gameObject.SetActive(true);
        // Without arrow1 assigned, only the widget is shown and no animation runs.
        if (arrow1)
        {
            needArrowAnim = true;
            StartArrowAnim();
        }
    }

    public void Hide()
    {
        needArrowAnim = false;
        fuelSignArrowsWidget.gameObject.SetActive(false);
    }

    public bool ActiveWidget()
    {
        return fuelSignArrowsWidget.gameObject.activeSelf;
    }
}
