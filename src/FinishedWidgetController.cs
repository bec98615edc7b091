/*
 * Finish-panel widget type that uses the old slide-in and slide-out animation unchanged.
 */
using UnityEngine;

public class FinishedWidgetController : OldMainWidgetAnimationController
{}
