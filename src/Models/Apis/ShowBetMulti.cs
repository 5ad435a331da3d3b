using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// A multiplayer round that was bet on, with its actions, for watching it.
	/// </summary>
	[EntryPoint("/user-multi-areas/show-bet")]
	public class ShowBetMulti : Api<BetMultiLoginModel>
	{
		[PostParam("multiAreaId")]
		protected int m_multiAreaId;

		public ShowBetMulti(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
}
