using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Tells the server a level up was shared.
	/// </summary>
	[EntryPoint("/share/level-up")]
	public class ShareLevelUp : Api<None>
	{
		[PostParam("levelId")]
		protected int m_levelId;

		public ShareLevelUp(int levelId)
		{
			m_levelId = levelId;
		}
	}
}
