/*
 * Holds a multiply colour and a white-add/gray effect, and raises OnChange when a visible value
 * changes. While disabled, the getters report neutral values: a white mul colour and a zero
 * effect. The stored values are kept, so enabling again reveals them and fires a single OnChange.
 */
using System;
using UnityEngine;

namespace President.Grid
{
	public class ColorContainer
	{
		/// <summary>
		/// Reset writes the fields directly, so only the enabled change can raise OnChange here.
		/// </summary>
		public void Reset()
		{
			enabled = true;
			m_colorEffect = new ColorEffect(0, 0);
			m_mulColor = Color.white;
		}

		private bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				// Setting enabled to its current value raises no event.
				if (m_enabled == value) { return; }
				m_enabled = value;
				OnChange.SafeInvoke(this);
			}
		}	

		#region "mul color"

		private Color m_mulColor = Color.white;
		public Color mulColor
		{
			get { return (m_enabled == false) ? Color.white : m_mulColor; }
			set
			{
				// The new value is always stored, but OnChange fires only if it differs and the
				// container is enabled.
				bool isChange = m_mulColor != value;
				m_mulColor = value;
				if (isChange && enabled)
				{
					OnChange.SafeInvoke(this);
				}
			}
		}

		# endregion

		#region "Color Effect"
			
		private ColorEffect m_colorEffect = new ColorEffect(0, 0);
		public float whiteAdd
		{
			get { return colorEffect.whiteAdd; }
			// Each component setter rebuilds the pair from the colorEffect getter. While disabled
			// that getter returns zeros, so setting one component also stores 0 for the other.
			set { colorEffect = new ColorEffect(value, colorEffect.gray); }
		}

		public float gray
		{
			get { return colorEffect.gray; }
			set { colorEffect = new ColorEffect(colorEffect.whiteAdd, value); }
		}

		private ColorEffect colorEffect
		{
			get { return m_enabled == false ? new ColorEffect(0, 0) : m_colorEffect; }
			set
			{
				// The struct's Equals compares field by field, so assigning an identical
				// whiteAdd/gray pair raises no event.
				bool isChange = !m_colorEffect.Equals(value);
				m_colorEffect = value;
				if (isChange && enabled)
				{
					OnChange.SafeInvoke(this);
				}
			}
		}
		#endregion

		public event Action<ColorContainer> OnChange;
	}
}
