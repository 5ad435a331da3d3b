namespace President.Models
{
	/// <summary>
	/// Action on a single versioned model, with no rule of its own beyond SingleTargetAction.
	/// </summary>
	public abstract class BasicAction<T> : SingleTargetAction<T> where T : class, IHasHash, IHasVersion, new()
	{
		public BasicAction() {}
		public BasicAction(T target)
			: base(target)
		{}
	}
}
