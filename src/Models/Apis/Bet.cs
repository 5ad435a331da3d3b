using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// ベット
	/// </summary>
	[EntryPoint("/user-multi-areas/bet")]
	public class Bet : Api<None>
	{
		/// <summary>
		/// マルチエリアのID
		/// </summary>
		[PostParam("multiAreaId")]
		public int multiAreaId;

		/// <summary>
		/// どのチームに投票するか
		/// </summary>
		[PostParam("teamId")]
		public int teamId;

		/// <summary>
		/// 投票額
		/// </summary>
		[PostParam("chip")]
		public long chip;
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="multiAreaId">マルチエリアのID</param>
		/// <param name="teamId">どのチームに投票するか</param>
		/// <param name="chip">ベット額</param>
		public Bet(int multiAreaId, int teamId, long chip)
		{
			// chip is a long, so bet amounts beyond int range pass through unchanged.
			this.multiAreaId = multiAreaId;
			this.teamId      = teamId;
			this.chip        = chip;
		}
	}
}
