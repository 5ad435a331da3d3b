/*
 * Gives the setup sub-states shared access to the manager's panels, the GameUI singleton, and a
 * back hook that does nothing unless overridden.
 */
using President.Models;
using President.Models.Apis;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	public class Base : LightWeightState<SetUpState>
	{
		public Panels panels		{ get { return manager.panels; } }
		protected GameUI gameUI		{ get { return GameUI.Instance; } }
		
		protected virtual void OnBack()	{}
	}
}
