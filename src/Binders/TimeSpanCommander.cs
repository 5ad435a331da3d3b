/*
 * Fires the commander's Invoke when the TimeSpanBinder on the same GameObject raises OnTimeSpan;
 * Set replaces the command string.
 */
namespace President.Binders {
	using UnityEngine;

	public class TimeSpanCommander : Commander
	{
		private void Awake()
		{
			var span = GetComponent<TimeSpanBinder>();

			span.OnTimeSpan +=Invoke;
		}

		public void Set(string command)
		{
			m_command = command;
		}
	}
}
