using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.Tournament
{
	/// <summary>
	/// The tournaments open now.
	/// </summary>
	[EntryPoint("/tournaments/index")]
	public class List : Api<List<TournamentModel>>
	{
	}
}
