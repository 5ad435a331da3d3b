namespace President.Binders {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Turns a bool of the view model into events: OnUp when it becomes true, OnDown when it
	/// becomes false (the first refresh always reports).
	/// </summary>
	public class BooleanEventBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;

		[SerializeField]
		protected bool m_reverse;

		private bool? m_last;

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		public override void Refresh()
		{
			var value = GetValue<bool>(m_targetPath) != m_reverse;
			if (m_last == value) return;

			m_last = value;
			if (value)
			{
				OnUp();
			}
			else
			{
				OnDown();
			}
		}

		public virtual void OnDown()
		{
		}

		public virtual void OnUp()
		{
		}
	}
}
