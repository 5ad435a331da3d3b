using President.Models.Apis.MultiPlay;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦結果の表彰台 ViewModel。OK で演出を飛ばす
	/// </summary>
	public class ResultPodiumViewModel : ResultViewModel
	{
		public ResultPodiumViewModel(FinishModel finish) : base(finish)
		{
		}

		/// <summary>
		/// 1位のプレイヤー名
		/// </summary>
		public string winnerName
		{
			get { return ranks.Count > 0 ? ranks[0].name : string.Empty; }
		}
	}
}
