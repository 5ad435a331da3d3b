
/*
 * Initialize casts each list object to T and passes it to OnAddElement; both hooks do nothing by
 * default.
 */
namespace President.Models.Defs {
	public class Indexer<T> : Indexer
	{
		public Indexer() {}
		public override void Initialize(System.Collections.Generic.List<object> list)
		{
			foreach (var o in list)
			{
				OnAddElement((T)o);
			}
		}
		public virtual void OnAddElement(T o) {}
		public virtual void OnRemoveElement(T o) {}
	}
}
