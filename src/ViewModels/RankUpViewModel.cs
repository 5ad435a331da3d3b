/*
 * Prepares the promotion screen for one building from its promotionContext. It shows the building
 * before and after, the coin, points, items and material buildings required, and whether the
 * promotion can run and be paid. With no context or no promotion every value falls back to empty,
 * zero, null or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// ビルの昇格 (ランクアップ) ViewModel。昇格前後のビルと、要るもの (コイン・ポイント・アイテム・素材のビル) を見せる
	/// </summary>
	public class RankUpViewModel : ViewModel
	{
		readonly BuildingModel m_building;
		readonly UserModel m_user;
		readonly PromotionContext m_context;

		public Command OnClickUpgrade = () => { };
		public Command OnClose = () => { };

		/// <summary>
		/// ビルの情報を見る (定義と、あれば街のビル)
		/// </summary>
		public event Action<BuildingDef, BuildingModel> OnClickBuildingInfo = (_, __) => { };

		public RankUpViewModel(BuildingModel building, UserModel user)
		{
			m_building = building;
			m_user = user;
			m_context = building.promotionContext;
			var promotion = m_context != null ? m_context.promotion : null;
			// The item rows are built once here, flagged as a promotion rather than a level-up,
			// while the other getters read the context live.
			needItemLists = promotion == null
				? new List<RankUpTabViewModel>()
				: promotion.items.Select(x => new RankUpTabViewModel(x, building, user, false)).ToList();
		}

		BuildingPromotionDef promotion { get { return m_context != null ? m_context.promotion : null; } }

		/// <summary>
		/// Needs both a promotion and the context's own executable flag.
		/// </summary>
		public bool isPromotable { get { return promotion != null && m_context.executable; } }

		public string beforeName { get { return m_building.def.name; } }
		public SpriteRepresentation beforeImage { get { return m_building.def.icon; } }
		public string afterName { get { return promotion != null ? promotion.to.name : string.Empty; } }
		public SpriteRepresentation afterImage { get { return promotion != null ? promotion.to.icon : null; } }

		public int needCoin { get { return promotion != null ? promotion.needCoin : 0; } }
		public int needPoint { get { return promotion != null ? promotion.needPoint : 0; } }

		public List<RankUpTabViewModel> needItemLists { get; private set; }

		/// <summary>
		/// The buildings used up by the promotion.
		/// </summary>
		public IEnumerable<BuildingModel> materials
		{
			get { return m_context != null ? m_context.materials : Enumerable.Empty<BuildingModel>(); }
		}

		/// <summary>
		/// Checks the user against the promotion's price.
		/// </summary>
		public bool isPayable { get { return promotion != null && m_user.IsPayable(promotion.price); } }

		void OnUpgrade()
		{
			OnClickUpgrade();
		}

		void OnInfoBefore()
		{
			OnClickBuildingInfo(m_building.def, m_building);
		}

		void OnInfoAfter()
		{
			// Passes the target def with a null BuildingModel, and does nothing when there is no
			// promotion.
			if (promotion != null) OnClickBuildingInfo(promotion.to, null);
		}
	}
}
