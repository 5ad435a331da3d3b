/*
 * Panel attribute whose Apply clears the current grid selection, doing nothing when no GridInput
 * instance exists or nothing is selected.
 */
using System;
using UnityEngine;

namespace President.Views
{
	/// <summary>
    /// タイルのセレクト状態に関する Attribute
	/// </summary>
	public class UnselectGridAttribute : PanelAttribute
	{
		public UnselectGridAttribute(){}

		public override void Apply (Panel panel)
		{
			if(SingletonBehaviour<Grid.GridInput>.Instance != null && SingletonBehaviour<Grid.GridInput>.Instance.selected)
				SingletonBehaviour<Grid.GridInput>.Instance.Unselect();
		}
	}
}
