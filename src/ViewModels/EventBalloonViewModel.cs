/*
 * Backs a speech balloon spoken by the user's secretary character. Setting the message or either
 * ready flag marks the view dirty. The character's position, scale, motion and side are fixed
 * values.
 */
using President.Models;
using UnityEngine;

namespace President.ViewModels
{
	public class EventBalloonViewModel : ViewModel
	{
		public Command OnStart;
		public Command OnCancel;
		public Command OnSkip;

		string m_msg;
		bool m_isReadyForCancel;
		bool m_isReadyForStart;

		public EventBalloonViewModel () {}

		public string msg {
			get { return m_msg; }
			set { 
				m_msg = value; 
				SetDirty ();
			}
		}

		public bool hasMsg {
			// Only null counts as no message, so an empty string still reports true.
			get { return m_msg != null; }
		}

		public bool isReadyForCancel {
			get { return m_isReadyForCancel; }
			set { 
				m_isReadyForCancel = value;
				SetDirty ();
			}
		}

		public bool isReadyForStart {
			get { return m_isReadyForStart; }
			set { 
				m_isReadyForStart = value;
				SetDirty ();
			}
		}

		public string character
		{
			// Read from the current session on every access.
			get { return Session.current.user.company.secretaryModelName; }
		}

		public Vector2 characterPosition
		{
			get { return new Vector2 (0.1f, -1); }
		}

		public float characterScale
		{
			get { return 1.0f; }
		}

		public string characterMotion
		{
			get { return "Positive"; }
		}

		public bool isRight
		{
			get { return true; }
		}
	}
}
