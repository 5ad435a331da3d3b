namespace President.ViewModels
{
		//
		// In between PvPEventPanelInfoViewModel and PvPEventPanelInfoView
		// Director does not like IEnumerable<string>, so added dummy ViewModel.text
		//
		public class PvPEventPanelInfoStringViewModel : ViewModel
		{
				/// <summary>
				/// Wraps one reel string so it can be bound like any other view-model.
				/// </summary>
				public PvPEventPanelInfoStringViewModel(string str)
				{
						text = str;
				}

				public string text
				{
						get;
						private set;
				}
		}
}
