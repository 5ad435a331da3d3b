using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// A recorded play with its actions, for replaying it.
	/// </summary>
	[EntryPoint("/user-multi-areas/show-replay")]
	public class ShowReplay : Api<ReplayLoginModel>
	{
		[PostParam("multiAreaId")]
		protected int m_multiAreaId;

		public ShowReplay(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}
	}
}
