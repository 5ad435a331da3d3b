using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Tells the server the city's screen shot was shared; the answer holds the share reward's
	/// state after it.
	/// </summary>
	[EntryPoint("/share/screen-shot")]
	public class ShareScreenShot : Api<ShareRewardResponse>
	{
		[PostParam("date")]
		protected string m_date;

		public ShareScreenShot(string date)
		{
			m_date = date;
		}
	}
}
