using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public static class CollectionManagerExtensions
	{
		/// <summary>
		/// Takes the models as they are now and, while they are gone through, skips every one that
		/// has left the collection meanwhile; so the loop body may remove models from it.
		/// </summary>
		public static IEnumerable<T> ProtectFromRemove<T>(this IEnumerable<T> models, CollectionManager<T> collection) where T : IHasHash
		{
			foreach (var model in models.ToList())
			{
				if (collection.Contains(model))
				{
					yield return model;
				}
			}
		}
	}
}
