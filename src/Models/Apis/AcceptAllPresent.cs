using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Takes every present.
	/// </summary>
	[EntryPoint("/user-present/accept-all")]
	public class AcceptAllPresent : Api<AcceptModel>
	{
	}
}
