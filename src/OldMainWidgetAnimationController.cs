/*
 * Slides a list of configured items between in and out marker widgets, with an optional extra
 * widget faded alongside. After a slide in, each item is anchored to its in marker so it follows
 * it. Before a slide out the anchors are cleared, and afterwards each item is anchored to its out
 * marker. A static runningAnimation flag, shared by every instance, is true while either slide
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class OldMainWidgetAnimationController : MonoBehaviour
{
    public float animationSpeed = 2f;
    public List<AnimationPositions> positons = new List<AnimationPositions>();
    public UIWidget otherItems;
 
    private float timer;
    [HideInInspector]
    public static bool runningAnimation = false;

    protected virtual void Start()
    {
        for (int i = 0; i < positons.Count; i++)
        {
            // Items take their in marker's size once at start; later slides only move them.
            positons[i].item.SetDimensions(positons[i].inPosition.width, positons[i].inPosition.height);
        }
    }

    public void ShowWidget()
    {
        runningAnimation = true;

        for (int i = 0; i < positons.Count; i++)
        {
            // Snaps items to the out markers by world position, so every show starts from the same
            // place.
            positons[i].item.transform.position = positons[i].outPosition.transform.position;
        }

        TweenPosition tweenerPosition = null;

        if (otherItems != null)
        {
            otherItems.gameObject.SetActive(true);
            otherItems.alpha = 0;
            // Clearing the finish list drops the switch-off of a hide that this show cuts short.
            TweenAlpha.Begin(otherItems.gameObject, 1f / animationSpeed, 1).onFinished.Clear();
        }

        for (int i = 0; i < positons.Count; i++)
        {
            // The slide takes half the fade time: 0.25 s against 0.5 s at the default speed of 2.
            tweenerPosition = TweenPosition.Begin(positons[i].item.gameObject, 1f / animationSpeed / 2f, positons[i].inPosition.transform.localPosition);
        }

        if (tweenerPosition != null)
        {
            EventDelegate.Add(tweenerPosition.onFinished, () =>
            {
                for (int i = 0; i < positons.Count; i++)
                {
                    // Zero offsets pin each item to its marker's edges, so later layout changes of
                    // the marker carry over to the item.
                    positons[i].item.SetAnchor(positons[i].inPosition.gameObject, 0, 0, 0, 0);
                    positons[i].item.UpdateAnchors();
                }
                runningAnimation = false;
            });
        }
        else
        {
            runningAnimation = false;
        }
    }

    public void HideWidget()
    {
        runningAnimation = true;
        TweenPosition tweenerPosition = null;


        if (otherItems != null)
        {
            // Switched off once the fade-out has ended.
            EventDelegate.Add(TweenAlpha.Begin(otherItems.gameObject, 1f / animationSpeed, 0).onFinished, () => otherItems.gameObject.SetActive(false), true);
        }

        for (int i = 0; i < positons.Count; i++)
        {
            // Clears the anchors first; otherwise they would keep holding the item at the in
            // marker during the slide.
            positons[i].item.ResetAndUpdateAnchors();
			
			tweenerPosition = TweenPosition.Begin(positons[i].item.gameObject, 1f / animationSpeed / 2f, positons[i].outPosition.transform.localPosition);
        }

        if (tweenerPosition != null)
        {
            EventDelegate.Add(tweenerPosition.onFinished, () =>
            {
                for (int i = 0; i < positons.Count; i++)
                {
                    positons[i].item.SetAnchor(positons[i].outPosition.gameObject, 0, 0, 0, 0);
                    positons[i].item.UpdateAnchors();
                }
                
                runningAnimation = false;
            }, true);
        }
        else
        {
            runningAnimation = false;
        }
    }
}

/// <summary>
/// Inspector entry for one animated item and its two marker widgets.
/// </summary>
[System.Serializable]
public class AnimationPositions
{
    public string itemName;
    public UIWidget item;
    public UIWidget inPosition;
	public UIWidget outPosition;
}
