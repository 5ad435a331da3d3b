/*
 * Shows a countdown on a TextMesh or tk2dTextMesh. Refresh reads a TimeSpan from m_targetPath and
 * records the current TimeProvider time as the start. Update then subtracts the elapsed time each
 * frame and formats what is left according to m_type. When the remaining time first reaches zero
 * or less after a Refresh, OnTimeSpan is raised once. Update does nothing until Refresh has run at
 * least once.
 */
namespace President.Binders {
	using UnityEngine;
	using System;
	using TimeProvider = President.TimeProvider;
	using System.Collections.Generic;

	/// <summary>
	/// Times the span.
	/// </summary>
	public class TimeSpanBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;
		

		public enum Type
		{
			SIMPLE,
			LOCALIZE_SHORT,
			LOCALIZE_LONG,
			BUILDING_INFO,
		}
		
		[SerializeField]
		public Type m_type;

		[SerializeField]
		public string m_textZero = string.Empty;		
		
		private TextMesh m_textMesh;

		private tk2dTextMesh m_tk2DTextMesh;

		private bool m_init = false;

		private TimeSpan m_span;

		private DateTime m_time;

		private bool m_event = false;

		public event System.Action OnTimeSpan = () =>
		{
		};

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
			m_textMesh = GetComponent<TextMesh>();
			m_tk2DTextMesh = GetComponent<tk2dTextMesh>();
		}
		
		public override void Refresh()
		{
			if (TimeProvider.Instance == null) {
                return ;
            }


			var val = GetValue(m_targetPath);
			if (val == null) {
				// A null value becomes TimeSpan.MaxValue, so the countdown does not reach zero.
				m_span = TimeSpan.MaxValue;
			} else{
				m_span = (TimeSpan)val;
			}

			// If the provider is not valid, m_time keeps its earlier value.
			if (President.TimeProvider.Instance.isValid) {
				m_time = TimeProvider.time;
			}
			m_init = true;
			
			m_event = false;
		}

		public void Update()
		{
			if (m_init == false) {
				return ;
			}
			
			// With m_periodic set, every frame rereads the span and resets the start time, which
			// also clears m_event.
			if (m_periodic == true) {
				Refresh();
			}

			var dt = TimeProvider.time - m_time;
			// A negative elapsed time, meaning the start lies after the current time, skips the
			// frame without touching the text.
			if (dt.Ticks < 0L) {
				return ;
			}

			// For example, a 90 s span with 30 s elapsed leaves 60 s; once more than 90 s have
			// passed, left turns negative.
			var left = m_span - dt;

			if (left.TotalSeconds <= 0 && m_event == false) {
				m_event = true;
				OnTimeSpan();
			}

			// At zero or below, a non-empty m_textZero replaces the formatted time; otherwise
			// negative left values go to the formatter as they are.
			var str = string.Empty;

			// 表示用文字列のフォーマット
			if (left.TotalSeconds <= 0 && string.IsNullOrEmpty(m_textZero) == false) {
				// ０秒の文字列がセットされているときはそっちの優先
				str = m_textZero;
			}
			else if (m_type == Type.SIMPLE)	{
				str = LanguageHelper.FormatTimeSpanSimple(left);
			}
			else if (m_type == Type.LOCALIZE_SHORT) {
				str = LanguageHelper.FormatTimeSpan(left, 2);
			}
			else if (m_type == Type.LOCALIZE_LONG) {
				str = LanguageHelper.FormatTimeSpan(left, 3);
			}
			else if (m_type == Type.BUILDING_INFO) {
				str = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BUILD_BOOST_TIME_REMAINING), LanguageHelper.FormatTimeSpan(left, 3));
			}


			// 表示物にセット
			if (m_textMesh) {
				// Text is set only when it changed, on whichever of the two text components exist.
				var beforeTxt = m_textMesh.text;
				if (beforeTxt != str)
				{
					m_textMesh.SetText(str, string.Empty);
				}
			}
			if (m_tk2DTextMesh) {
				var beforeTxt = m_tk2DTextMesh.text;
				if (beforeTxt != str)
				{
					m_tk2DTextMesh.SetText(str, string.Empty);
				}
			}
		}
	}
}
