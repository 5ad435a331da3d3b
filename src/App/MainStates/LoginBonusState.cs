/*
 * Shows the login bonus and then routes to the next state. The bonus is fetched over the network
 * unless Setup supplied one. The game UI and grid input stay locked until either no bonus is found
 * or the bonus panel is shown. Update watches the panel and moves on once it is no longer
 * available. EnterNextState then emits the login events and chooses between InGameState and a news
 * web view.
 */
using System;
using System.Linq;
using System.Collections;
using President.Models;
using President.ViewModels;
using UnityEngine;
using President.Models.Defs;
using President.Grid;

namespace President.App.MainStates
{
	/// <summary>
	/// ログインボーナスState.
	/// </summary>
	public class LoginBonusState : PlayingState
	{
		AssetHolder m_assetTodayBonusIcon;
		Panel m_panel;
		Error m_error;
		LoginBonusModel m_loginBonus;
		
		/// <inheritdoc />
		protected override void EnterImpl()
		{

			GameUI.Instance.Lock();
			SingletonBehaviour<GridInput>.Instance.Lock();

			// A bonus passed to Setup skips the request and is handled together with the error
			// stored alongside it.
			if (m_loginBonus != null)
			{
				HandleLoginBonus(m_error, m_loginBonus);
				return;
			}

			WithNetwork(
							HttpManager.I.LoginBonus(HandleLoginBonus)
						,
							null
				);
		}

		private void HandleLoginBonus(Error e, LoginBonusModel lb)
		{
			if (!e.hasError)
			{
				m_loginBonus = lb;
				Foward();
			}
			else
			{
				// Any error shows an alert, and closing it calls Main.RebootImmediate, so no next
				// state is entered.
				GameUI.Instance.ShowAlertDialog(e.message, () => {
					Main.RebootImmediate();
				});
			}
		}

		public void Setup( LoginBonusModel lb, Error e )
		{
			m_error = e;
			m_loginBonus = lb;
		}
		
		/// <summary>
		/// ログインボーナスパネルをアクティブ化
		/// </summary>
		public void Foward()
		{
			if( m_loginBonus == null )
			{
				// ログインボーナスがないので、次のStateへ
				GameUI.Instance.Unlock();
				SingletonBehaviour<GridInput>.Instance.Unlock();
				EnterNextState();
				return;
			}

			// とりあえずここでインクリメントしておき、今後sessionを更新した時に0に戻る
			Session.current.user.notice += 1;

			StartCoroutine( LoadTodayRewardIcon( m_loginBonus.bonus, ()=>{
				
				GameUI.Instance.Unlock();
				SingletonBehaviour<GridInput>.Instance.Unlock();

				m_panel = GameUI.Instance.ShowLoginBonus( m_loginBonus );
			}) );
		}
		
		IEnumerator LoadTodayRewardIcon( LoginBonusModel.Bonus todayBonus, Action onComplete )
		{
			var icon = todayBonus.reward.GetIcon();
			icon.priority = LoadingPriority.HIGH;
			icon.Load( (asset) =>{ m_assetTodayBonusIcon = asset; } );

			if (onComplete != null)
			{
				onComplete();
			}
		
			yield break;
		}

		/// <inheritdoc />
		protected override void LeaveImpl ()
		{
			if (m_assetTodayBonusIcon != null)
			{
				m_assetTodayBonusIcon.RequestRelease("default");
				m_assetTodayBonusIcon = null;
			}
		}

		/// <inheritdoc />
		protected override void Update ()
		{
			base.Update ();

			if (m_panel == null)
			{
				return;
			}

			if (m_panel.isAvailable == false)
			{
				EnterNextState();
			}
		}

		private void EnterNextState()
		{
			var model = manager.currentLoginModel as SingleLoginModel;
			if (model == null)
			{
				Enter<InGameState>();
				return;
			}

			if (model.events != null)
			{
				foreach (var ev in model.events)
				{
					Session.current.user.Emit(UserModel.EventType.REQUEST_SHOW_LOGIN_EVENT, ev);
				}

			}

			// First throws if no scene def has this name. Until that tutorial is finished, the
			// news check below is skipped, although the events above were already emitted.
			var tutorial = Def<SceneDef>.GetAll().First(x => x.name == "TUTORIAL_ROULETTE_INSTRUCTION");
			if (!tutorial.IsFinish(Session.current.user))
			{
				Enter<InGameState>();
				return;
			}
			var prefs = manager.playerPrefsModel;

			// A total play-day count of zero or less also goes straight to InGameState without the
			// news check.
			if (model.totalPlayDayCount <= 0)
			{
				//最初のログインボーナス表示処理
				Enter<InGameState>();
				return;
			}

			// The new id is saved before the web view opens, so the same news id does not open it
			// again on a later login.
			if (prefs.LastNewsId != model.newsId)
			{
				prefs.LastNewsId = model.newsId;
				prefs.Save();

				Enter<SetUpStates.WebViewState>(state=>{
					state.Initialize(new Models.WebPage.News(), ()=>{
							Enter<InGameState>();
						});
				});

				return;
			}
			Enter<InGameState>();
		}
	}
}
