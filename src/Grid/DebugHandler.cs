/*
 * Holds a font parameter and a TextMesh for a building's debug text.
 */
using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// 建造物のデバック表示
	/// </summary>
	public class DebugHandler : BuildingHandler
	{
		[Serializable]
		public class Params
		{
			public Font font;
		}
		
		private TextMesh m_text;
	
		/// <summary>
		/// Replaces the whole text, and m_text must already be assigned when this runs.
		/// </summary>
		public void SetText(string str)
		{
			m_text.text = str;
		}

		protected override void OnReleaseImpl()
		{
		}
	}
}
