using President.Networking;
namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// Pvp関連
	/// </summary>
	[EntryPoint("/user-multi-areas/create-event-panel")]
	public class CreateEventPanel : Api<EventPanel>
	{
	}
}
