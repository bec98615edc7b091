/*
 * Slides a button between an off-screen OutSide marker and an on-screen InSide marker using
 * position and alpha tweens, and notifies listeners when an animation ends. The button's rect
 * follows OutSide's size through OutSide's onChange. ComeIn waits until that has fired once, and
 * Update replays any request made too early. ComeIn chains the slide-in to a fade down to half
 * alpha before finishing, while GoOut slides back and then finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PauseBTNAnim : MonoBehaviour
{

    public int AnimState;
    
    public UIWidget InSide;
    public UIWidget OutSide;

    /// <summary>
    /// Every duration is divided by this value, so at 2 the slide takes 0.25 s and the fade 0.75 s.
    /// </summary>
    public float animSpeed = 1f;

    // size stuff
    private UIWidget widget;
    private bool gotOnMimensionChange = false;
    /// <summary>
    /// Set when ComeIn is called before OutSide's first dimension change, so Update can start it
    /// once later.
    /// </summary>
    private bool needStartAnimWhenDimensionChanged;

    // A callback that can receive notification when the animation finishes.
	public List< EventDelegate > onFinishedAnimation = new List<EventDelegate>(); //!< Delegate to envoke when animation completes

    // Use this for initialization
	void Start ()
	{
        // start at the outside position
        transform.localPosition = OutSide.transform.localPosition;

        widget = GetComponent<UIWidget>();
        OutSide.onChange = new UIWidget.OnDimensionsChanged( DimensionChange );

    }

    void DimensionChange()
    {
        // Sizes this widget to OutSide with the rect centred on OutSide's local position. For
        // example, OutSide at (100, 50) sized 80 x 40 gives an 80 x 40 rect starting at (60, 30).
        widget.SetRect( 
            OutSide.transform.localPosition.x - OutSide.localSize.x/2f, 
            OutSide.transform.localPosition.y - OutSide.localSize.y / 2f, 
            OutSide.localSize.x, 
            OutSide.localSize.y 
        );
        gotOnMimensionChange = true;
    }

    /// <summary>
    /// Animation that brings the button in
    /// </summary>
    public void ComeIn()
    {

        if ( !gotOnMimensionChange )
        {
            needStartAnimWhenDimensionChanged = true;
            return;
        }

        // enable it
        GetComponent<UIWidget>().alpha = 1;

        // start animation
        TweenPosition tweenAnim = TweenPosition.Begin( gameObject, 0.5f / animSpeed, InSide.transform.localPosition );
        // One-shot, so the slide of a later GoOut doesn't run NextAnim.
        EventDelegate.Add( tweenAnim.onFinished, NextAnim, true );

        // Activate moving elements panel
        GameUIPanels.GetPanel( PanelName.Moving_Elements_Panel ).gameObject.SetActive( true );
        
    }

    public void GoOut()
    {
        // Activate moving elements panel
        GameUIPanels.GetPanel( PanelName.Moving_Elements_Panel ).gameObject.SetActive( true );

        // start animation
        TweenPosition tweenAnim = TweenPosition.Begin( gameObject, 0.5f / animSpeed, OutSide.transform.localPosition );
        // One-shot, so FinishAnim is removed from this tween after it runs once.
        EventDelegate.Add( tweenAnim.onFinished, FinishAnim, true );
    }

    void NextAnim()
    {
        TweenAlpha tweenAnim = TweenAlpha.Begin( gameObject, 1.5f / animSpeed, .5f );
        EventDelegate.Add( tweenAnim.onFinished, FinishAnim, true );
    }

    /// <summary>
    /// Called when this animation finish
    /// </summary>
    void FinishAnim()
    {

        // notify other objects about ending animation
        if ( onFinishedAnimation != null )
        {
            EventDelegate.Execute( onFinishedAnimation ); // calls the subscribers
            // Replacing the list means each subscriber runs for one finished animation only and
            // must subscribe again for the next.
            onFinishedAnimation = new List<EventDelegate>(); // reset
        }

    }
    
    // Update is called once per frame
    void Update()
    {

        if ( needStartAnimWhenDimensionChanged && gotOnMimensionChange )
        {
            needStartAnimWhenDimensionChanged = false;
            ComeIn();
        }

    }
}
