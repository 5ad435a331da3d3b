/*
 * Makes a button that is dragged upward to fire. Pressing widens the global hold range and
 * dragging lifts the button. Lifting it past 50 units while the knob toggle is on raises
 * OnReleased one frame later, and then the button tweens back down.
 */
using System;
using UnityEngine;

namespace President.Game
{
    public class AttackerButton : Button
    {
        [SerializeField]
        public ButtonToggle m_knob = null;
        public event Action OnReleased = () => { };

        private int m_gameUISqr = 0;

        public override void OnPressed(Vector2 pos)
        {
            base.OnPressed(pos);

            // Saves the hold range and sets it to a huge value while the button is held, so the
            // drag is not cut short; OnRelease restores the saved value.
            this.m_gameUISqr = GameUI.Instance.HoldRangeSqr;
            GameUI.Instance.HoldRangeSqr = (int)1e9;
        }

        public override void OnMove(Vector2 beginPosition, Vector2 position)
        {
            base.OnMove(beginPosition, position);

            if (!SingletonBehaviour<President.Grid.GridFacade>.Instance.features[Models.FeatureType.GRID_INPUT].isAvailable)
            {
                return;
            }

            Vector3 localPosition = transform.localPosition;
            // Follows only upward drag, clamped at zero.
            localPosition.y = Mathf.Max(0.0f, position.y - beginPosition.y);
            transform.localPosition = localPosition;

            // ★ ボタンを戻す
            if (localPosition.y > 50f)
            {
                // Past 50 units the release runs at once, without waiting for the finger to lift.
                OnRelease(position);
            }
        }

        public override void OnRelease(Vector2 pos)
        {
            base.OnRelease(pos);

            GameUI.Instance.HoldRangeSqr = this.m_gameUISqr;

            var localPosition = transform.localPosition;
            if (localPosition.y > 0)
            {
                if (transform.localPosition.y > 50f && m_knob)
                {
                    if (m_knob.Toggle)
                    {
                        // リリース後一フレーム後に処理を行うので戻す作業で誤判定しないように
                        UnityUtils.InvokeAfterFrame(this, () =>
                        {
                            this.OnReleased.SafeInvoke();
                        });
                    }
                    m_knob.Toggle = false;
                }
                // 原点にボタンを戻す
                iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 0.5f, "islocal", true));
            }
        }
    }
}
