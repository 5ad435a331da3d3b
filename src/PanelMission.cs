/*
 * Plays the mission list's closing animation. A temporary hide, or a view model that asks for its
 * own hide animation, uses the base hide. Otherwise the panel flies into a marker transform while
 * shrinking and fading. It then reports the back step as done and bounces the marker. The marker's
 * GameUI element is kept forced-unlocked from the start of this flight until it ends.
 */
using System;
using UnityEngine;
using President;
using President.Tweening;
using President.ViewModels;
using President.Views;

/// <summary>
/// ミッション一覧画面。
/// </summary>
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelMission : Panel
{
    /// <summary>
    /// Name passed to TransformMarker.Retrieve to find the transform the panel flies into.
    /// </summary>
    [SerializeField]
    protected string m_containerMarker;
    /// <summary>
    /// Curve for the marker's scale over the one-second bounce after the flight; its value at each
    /// point is used as a plain scale factor.
    /// </summary>
    [SerializeField]
    protected AnimationCurve m_containerAnimation;
    /// <summary>
    /// Length of the flight tween, passed as the first argument of Tween01.
    /// </summary>
    [SerializeField]
    protected float m_hideDuration = 10f;

    protected override void StartHide(bool temporary)
    {
        var component = this.GetComponent<President.Binders.BindingContext>();
        var viewModel = component.viewModel as MissionListViewModel;
        if (temporary || (viewModel != null && viewModel.isHideAnim))
        {
            base.StartHide(temporary);
        }
        else
        {
            // Lock and OnStartBack(false) run before the 0.1 s delay, so the panel is locked for
            // the whole flight; OnBackComplete(false) only runs in the final step.
            this.Lock();
            this.OnStartBack(false);

            var marker = TransformMarker.Retrieve(this.m_containerMarker);
            var startPos = transform.position;
            // Optional: when the marker has no GameUIElement, the visibility controller is never
            // touched.
            var gameui = marker.GetComponent<GameUIElement>();

            if (gameui != null)
            {
                GameUI.Instance.GetVisibilityController(gameui.behaviour).forceUnlocked = true;
            }

            marker.InvokeAfterSeconds(0.1f, () => {
                marker.Tween01(this.m_hideDuration, x => {
                    // Unity's destroyed-object check: if the panel is destroyed mid-tween, later
                    // steps do nothing.
                    if (!this) return;

                    // The goal is recomputed each step from the marker's current position. It is
                    // projected through the GameUI camera and back through this panel's camera, so
                    // the goal is expressed in the panel's space.
                    var pos = GameUI.Instance.GUICamera.WorldToScreenPoint(marker.transform.position);
                    var goalPos = GUICamera.ScreenToWorldPoint(pos);
                    var anim = this.m_containerAnimation;
                    Foreground.transform.position = Vector3.Lerp(startPos, goalPos, x);
                    // Example: at x = 0.5 the foreground is halfway to the marker, at half scale
                    // and half alpha.
                    Foreground.transform.localScale = Vector3.one * (1f - x);
                    SetGlobalColor(transform, new Color(1f, 1f, 1f, 1f - x));

                    // Only the step where x equals exactly 1 runs the completion code.
                    if (!x.Equals(1f)) return;
                    this.OnBackComplete(false);
                    marker.Tween01(1f, xx => marker.transform.localScale = Vector3.one * anim.Evaluate(xx));
                    if (gameui != null)
                    {
                        GameUI.Instance.GetVisibilityController(gameui.behaviour).forceUnlocked = false;
                    }
                }, Methods.easeOutCubic);
            });
        }
    }
}
