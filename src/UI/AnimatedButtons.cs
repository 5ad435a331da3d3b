/*
 * Shows a tagged subset of the child buttons in a centred row, popping them in one after another,
 * and hides them by shrinking, then runs queued callbacks. Set must come before Show for its tags
 * to count; AfterHide queues the actions that FinishHide runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.UI
{
	/// <summary>
	/// A row of AnimatedButtons picked by tag: Set chooses which show (and which of those are
	/// disabled), Show lines them up by order and pops them in, Hide pops them out.
	/// </summary>
	public class AnimatedButtons : MonoBehaviour
	{
		[SerializeField]
		private Vector3 m_spacing = new Vector3(100f, 0f, 0f);
		[SerializeField]
		private float m_time = 0.2f;

		private AnimatedButton[] m_buttons;
		private string[] m_show = new string[0];
		private string[] m_disabled = new string[0];
		private bool m_hiding;
		private readonly List<Action> m_afterHide = new List<Action>();

		private AnimatedButton[] buttons
		{
			get
			{
				if (m_buttons == null)
				{
					// Looked up once, inactive children included, and sorted by order, which sets
					// each button's place in the row.
					m_buttons = GetComponentsInChildren<AnimatedButton>(true).OrderBy(x => x.order).ToArray();
					foreach (var button in m_buttons) button.SetParent(this);
				}
				return m_buttons;
			}
		}

		public void Set(string[] show, string[] disabled)
		{
			m_show = show;
			m_disabled = disabled;
		}

		public void Show()
		{
			gameObject.SetActive(true);

			var visibles = buttons.Where(x => m_show.Contains(x.tag)).ToArray();
			foreach (var button in buttons.Where(x => !m_show.Contains(x.tag)))
			{
				button.SetAsInvisible();
			}

			for (int i = 0; i < visibles.Length; i++)
			{
				var button = visibles[i];
				if (m_disabled.Contains(button.tag)) button.SetAsDisabled();
				else button.SetAsVisible();

				// Centres the row: three visible buttons with spacing (100,0,0) sit at -100, 0 and
				// 100.
				button.transform.localPosition = m_spacing * (i - (visibles.Length - 1) * 0.5f);
				button.transform.localScale = Vector3.zero;
				// Each pop starts a quarter of m_time after the one before it: at 0, 0.05 and 0.1
				// seconds for the default 0.2.
				iTween.ScaleTo(button.gameObject, iTween.Hash("scale", Vector3.one, "time", m_time, "delay", i * m_time * 0.25f, "easetype", iTween.EaseType.easeOutBack));
			}
		}

		public void Hide()
		{
			// An inactive object cannot run the delayed FinishHide, so that is called at once;
			// during a hide, its pending FinishHide runs the queued actions.
			if (m_hiding || !gameObject.activeInHierarchy)
			{
				if (!m_hiding) FinishHide();
				return;
			}

			m_hiding = true;
			foreach (var button in buttons.Where(x => x.gameObject.activeSelf))
			{
				iTween.ScaleTo(button.gameObject, iTween.Hash("scale", Vector3.zero, "time", m_time, "easetype", iTween.EaseType.easeInBack));
			}
			this.InvokeAfterSeconds(m_time, FinishHide);
		}

		/// <summary>
		/// Runs the action once the buttons are hidden (at once when they are).
		/// </summary>
		public void AfterHide(Action action)
		{
			m_afterHide.Add(action);
			Hide();
		}

		private void FinishHide()
		{
			m_hiding = false;
			foreach (var button in buttons)
			{
				button.SetAsInvisible();
			}

			// Copied and cleared first, so an action that calls AfterHide waits for the next hide.
			var actions = m_afterHide.ToArray();
			m_afterHide.Clear();
			foreach (var action in actions) action();
		}
	}
}
