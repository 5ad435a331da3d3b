using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	/// <summary>
	/// AIを強制参加させて、マッチメイキング参加者を揃える
	/// </summary>
	[EntryPoint("/user-matchings/ai", "AIを参加させる")]
	public class JoinAI : Api<MatchMakingModel>
	{
		/// <summary>
		/// The value passed as multiAreaId is posted under the key "multiId".
		/// </summary>
		public JoinAI(int multiAreaId)
		{
			m_multiAreaId = multiAreaId;
		}

		///<summary>
		///  MatchmakingのID
		///  Json -> multiId
		///  multiAreaIdにmultiIdの値が格納される
		/// </summary>
		[PostParam("multiId")]
		protected int m_multiAreaId;
	}
}
