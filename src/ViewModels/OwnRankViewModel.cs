/*
 * Supplies the signed-in player's own ranking row. Placement and points are fixed at construction,
 * while name, company mark, level and rating icon are read from Session.current.user on each
 * access.
 */
using Message;
using President.Models.Defs;
using President.Models;
using UnityEngine;

namespace President.ViewModels 
{
		public class OwnRankViewModel :ViewModel
		{
				private int m_rank;
				private int m_point;

				public OwnRankViewModel(int rank, int point)
				{
						m_rank = rank;
						m_point = point;
				}

				UserModel own { get { return Session.current.user; } }

				//順位 (1,2,3,...9)+_st, nd, rd, th
		public string order {
			get {
				// A rank of zero or less shows the localized unranked text instead of a number,
				// e.g. 5 gives "5" plus its suffix and 0 gives the unranked string.
				return m_rank > 0
						? m_rank.ToString () + LanguageHelper.GetNumberSuffix (m_rank)
						: GameString.GetString (Common_msg.UI_UNRANKED);
			}
		}

				//自分のユーザー名
				public string name { get { return own.name; } }

				//会社マーク
				public bool isZachCompany { get { return own.IsZachCompany (); } }

				//社長ランク
				public int rank { get { return own.level.value; } }

				//総資産
				public int point { get { return m_point; } }

				//自分プロモーションランクマーク
				public SpriteRepresentation rateIcon { get { return SpriteRepresentation.Rate (own.rating.def.fileName); } }

				//1位マーク
				public bool is1st { get { return m_rank == 1; } }

				//2位マーク
				public bool is2nd { get { return m_rank == 2; } }

				//3位マーク
				public bool is3rd { get { return m_rank == 3; } }
		}
}
