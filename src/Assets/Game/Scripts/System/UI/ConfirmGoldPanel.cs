/*
 * Base confirmation panel for spending gold: write-only properties push cost, message and current
 * gold into its text meshes, and Close or Apply hide the panel, then raise OnCancel or OnOk.
 */
using UnityEngine;
using System;
using System.Globalization;
using President;

namespace Assets.Game.Scripts.System.UI
{
    public class ConfirmGoldPanel : Panel
    {
        [SerializeField]
        private tk2dTextMesh m_cost;
		
		[SerializeField]
        private TextMesh m_message;
		
		[SerializeField]
		private tk2dTextMesh m_currentGold;
		
		[SerializeField]
		private tk2dSprite m_image;
		
		/// <summary>
		/// No-op defaults let the events be raised with no subscriber.
		/// </summary>
		public event Action OnOk = () => {};
		public event Action OnCancel = () => {};
		
		public string message{ set{ m_message.SetText(value, string.Empty); } }
		public int goldCost { set { m_cost.SetText(value.ToString(CultureInfo.InvariantCulture), string.Empty); } }
		public int currentGold { set { 
				var s = string.Format("{0}", value);
				m_currentGold.SetText(s, string.Empty); 
			} }
		
		public void SetImage(SpriteRepresentation sprite)
		{
			if(m_image != null)m_image.SetSprite(sprite);
		}
		
		protected void Close()
		{
			// Queued on PanelHided, so OnCancel runs when hiding raises that event, not now.
			PanelHided += () => { OnCancel(); };
            this.Hide();
		}
		
		protected void Apply()
		{
			PanelHided += () => { OnOk(); };
			this.Hide();
		}
    }
}
