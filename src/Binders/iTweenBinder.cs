/*
 * Plays the configured UIAnimationParameter on this object whenever the boolean at m_targetPath is
 * true, passing m_reverse to Play; a false value does nothing. If OnFinished is set, it is
 * scheduled for when the longest enabled animation part ends.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Collections.Generic;
	using System;
	
	/// <summary>
	/// isVisibleの値によってiTweenのアニメーションを起動する
	/// </summary>
	public class iTweenBinder : Binder
	{
		[SerializeField]
		private string m_targetPath;

		[SerializeField]
		private UIAnimationParameter m_animation;

		[SerializeField]
		private bool m_reverse;

		public Action OnFinished;

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		public void Set(string path, UIAnimationParameter anim, bool reverse)
		{
			m_targetPath = path;
			m_animation = anim;
			m_reverse = reverse;
		}

		public override void Refresh()
		{
			var flag = GetValue<bool>(m_targetPath);
			if (flag == true) {
				m_animation.Play(this.gameObject, 0.0f, false, m_reverse, null);

				if (OnFinished != null) {
					// The longest enabled animation time is worked out and
					// OnFinished is called once that time has passed.
					float time = 0.0f;
					// For example, color enabled at 0.5 s, move at 1.2 s and scale disabled at 2.0
					// s give 1.2 s; with nothing enabled, time stays 0.
					if (m_animation.EnableColor) {
						time = m_animation.Color.Time;
					}
					if (m_animation.EnableMove) {
						time = Mathf.Max(time, m_animation.Move.Time);
					}
					if (m_animation.EnableRotation) {
						time = Mathf.Max(time, m_animation.Rotation.Time);
					}
					if (m_animation.EnableScale) {
						time = Mathf.Max(time, m_animation.Scale.Time);
					}

					this.InvokeAfterSeconds(time, OnFinished);
				}
			}
		}
	}
}
