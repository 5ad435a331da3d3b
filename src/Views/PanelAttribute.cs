/*
 * Base for attributes put on panel classes; by default presenting is allowed and Apply changes
 * nothing.
 */
using System;
using UnityEngine;
using President.ViewModels;
using Logger = President.Logger;

namespace President.Views
{
	public abstract class PanelAttribute : Attribute
	{
		protected PanelAttribute(){}

		public virtual bool canPresent{ get{ return true; } }

		public virtual void Apply(Panel panel){}
	}
}
