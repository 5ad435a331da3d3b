using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Tells the server an achievement was handed to the platform's achievement service.
	/// </summary>
	[EntryPoint("/users/achievement-upload")]
	public class AchievementUpload : Api<None>
	{
		[PostParam("id")]
		protected int m_achievementId;

		public AchievementUpload(int id)
		{
			m_achievementId = id;
		}
	}
}
