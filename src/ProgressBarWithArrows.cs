/*
 * Moves an NGUI progress bar toward a target value in fixed per-frame steps. While a
 * right-pointing bar is shown, it also loops two arrow sprites from their start markers along the
 * bar. The last instance to wake can be reached through the static Instance. SetValue writes both
 * the target and the current value, so the bar jumps at once, and Update eases only when the two
 * differ.
 */
using System;
using UnityEngine;
using UMU;

/// <summary>
/// Controls a progress bar with arrows
/// </summary>
public class ProgressBarWithArrows : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Number of frames an eased change is spread over.
    /// </summary>
    private const float TWEEN_DURATION_IN_FRAMES = 20f;

    public enum eDirections
    {
        Left,
        Right
    }

    #endregion

    // Singleton
    public static ProgressBarWithArrows Instance;

    /// <summary>
    /// Only Right looks up the arrow sprites, and Show animates only when arrow1 was found, so Left
    /// bars show no arrows.
    /// </summary>
    public eDirections arrowDirection;
    private UIProgressBar progressBar;

    private float actualValue = 1f;
    private float newValue = 1f;
    /// <summary>
    /// Per-frame step, fixed when easing begins and reset to 0 once the target is reached.
    /// </summary>
    private float changeStep = 0f;

    private UISprite arrow1;
    private UISprite arrow2;
    private UISprite arrow1Start;
    private UISprite arrow2Start;
    public float arrowAnimSpeed = 2f;
    private bool needArrowAnim = false;

    // Use this for initialization
    private void Awake()
    {

        // The last instance to wake takes over the static.
        Instance = this;

        progressBar = GetComponent<UIProgressBar>();

        if ( arrowDirection == eDirections.Right )
        {
            arrow1 = transform.FindChild( "Arrow1" ).GetComponent<UISprite>();
            arrow2 = transform.FindChild( "Arrow2" ).GetComponent<UISprite>();
            arrow1Start = transform.FindChild( "Arrow1Start" ).GetComponent<UISprite>();
            arrow2Start = transform.FindChild( "Arrow2Start" ).GetComponent<UISprite>();
        }

        progressBar.value = this.actualValue;
        
    }

    // Use this for initialization
    void Start()
    {

    }

    public void OnDestroy()
    {

        // Cleared only if this instance still holds it, so destroying an older bar keeps a newer
        // one reachable.
        if ( ProgressBarWithArrows.Instance == this )
        {
            ProgressBarWithArrows.Instance = null;
        }

    }

    public void SetValue( float value )
    {
        this.newValue = value;
        this.actualValue = value;

        this.progressBar.value = this.actualValue;

    }

    public float GetValue()
    {
        return this.actualValue;
    }

    void Update()
    {

        // Example: going from 1 toward 0.4 the step is -0.6 / 20 = -0.03, so after about 20 frames
        // the gap falls within 0.01 and the bar snaps to 0.4.
        if ( Mathf.Abs( this.actualValue - this.newValue ) > 0.01 )
        {
            if ( this.changeStep == 0f )
            {
                this.changeStep = ( this.newValue - this.actualValue ) / TWEEN_DURATION_IN_FRAMES;
            }

            this.actualValue = this.actualValue + this.changeStep;
            this.progressBar.value = this.actualValue;

        }
        else
        {
            this.actualValue = this.newValue;
            this.progressBar.value = this.actualValue;
            this.changeStep = 0f;
        }

    }

    /// <summary>
    /// Each cycle puts both arrows back on their start markers, then fades them to 0.7 alpha and
    /// moves them 200 units to the right over 1 / arrowAnimSpeed seconds (0.5 s at 2). When
    /// arrow1's fade finishes it starts the next cycle, until Hide clears needArrowAnim.
    /// </summary>
    private void StartArrowAnim()
    {

        if ( !needArrowAnim ) { return; }

        arrow1.transform.localPosition = arrow1Start.transform.localPosition;
        arrow2.transform.localPosition = arrow2Start.transform.localPosition;

        var pixels2Move = 200f;
        if ( arrowDirection == eDirections.Right )
        {
            pixels2Move *= -1;
        }

        Vector3 arrow1end = new Vector3( arrow1Start.transform.localPosition.x - pixels2Move, arrow1Start.transform.localPosition.y );
        Vector3 arrow2end = new Vector3( arrow2Start.transform.localPosition.x - pixels2Move, arrow2Start.transform.localPosition.y );

        // animate
        var tweenArrow1 = TweenAlpha.Begin( arrow1.gameObject, 1f / arrowAnimSpeed, .7f );
        TweenAlpha.Begin( arrow2.gameObject, 1f / arrowAnimSpeed, .7f );
        TweenPosition.Begin( arrow1.gameObject, 1f / arrowAnimSpeed, arrow1end );
        TweenPosition.Begin( arrow2.gameObject, 1f / arrowAnimSpeed, arrow2end );

        EventDelegate.Add( tweenArrow1.onFinished, StartArrowAnim );
        
    }

    /// <summary>
    /// Shows the Progress Bar.
    /// </summary>
    public void Show()
    {

        gameObject.SetActive( true );

        if ( arrow1 )
        {
            needArrowAnim = true;
            StartArrowAnim();
        }

    }

    public void Hide()
    {
        needArrowAnim = false;
        gameObject.SetActive( false );
    }

    /// <summary>
    /// Deactivates the bar without clearing needArrowAnim, unlike Hide.
    /// </summary>
    void HideMe()
    {
        gameObject.SetActive( false );
    }

}
