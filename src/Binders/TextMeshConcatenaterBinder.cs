/*
 * Binder with no target paths that, on each Refresh, asks a TextMeshConcatenater on the same
 * GameObject to update itself; if there is none, Refresh does nothing.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Collections.Generic;

	public class TextMeshConcatenaterBinder : Binder
	{
		protected TextMeshConcatenater m_textMeshConcatenater;

		public override IEnumerable<string> GetTargets()
		{
			yield break;
		}

		protected override void AwakeImpl()
		{
			m_textMeshConcatenater = GetComponent<TextMeshConcatenater>();
		}
	
		public override void Refresh()
		{
			if (m_textMeshConcatenater != null) {
				m_textMeshConcatenater.RequestUpdate();
			}
		}
	}
}
