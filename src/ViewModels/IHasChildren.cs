using System.Collections.Generic;

namespace President.ViewModels
{
	/// <summary>
	/// A view model that holds other view models, e.g. the rows of a list.
	/// </summary>
	public interface IHasChildren
	{
		IEnumerable<ViewModel> GetChildren();
	}
}
