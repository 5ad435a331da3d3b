/*
 * Adapts one picture book item model for a list cell. It derives opened, new and medal flags from
 * the model's amount and reward counts and supplies icon and 3D model placement values.
 * AdvertiseNewItem is the only state change; it flips a flag and marks the view model dirty.
 */
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.ViewModels
{
	public class PictureBookItemViewModel : ViewModel
	{
		public PictureBookItemViewModel(PictureBookItemModel item, ViewModel parent = null) : base(parent)
		{
			m_item = item;
		}

		readonly PictureBookItemModel m_item;

		public PictureBookItemModel item { get { return m_item; } }

		public string name {
			get{
				return m_item.name;
			}
		}

		public int number
		{
			get{
				return m_item.number;
			}
		
		}

		public SpriteRepresentation icon {
			get { return SpriteRepresentation.Item (m_item.imageName); }
		}

		public SpriteRepresentation background {
			get { return SpriteRepresentation.Common (m_item.backgroundName); }
		}

		/// <summary>
		/// An item counts as opened once any amount is held or any reward is released, so a
		/// released reward alone is enough.
		/// </summary>
		public bool isOpened {
			get {
				return m_item.amount > 0 || m_item.releasedRewardCount > 0;
			}
		}

		public bool hasUnopenedReward
		{
			get{
				return m_item.hasUnopenedReward;
			}
		}

		public bool isNew
		{
			get{
				return (isOpened) && m_item.receivedRewardCount == 0;
			}
		}

		/// <summary>
		/// Medals follow the released reward count: one for bronze, two for silver, three or more
		/// for gold.
		/// </summary>
		public bool hasBronzeMedal
		{
			get{
				return m_item.releasedRewardCount >= 1;
			}
		}

		public bool hasSilverMedal
		{
			get{
				return m_item.releasedRewardCount >= 2;
			}
		}

		public bool hasGoldMedal
		{
			get{
				return m_item.releasedRewardCount >= 3;
			}
		}

		bool m_animationTrigger;

		public bool hasMob
		{
			get{
				return m_item.mobDef != null;
			}
		}

		public string character {
			get { return m_item.modelName; }
		}

		public Vector3 scale
		{
			get{ return new Vector3(m_item.modelScale, m_item.modelScale, m_item.modelScale); }
		}

		/// <summary>
		/// The X offset is negated here; the window view model uses it as given.
		/// </summary>
		public Vector3 position
		{
			get{ return new Vector3(-m_item.modelOffsetX, m_item.modelOffsetY, 0);}
		}

		public string animation {
			get { return "walk"; }
		}

		public SpriteRepresentation lockIcon {
			get{ return SpriteRepresentation.Item("CB_UI_Icon_Product014_A_001"); }
		}

		public bool animationTrigger
		{
			get { return m_animationTrigger; }
		}

		/// <summary>
		/// Flipping instead of setting true makes every call change the value, so repeated calls
		/// alternate between true and false.
		/// </summary>
		public void AdvertiseNewItem()
		{
			m_animationTrigger = !m_animationTrigger;
			SetDirty ();
		}
	}
}
