using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 行き先の選択 ViewModel: ライバル会社の街を攻める・自分の会社の仲間の街へ行く
	/// </summary>
	public class SelectDestinationViewModel : BasicViewModel
	{
		public event Command OnSelectEnemyCompany = () => { };
		public event Command OnSelectMyCompany = () => { };

		/// <summary>
		/// Attacking is open once its unlock scene is done or can start for the player.
		/// </summary>
		public bool isOpenAttack
		{
			get
			{
				var user = Session.current.user;
				var scene = SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION");
				return scene.IsFinish(user) || scene.conditions.IsValidCondition(user);
			}
		}
	}
}
