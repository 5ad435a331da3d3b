using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// ミッション一覧 ViewModel。一覧のページと、選んだミッションの詳細ページを持つ
	/// </summary>
	public class MissionListViewModel : BasicViewModel
	{
		public enum ViewCategory
		{
			NORMAL,
			MOB,
		}

		/// <summary>
		/// 一覧の一つのミッション
		/// </summary>
		public class MissionViewModel : ViewModel
		{
			readonly MissionModel m_model;
			readonly UserModel m_user;

			public MissionViewModel(MissionListViewModel parent, MissionModel model, UserModel user) : base(parent)
			{
				m_model = model;
				m_user = user;
				conditions = model.def.completeConditions
					.Select(c => new MissionConditionViewModel(parent, model, c, user)).ToList();
				rewards = model.def.rewards.Select(r => new MissionRewardViewModel(r)).ToList();
			}

			public MissionModel model { get { return m_model; } }
			public string name { get { return m_model.def.name; } }
			public string image { get { return m_model.def.image; } }
			public bool isNew { get { return !m_model.started; } }
			public bool isStarted { get { return m_model.started; } }
			public bool isReadyForFinish { get { return m_model.isReadyForFinish; } }
			public List<MissionConditionViewModel> conditions { get; private set; }
			public List<MissionRewardViewModel> rewards { get; private set; }

			/// <summary>
			/// Accepts the mission, which starts counting its conditions.
			/// </summary>
			public void OnAccept()
			{
				m_user.StartMission(m_model);
				SetDirty();
			}

			void OnSelect()
			{
				((MissionListViewModel)parent).SelectMission(this);
			}

			void OnClear()
			{
				((MissionListViewModel)parent).ClearMission(this);
			}
		}

		readonly UserModel m_user;
		readonly bool m_isGetable;
		readonly ViewCategory m_category;

		public event Command OnSelectMission = () => { };
		public event Command OnSelectCondition = () => { };

		/// <summary>
		/// The selected condition's building is already bought.
		/// </summary>
		public event Command OnSelectIsBought = () => { };

		/// <summary>
		/// Called when a cleared mission is claimed; null where claiming is not offered.
		/// </summary>
		public Action<MissionModel> OnMissionClear;

		/// <summary>
		/// isGetable offers claiming the rewards of cleared missions from the list.
		/// </summary>
		public MissionListViewModel(UserModel user, bool isGetable, ViewCategory category)
		{
			m_user = user;
			m_isGetable = isGetable;
			m_category = category;
			Refresh();
		}

		public List<MissionViewModel> missions { get; private set; }

		public MissionViewModel selectedMission { get; private set; }

		public MissionConditionViewModel selectedCondition { get; private set; }

		public bool isGetable { get { return m_isGetable && OnMissionClear != null; } }

		/// <summary>
		/// The detail page of the selected mission is open.
		/// </summary>
		public bool isDetailPage { get { return selectedMission != null; } }

		/// <summary>
		/// Closing from a detail page plays the plain hide instead of flying into the menu.
		/// </summary>
		public bool isHideAnim { get { return isDetailPage; } }

		void Refresh()
		{
			missions = m_user.missions
				.Where(m => m.def != null && !m.finished)
				.Where(m => (m_category == ViewCategory.MOB) == m.def.IsMobMission)
				.Select(m => new MissionViewModel(this, m, m_user))
				.ToList();
			SetDirty();
		}

		/// <summary>
		/// Opens the list at the detail page of the mission.
		/// </summary>
		public void FirstViewDetailPage(UserModel user, MissionModel mission)
		{
			selectedMission = missions.FirstOrDefault(m => m.model == mission) ?? new MissionViewModel(this, mission, user);
			SetDirty();
		}

		public void SelectMission(MissionViewModel mission)
		{
			selectedMission = mission;
			SetDirty();
			OnSelectMission();
		}

		public void SelectCondition(MissionConditionViewModel condition)
		{
			selectedCondition = condition;
			if (condition.isBought) {
				OnSelectIsBought();
			} else {
				OnSelectCondition();
			}
		}

		public void ClearMission(MissionViewModel mission)
		{
			if (!isGetable || !mission.isReadyForFinish) return;
			OnMissionClear(mission.model);
			selectedMission = null;
			Refresh();
		}

		/// <summary>
		/// Back from a detail page returns to the list.
		/// </summary>
		void OnBackToList()
		{
			selectedMission = null;
			SetDirty();
		}
	}
}
