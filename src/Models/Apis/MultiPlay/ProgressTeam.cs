/*
 * Fetches the team multiplay progress for a multi area, using FinishTeamMultiModel as the result.
 */
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// マルチプレイの途中経過取得
	/// </summary>
	[EntryPoint("/user-multi-areas/progress-team")]
	public class ProgressTeam : Api<FinishTeamMultiModel>
	{
		public ProgressTeam() { }
		public ProgressTeam(int multiAreaId) { m_multiAreaId = multiAreaId; }

		/// <summary>
		/// Tagged with SerializableField, not PostParam like the request fields in the other
		/// requests.
		/// </summary>
		[SerializableField("multiAreaId")]
		protected int m_multiAreaId;
	}
}
