using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦デッキの編集・選択 ViewModel。持っているビル (この区画・他の区画・倉庫) を並べ、
	/// 選んだデッキに入っているかを各ビルが持つ
	/// </summary>
	public class DeckViewModel : BasicViewModel
	{
		readonly UserModel m_user;
		readonly int m_deckCostLimit;
		readonly List<TargetBuildingViewModel> m_buildings;
		int m_selectDeckIndex;

		public event Command OnClose = () => { };

		/// <summary>
		/// 決定して閉じた
		/// </summary>
		public event Command OnAcceptEnd = () => { };

		/// <summary>
		/// デッキ編集画面へ
		/// </summary>
		public event Command OnEdit = () => { };

		public DeckViewModel(UserModel user, int deckCostLimit, StorageBuildings otherAreaBuildings, List<FieldBuildingModel> stockBuildings)
		{
			m_user = user;
			m_deckCostLimit = deckCostLimit;
			buildingInfo = new BuildingDetailInfoViewModel();

			m_buildings = new List<TargetBuildingViewModel>();
			foreach (var b in user.buildings.Own(user).Where(b => b.building.stockCost > 0)) {
				m_buildings.Add(new FieldTargetBuildingViewModel(this, b));
			}
			if (stockBuildings != null) {
				foreach (var b in stockBuildings.Where(b => b.building.stockCost > 0)) {
					m_buildings.Add(new FieldTargetBuildingViewModel(this, b.hash, b.param));
				}
			}
			if (otherAreaBuildings != null) {
				foreach (var s in otherAreaBuildings.Where(s => s.def.building.stockCost > 0)) {
					for (int i = 0; i < s.count; i++) {
						m_buildings.Add(new StorageTargetBuildingViewModel(this, s.def));
					}
				}
			}

			// A field building is in a deck when the deck holds its hash.
			for (int index = 0; index < deckCount; index++) {
				var hashes = user.decks[index].fields;
				foreach (var b in m_buildings.OfType<FieldTargetBuildingViewModel>()) {
					if (hashes.Contains(b.building.hash)) b.SetDeck(index);
				}
			}

			m_selectDeckIndex = user.selectDeckIndex;
			UpdateDeck();
		}

		public UserModel user { get { return m_user; } }

		/// <summary>
		/// Every building that can go into a deck, with its deck flags.
		/// </summary>
		public List<TargetBuildingViewModel> buildings { get { return m_buildings; } }

		public int deckCount { get { return m_user.decks != null ? m_user.decks.Count : 0; } }

		public int deckCostLimit { get { return m_deckCostLimit; } }

		public BuildingDetailInfoViewModel buildingInfo { get; private set; }

		public DeckListViewModel deckListViewModel { get; private set; }

		public int selectDeckIndex
		{
			get { return m_selectDeckIndex; }
			set
			{
				m_selectDeckIndex = value;
				UpdateDeck();
			}
		}

		/// <summary>
		/// Rebuilds the selected deck's list after a building was added or removed.
		/// </summary>
		public void UpdateDeck()
		{
			deckListViewModel = new DeckListViewModel(m_buildings, m_deckCostLimit, m_selectDeckIndex, this);
			SetDirty();
		}

		/// <summary>
		/// Fills the selected deck with the most expensive buildings that fit in the cost limit,
		/// up to the 30 a deck holds.
		/// </summary>
		public void OnRecommend()
		{
			foreach (var b in m_buildings) b.ResetDeck(m_selectDeckIndex);

			var cost = 0;
			var count = 0;
			foreach (var b in m_buildings.OrderByDescending(b => b.model.building.stockCost)) {
				var c = b.model.building.stockCost;
				if (count >= 30) break;
				if (cost + c > m_deckCostLimit) continue;
				b.SetDeck(m_selectDeckIndex);
				cost += c;
				count++;
			}
			UpdateDeck();
		}

		/// <summary>
		/// デッキ選択 (引数はデッキの番号)
		/// </summary>
		void OnSelectDeck(object index)
		{
			selectDeckIndex = (int)index;
		}

		/// <summary>
		/// Keeps the decks as edited and closes. A deck over the cost limit is kept too; entering
		/// a match checks the cost.
		/// </summary>
		public void Close()
		{
			Apply();
			OnClose();
		}

		void OnAccept()
		{
			Apply();
			OnAcceptEnd();
		}

		void Apply()
		{
			m_user.selectDeckIndex = m_selectDeckIndex;
			m_user.ApplyDeck(Deck.CreateDeckList(this));
		}

		void OnEditDeck()
		{
			OnEdit();
		}
	}
}
