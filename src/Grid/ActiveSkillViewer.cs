/*
 * Grid state for a building's active skill, which needs SetUp before it runs. Update returns to
 * normal mode once the building can no longer invoke the skill. Leaving calls PrepareActiveSkill
 * unless Used was called first.
 */
using UnityEngine;
using President.Models;

namespace President.Grid
{
	public class ActiveSkillViewer : GridManipulator
	{
		private BuildingModel m_skillBuilding;
		private bool m_invokeSkill;
		
		public ActiveSkillViewer()
		{
		}

		public bool invokeSkill { get { return m_invokeSkill; }}
		
		public void SetUp(BuildingModel building)
		{
			m_skillBuilding = building;
		}

		protected override void EnterImpl ()
		{ 
			base.EnterImpl ();
		}
		void Update()
		{
			// Reads m_skillBuilding, so SetUp must have been called before this state becomes
			// active.
			if (isActiveState && !m_skillBuilding.CanInvokeActiveSkill(null)) {
				manager.StartNormal();
			}
		}
		protected override void LeaveImpl ()
		{
			if (!m_invokeSkill) {
				m_skillBuilding.PrepareActiveSkill();
			}

			base.LeaveImpl ();
		}

		public void Used()
		{
			m_invokeSkill = true;
		}
		
		protected override void SetupInputMode()
		{
			SingletonBehaviour<LayerManager>.Instance.PlottingMode();
			gridInput.SetMode (false, false, true, true, false);
		}
	}
}
