using System.Linq;
using UnityEngine;
using President.Grid;
using President.Models;
using Assets.President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// Shows the prize of a draw. Closing the result goes back to the shop and tears the draw
	/// scene down; when the same gacha can be drawn again, the result offers another draw.
	/// </summary>
	public class GachaResultState : PlayingState
	{
		GachaModel model;
		GachaViewModel gachaList;
		bool m_retrying;

		public GachaModel Model {
			get { return model; }
			set { model = value; }
		}

		public GachaViewModel GachaList {
			get { return gachaList; }
			set { gachaList = value; }
		}

		public override bool isReadyForNotify {
			get { return false; }
		}

		protected override void EnterImpl()
		{
			m_retrying = false;
			var gacha = SingletonBehaviour<GachaManager>.Instance;
			gacha.SetupResult(OnExit);

			// The box has changed with the draw, so the retry works on the gacha as it is now.
			Singleton<HttpManager>.I.GachaList((e, list) => {
				if (!isActiveState || e.hasError) return;
				var next = list.gachas.FirstOrDefault(g => g.id == model.id);
				if (next == null || next.needGold > currentUser.gold) return;
				gacha.SetupResultOnRetry(next, panel => Retry(next));
			});
		}

		void Retry(GachaModel next)
		{
			m_retrying = true;
			SingletonBehaviour<Fade>.Instance.Out();
			var type = gachaList.isEvent ? GachaViewModel.GachaType.EVENT : GachaViewModel.GachaType.NORMAL;
			var vm = new GachaViewModel(next, type, gachaList.parent);
			Enter<GachaState>(s => {
				s.Model = next;
				s.GachaList = vm;
			});
		}

		void OnExit()
		{
			Enter<ShopState>();
		}

		protected override void LeaveImpl()
		{
			var gacha = SingletonBehaviour<GachaManager>.Instance;
			if (gacha == null) return;

			gacha.CleanupResult();
			// Another draw reuses the scene; otherwise it goes, with the sound it pushed and the
			// grid it stopped.
			if (!m_retrying) {
				gacha.Cleanup();
				Destroy(gacha.gameObject);
				Singleton<SoundManager>.Instance.Pop();
				SingletonBehaviour<GridFacade>.Instance.Validate();
			}
		}

		/// <summary>
		/// Empty: the result is closed with its own button.
		/// </summary>
		public override void OnBack()
		{
		}
	}
}
