/*
 * Keeps a set of requesters alive for this object and disposes them when replaced or destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace President
{
	public class AssetHolderBehaviour : MonoBehaviour
	{
		private List<IRequester> m_requesters = new List<IRequester>();

		public void Set<T>(IEnumerable<T> locations) where T :IRequesterGenerator
		{
			// ToList builds the new requesters before the old ones are disposed.
			var newReqs = locations.Select(x => x.Generate()).ToList();
			foreach (var r in m_requesters)
				r.Dispose();
			m_requesters = newReqs;
		}

		private void OnDestroy()
		{
			foreach (var r in m_requesters)
				r.Dispose();
			m_requesters.Clear();
		}
	}
}
