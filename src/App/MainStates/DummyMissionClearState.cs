/*
 * Shows the mission list on the GUI layer, reusing MissionState's fields and handlers, with back
 * and close both mapped to Close.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using President.Grid;
using President.Views;
using President.ViewModels;
using President.Networking;
using President.Binders;
using President.Common;

namespace President.App.MainStates
{
	public class DummyMissionClearState : MissionState
	{
		public DummyMissionClearState ()
		{
		}

		protected override void EnterImpl ()
		{
			SingletonBehaviour<LayerManager>.Instance.Push<LayerManager.GUI> ();
	
			// The panel is opened through a zero-second delayed call rather than directly inside
			// EnterImpl.
			UnityUtils.InvokeAfterSeconds (this, 0, OpenPanel);
		}

	
		void OpenPanel ()
		{
			m_viewModel = new MissionListViewModel (GridFacade.Instance.currentUser, 
				true, 
				MissionListViewModel.ViewCategory.NORMAL);
			
			m_viewModel.OnRequestBack += Close;
			m_viewModel.OnRequestClose += Close;
			m_viewModel.OnSelectMission += OnSelectMission;	
			m_viewModel.OnSelectCondition += OnSelectCondition;
			m_viewModel.OnSelectIsBought += OnSelectConditionIsBounght;
		
			// With a mission already set, the list opens straight on that mission's detail page.
			if (m_mission != null) {
				m_viewModel.FirstViewDetailPage (currentUser, m_mission);
			}
		
			m_basePanel = m_panel = panels.Show<PanelMission> ("MissionPanel", m_viewModel);
		}
	}
}
