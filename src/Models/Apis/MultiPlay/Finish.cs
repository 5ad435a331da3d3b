/*
 * Reports the end of multiplay with the list of per-user area results and returns a FinishModel.
 */
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// マルチプレイが終了した通知
	/// </summary>
	[EntryPoint("/user-multi-areas/reward")]
	public class Finish : Api<FinishModel>
	{
		/// <summary>
		/// Leaves m_result null.
		/// </summary>
		public Finish() { }
		public Finish(List<AreaModel> result) { m_result = result; }

		[PostParam("result", "ユーザの人口一覧")]
		protected List<AreaModel> m_result;
	}
}
