/*
 * Grid manipulator on normal layers that accepts building taps and holds but ignores field taps
 * and releases.
 */
using System;

namespace President.Grid {
	public class EventPanelEffectViewer : GridManipulator {
		
		private PanelOverlook m_panel;
		private Action m_callback;
	
		#region GridManipulator実装
		
		protected override void SetupInputMode() {
			SingletonBehaviour<LayerManager>.Instance.NormalMode();
			gridInput.SetMode(tap:false, release:false, tapBuilding:true, hold:true);
		}
		
		#endregion
	}
}
