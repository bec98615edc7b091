/*
 * Base class that animates a panel's main widget in and out. Subclasses register items with their
 * in and out marker widgets. Enabling the object fades the whole widget from transparent to
 * opaque, then slides every item from its out marker to its in marker. HideWidget slides the items
 * back, fades to transparent and deactivates the object. runningAnimation stays true from the
 * start of either sequence until its last tween ends, so other code can poll it, and every tween
 * started is tracked so the next sequence can reset it first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainWidgetAnimationController : MonoBehaviour
{
    [HideInInspector]
    public bool runningAnimation = false;
    public float animationSpeed = 2f;
    /// <summary>
    /// When a subclass sets this, the come-in sound plays before the slide-in and the go-out sound
    /// before the fade-out.
    /// </summary>
    protected bool isComeSounds;

    /// <summary>
    /// These three lists are parallel: items[i] moves between inPositions[i] and outPositions[i].
    /// </summary>
    List<UIWidget> inPositions = new List<UIWidget>();
    List<UIWidget> outPositions = new List<UIWidget>();
    List<UIWidget> items = new List<UIWidget>();

    List<UITweener> tweenerList = new List<UITweener>();

    protected virtual void OnEnable()
    {
        // On an object that is active at load, OnEnable runs before a subclass Start has added
        // items, so that first pass only fades the widget in.
        StartAnimations();
        gameObject.GetComponent<UIWidget>().alpha = 0;
        for (int i = 0; i < items.Count; i++)
        {
            // Items are snapped to the out markers by world position before the fade, so each show
            // starts from the same place.
            items[i].transform.position = outPositions[i].transform.position;
        }
        // At the default speed of 2, the fade takes 0.5 s and each slide 0.25 s.
        TweenAlpha tweenerAlpha = TweenAlpha.Begin(gameObject, 1f / animationSpeed, 1f);
        tweenerList.Add(tweenerAlpha);
        EventDelegate.Add(tweenerAlpha.onFinished, () =>
        {
            if (isComeSounds)
                SoundManager.PlayGuiComeInSound();

            TweenPosition tweenerPosition = null;
            for (int i = 0; i < items.Count; i++)
            {
                tweenerPosition = TweenPosition.Begin(items[i].gameObject, 1f / animationSpeed / 2f, inPositions[i].transform.localPosition);
                tweenerList.Add(tweenerPosition);
            }
            // All slides share one duration, so the last one's finish marks the end. With no
            // items, the sequence ends right after the fade.
            if (tweenerPosition != null)
            {
                EventDelegate.Add(tweenerPosition.onFinished, () => 
                { 
                    StopAnimations(); 
                }, true);
            }
            else
            {
                StopAnimations();
            }
        }, true);
    }

    protected void AddItem(UIWidget item, UIWidget inPosition, UIWidget outPosition)
    {
        inPositions.Add(inPosition);
        outPositions.Add(outPosition);
        items.Add(item);
    }

    protected void AddItem(UISprite item, UISprite inPosition, UISprite outPosition)
    {
        inPositions.Add(inPosition);
        outPositions.Add(outPosition);
        items.Add(item);
    }

    /// <summary>
    /// Inicializálja a MainWidgetAnimationController változóit.
    /// </summary>
    protected void Initialize()
    {
        // Replaces the lists, so items registered earlier are dropped; subclasses call it before
        // AddItem.
        inPositions = new List<UIWidget>();
        outPositions = new List<UIWidget>();
        items = new List<UIWidget>();
    }

    /// <summary>
    /// A Start-ban beállítások.
    /// </summary>
    /// <param name="scale">Ez a változó nem kötelező, az inPosition mérete változhat a scrollViewDropDown miatt.</param>
    /// <param name="zoom">Igaz a beállítás, ha az az inPosition mérete változhat a scrollViewDropDown miatt.</param>
    /// <param name="zoomValue">Ez a változó nem kötelező, az inPosition mérete változhat a scrollViewDropDown miatt.</param>
    protected void SetDimensions(bool scale = false, bool zoom = false, int zoomValue = 1)
    {
        if (!scale)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Without scale, each item takes its in marker's width and height.
                items[i].SetDimensions(inPositions[i].width, inPositions[i].height);
            }
        }
        else
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (zoom)
                {
                    items[i].SetDimensions(inPositions[i].width * zoomValue, inPositions[i].height * zoomValue);
                }
                else
                {
                    // Integer division: an in marker 101 wide with a zoomValue of 2 gives an item
                    // 50 wide.
                    items[i].SetDimensions(inPositions[i].width / zoomValue, inPositions[i].height / zoomValue);
                }
            }
        }
    }

    public void HideWidget()
    {
        StartAnimations();
        TweenPosition tweenerPosition = null;

        for (int i = 0; i < items.Count; i++)
        {
            // Slides run first and the fade follows, the reverse of the OnEnable order.
            tweenerPosition = TweenPosition.Begin(items[i].gameObject, 1f / animationSpeed / 2f, outPositions[i].transform.localPosition);
            tweenerList.Add(tweenerPosition);
        }

        if (tweenerPosition != null)
        {
            EventDelegate.Add(tweenerPosition.onFinished, () =>
            {
                if (isComeSounds)
                    SoundManager.PlayGuiGoOutSound();

                TweenAlpha tweenerAlpha = TweenAlpha.Begin(gameObject, 1f / animationSpeed, 0);
                tweenerList.Add(tweenerAlpha);
                EventDelegate.Add(tweenerAlpha.onFinished, () =>
                {
                    Deactive();
                }, true);
            }, true);
        }
        else
        {
            // With no items there is nothing to slide, so the object is deactivated at once
            // without fading.
            Deactive();
        }
    }

    private void StartAnimations()
    {
        // Rewinds the tweens from the previous sequence before new ones start on the same objects.
        foreach (var item in tweenerList)
        {
            if (item != null)
                item.ResetToBeginning();
        }
        tweenerList.Clear();
        runningAnimation = true;
    }

    private void StopAnimations()
    {
        runningAnimation = false;
    }

    private void Deactive()
    {
        foreach (var item in tweenerList)
        {
            if (item != null)
                item.ResetToBeginning();
        }
        tweenerList.Clear();
        StopAnimations();
        // Deactivating the object means the next SetActive(true) runs OnEnable and the show
        // sequence again.
        gameObject.SetActive(false);
    }
}
