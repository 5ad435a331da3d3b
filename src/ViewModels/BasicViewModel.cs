namespace President.ViewModels
{
	/// <summary>
	/// A view model of a panel that can ask to be closed or to go back.
	/// </summary>
	public class BasicViewModel : ViewModel
	{
		public Command OnRequestClose = () => { };
		public Command OnRequestBack = () => { };

		public BasicViewModel()
		{
		}

		public BasicViewModel(ViewModel parent) : base(parent)
		{
		}
	}
}
