namespace President.Binders {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Keeps the Spinner of its object on the index at its path.
	/// </summary>
	public class SpinnerBinder : Binder
	{
		[SerializeField]
		private string m_targetPath;

		private Spinner m_spinner;

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

		protected override void AwakeImpl()
		{
			m_spinner = GetComponent<Spinner>();
		}

		public override void Refresh()
		{
			var value = GetValue(m_targetPath);
			if (m_spinner != null && value is int)
			{
				m_spinner.ScrollTo((int)value, false);
			}
		}
	}
}
