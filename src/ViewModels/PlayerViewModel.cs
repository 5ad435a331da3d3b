/*
 * Presents one entry of the player ranking from a UserRankModel and forwards taps to the owning
 * PlayerRankingViewModel. Selecting a row asks the parent to show the visit balloon at the row's
 * transform, and visiting raises the parent's OnVisit with the model. Both are refused for players
 * of another company and for the signed-in user.
 */
using UnityEngine;
using Message;
using President.Models;
using President.Models.Defs;


namespace President.ViewModels
{
		public class PlayerViewModel : ViewModel
		{
				private PlayerRankingViewModel m_parent;
				private bool m_showVisitBalloon;
				private readonly UserRankModel m_model;

				public PlayerViewModel( PlayerRankingViewModel parent, UserRankModel model )
				{
						m_parent = parent;
						m_model = model;
				}

		public UserRankModel model {
			get { return m_model; }
		}

		public bool isFollowExchange { get { return m_model.user.follow && m_model.user.follow; } }
				//順位 (1,2,3,...9)+_st, nd, rd, th
				public string order { get { return model.rank.ToString() + LanguageHelper.GetNumberSuffix(model.rank); } }

				//ユーザー名
				public string name { get { return m_model.user.name; } }

		//コメント
		public string comment { get { return m_model.user.comment; } }

				//ユーザーアイコン
				public PassportModel visitor { get { return m_model.user.passport; } }

				//会社マーク
				public bool isZachCompany { get { return m_model.user.company.id == CompanyDef.Zach.id; } }
				/// <summary>
				/// Compares company ids with the signed-in user's company, so any other company
				/// counts as rival.
				/// </summary>
				public bool isRival{ get { return m_model.user.company.id != Session.current.user.company.id; } }

				//社長ランク
				public int rank { get { return m_model.user.level; } }

				//総資産
				public int point { get { return m_model.point; } }

				//社長のプロモーションランクマーク
				public SpriteRepresentation rateIcon { get { return SpriteRepresentation.Rate (m_model.user.rating.def.fileName); } }

				//1位マーク
				public bool is1st { get { return model.rank == 1; } }

				//2位マーク
				public bool is2nd { get { return model.rank == 2; } }

				//3位マーク
				public bool is3rd { get { return model.rank == 3; } }

				//ビジターバルーン表示
				public bool showVisitBalloon { get { return m_showVisitBalloon; } }

				//選択された時に、表示するためのプレイヤー情報
				public void OnSelect (GameObject obj)
				{
						//ライバルにはアクセス許可なし
						if (isRival || Session.current.user.id == model.user.id) {
								return;
						}

						// The parent stores this row and its position and marks itself dirty; this
						// row's own showVisitBalloon flag is not changed here.
						m_parent.ChangeVisitBalloonState (this, obj.transform);
				}

				public void OnVisit ()
				{
						//ライバルにはアクセス許可なし
						if (isRival || Session.current.user.id == model.user.id) {
								return;
						}

						// Hands the model to the delegate the screen assigned to the parent's
						// OnVisit, through SafeInvoke.
						m_parent.OnVisit.SafeInvoke (m_model);
				}

				public void SetVisitBalloonState (bool show)
				{
						// Only toggles this row's flag; the parent's balloon is set separately
						// through ChangeVisitBalloonState.
						m_showVisitBalloon = show;
						SetDirty ();
				}
		}
}
