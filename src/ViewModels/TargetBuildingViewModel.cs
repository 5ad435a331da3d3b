/*
 * Represents one building in the deck editor. It records which decks hold it as a bit mask, tracks
 * selection and a pending animation, and switches between showing level and cost. Presses go
 * through the parent deck view model, which supplies the selected deck index, the building info
 * panel and the deck update. Placeholders have no parent or definition: their text getters return
 * empty strings, image and desc return null, and selecting one does nothing.
 */
using President.Models;
using President.Models.Defs;
using President.Views;
using UnityEngine;

namespace President.ViewModels
{
	public class TargetBuildingViewModel : ViewModel
	{
		DeckViewModel m_parent;
		BuildingParameterDef m_model;
		/// <summary>
		/// One bit per deck index. Example: SetDeck(0) and SetDeck(2) give 5 (binary 101), so
		/// IsSetDeck(1) tests 2 &amp; 5 = 0 and returns false.
		/// </summary>
		int m_setDeck;
		bool m_isSelect;
		bool m_isShowLevel = true;
		int m_animationState;
		bool m_isPlaceholder;

		const int ANIMATE_NONE = 0;
		const int ANIMATE_SET = 1;
		const int ANIMATE_SELECT = 2;

		public TargetBuildingViewModel (DeckViewModel parent, BuildingParameterDef model) : base (null)
		{
			m_parent = parent;
			m_model = model;
		}

		TargetBuildingViewModel (bool isPlaceholder)
		{
			m_isPlaceholder = isPlaceholder;
		}

		public BuildingParameterDef model
		{
			get{ return m_model; }
		}

		public void SetDeck(int index)
		{
			m_setDeck |= 1 << index;
		}

		public void ResetDeck(int index)
		{
			m_setDeck &= ~(1 << index);
		}

		public void ResetAllDeck()
		{
			m_setDeck = 0;
		}

		public bool IsSetDeck(int index)
		{
			return (1 << index & m_setDeck) != 0;
		}

		public bool isSetDeck
		{
			get{ return IsSetDeck(m_parent.selectDeckIndex); }
		}

		public bool isSelect
		{
			get { return m_isSelect; }
			set { 
				m_isSelect = value; 
				// Deselecting also clears any pending animation.
				if (!m_isSelect) {
					m_animationState = ANIMATE_NONE;
				}
			}
		}

		public int animationState
		{
			get { return m_animationState; }
		}

		public bool isPlaceholder
		{
			get { return m_isPlaceholder; }
		}

		protected void OnSelect ()
		{
			//ダミーで追加していたときの制約
			if (m_isPlaceholder) {
				return;
			}
			m_parent.buildingInfo.Set (this);
			m_animationState = ANIMATE_SELECT;
			SetDirty ();
		}

		protected void OnSetDeck ()
		{
			// Checks the deck list's count before adding. At 30, an alert names the limit and the
			// building stays out of the deck.
			if (m_parent.deckListViewModel.deckCount >= 30) {
				// デッキ外でのデッキの編集は30デッキ以上所持できないことを通知する
				var msg = GameString.GetString (Message.Common_msg.CONFIRM_REACH_DECK_COUNT_MAX);
				GameUI.Instance.ShowAlertDialog (string.Format (msg, 30), () => {});
				return;
			}
			// デッキに追加
			SetDeck (m_parent.selectDeckIndex);
			m_animationState = ANIMATE_SET;
			// Runs after the bit is set so the parent sees the new membership.
			m_parent.UpdateDeck ();
			SetDirty ();
		}

		protected void OnUnsetDeck ()
		{
			// デッキから削除
			ResetDeck (m_parent.selectDeckIndex);
			m_parent.UpdateDeck ();
			SetDirty ();
		}

		//レベルと必要コストの切り替え
		public void ToggleShowInfo ()
		{
			m_isShowLevel = !m_isShowLevel;
			SetDirty ();
		}

		protected void OnInfo ()
		{
			InfoWindowViewModel vm = new InfoWindowViewModel (m_model);
			PanelManager.Instance.Show<BasicPanel> ("InfoWindowPanel", vm);
		}

		public string name
		{
			get{ return m_model == null ? string.Empty : m_model.building.name; }
		}

		public SpriteRepresentation image
		{
			get{ return m_model == null ? null : m_model.building.icon; }
		}

		public bool isShowLevel
		{
			get{ return m_isShowLevel; }
		}

		public bool isShowCost
		{
			get{ return !m_isShowLevel; }
		}

		public string levelText
		{
			get{ return m_model == null ? string.Empty : "Lv." + m_model.GetLevel(); }
		}

		public string costText
		{
			get{ return m_model == null ? string.Empty : m_model.building.stockCost.ToString(); }
		}

		public string currentLevelPerMax
		{
			get { return m_model == null ? string.Empty : m_model.GetLevel () + "/" + m_model.GetMaxLevel (); }
		}

		public bool isLevelMax
		{
			// A null definition, as on placeholders, counts as not at max.
			get { return m_model != null && m_model.GetLevel () == m_model.GetMaxLevel (); }
		}

		public ViewModel desc
		{
			get { return m_model == null ? null : new BuildingDescriptionViewModel (this, m_model); }
		}

		/// <summary>
		/// Uses the private constructor, which leaves parent and definition null.
		/// </summary>
		public static TargetBuildingViewModel CreatePlaceholder ()
		{
			return new TargetBuildingViewModel (true);
		}
	}
}
