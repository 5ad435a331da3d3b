using System;
using System.Collections.Generic;
using System.Linq;

namespace President
{
	/// <summary>
	/// Holds the assets of a set of requesters: setting new ones lets the old ones go.
	/// </summary>
	public class AutoAssetHolder : IDisposable
	{
		List<IRequester> m_requesters = new List<IRequester>();

		public void Set<T>(IEnumerable<T> generators) where T : IRequesterGenerator
		{
			var requesters = generators.Select(x => x.Generate()).ToList();
			Dispose();
			m_requesters = requesters;
		}

		public void Dispose()
		{
			foreach (var requester in m_requesters)
			{
				requester.Dispose();
			}
			m_requesters.Clear();
		}
	}
}
