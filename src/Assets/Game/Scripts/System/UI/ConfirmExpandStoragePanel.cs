/*
 * Confirm panel for expanding storage; setting type swaps its title sprite, using the building
 * title for BUILDING and the item title for any other value.
 */
using UnityEngine;
using President;

namespace Assets.Game.Scripts.System.UI
{
    public class ConfirmExpandStoragePanel : ConfirmGoldPanel
    {
		
        public tk2dSprite m_title;
		
		public enum ExpandStorageType {
			BUILDING,
			ITEM,
			ATTACKER
		};
		
		public ExpandStorageType type {
			set {
				var title = SpriteRepresentation.Language(
					value == ExpandStorageType.BUILDING ? "CB_UI_Text_BuildingFrameExtension_A_001" : "CB_UI_Text_ItemFrameExtension_A_001"
					);
				m_title.SetSprite(title);
			}
		}
    }
}
