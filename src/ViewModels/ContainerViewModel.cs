/*
 * Copies picture book item view models into a list at construction and exposes it to derived view
 * models through a protected accessor.
 */
namespace President.ViewModels
{
	using President.Models;
	using President.Models.Defs;
	using System.Collections.Generic;

	public class ContainerViewModel : ViewModel
	{
		public ContainerViewModel(ViewModel parent, IEnumerable<PictureBookItemViewModel> views) : base(parent)
		{
			m_items = new List<ViewModel>(views);
		}

		List<ViewModel> m_items;

		protected List<ViewModel> item { get { return m_items; } }
	}
}
