using UnityEngine;

namespace President.Views
{
	/// <summary>
	/// A show or hide animation of a panel, shared as an asset by the panels that use it.
	/// </summary>
	public class PanelAnimation : ScriptableObject
	{
		/// <summary>
		/// What happens to the panel's Foreground.
		/// </summary>
		public PanelAnimationParameters Foreground = new PanelAnimationParameters();
	}
}
