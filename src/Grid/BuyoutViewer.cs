/*
 * Grid viewer that shows every building's buyout area while active and clears that overlay on
 * leave.
 */
using System;using UnityEngine;using System.Collections; using System.Collections.Generic;using System.Linq; using President.Models;

namespace President.Grid {
	public class BuyoutViewer : GridViewer {
	
		#region GridViewer実装

		protected override void EnterImpl() {
			foreach (var b in facade.buildings) {
				b.GetComponent<EffectRangeViewController>().effect = EffectRangeViewController.EffectType.BuyoutArea;
			}
			
			base.EnterImpl();
		}
		
		protected override void LeaveImpl() {
			foreach (var b in facade.buildings) {
				b.GetComponent<EffectRangeViewController>().effect = EffectRangeViewController.EffectType.None;
			}
			
			base.LeaveImpl();
		}
			
		/// <summary>
		/// Uses plotting layers; plain field taps are ignored, while building taps, releases and
		/// holds still arrive.
		/// </summary>
		protected override void SetupInputMode() {
			SingletonBehaviour<LayerManager>.Instance.PlottingMode();
			gridInput.SetMode(tap:false, release:true, tapBuilding:true, hold:true);
		}
		
		#endregion
	}
}
