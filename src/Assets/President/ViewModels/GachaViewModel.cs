/*
 * Drives the gacha screen: it exposes banner, cost and set data from the gacha model, rotates a
 * featured building every six seconds, and handles the reset that refills every item's remaining
 * count. GetItemByRow maps the weekly set to row 0 and splits the monthly set into rows 1 and 2.
 * selectedIndex uses it to find the row that holds the current featured building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using President.Models;
using President.ViewModels;
using President.Models.Defs;
using President.Grid;
using President.Views;
using Message;
using Assets.President.ViewModels;

namespace Assets.President.ViewModels
{
	public class GachaViewModel : ViewModel
	{
		public enum GachaType
		{
			NORMAL,
			EVENT,
		}
		GachaModel m_model;
		/// <summary>
		/// Items with a positive featuredOrder, sorted ascending. m_selectedIndex indexes into this
		/// list, so the selected members need at least one entry.
		/// </summary>
		public List<GachaItemModel> m_featureOrder;
		GachaType m_type;
		bool m_isConnecting;
		PanelBuild m_parentPanel;
		int currentGachaBalls = 0;
		int maxGachaBalls = 0;

		public GachaViewModel(GachaModel model, GachaType type = GachaType.NORMAL, ViewModel parent = null, PanelBuild parentPanel = null) : base(parent)
		{
			Debug.Log("Gacha view model reset");
			m_model = model;
			m_type = type;
			m_parentPanel = parentPanel;

			m_changeTime = Time.realtimeSinceStartup + 6f;
			m_featureOrder = m_model.gachaItems.Where(i => i.featuredOrder > 0).OrderBy(i => i.featuredOrder).ToList();
			if (m_featureOrder.Count == 0)
			{
				// weeklySet and monthlySet build a new set view model on each access, and each
				// always holds 18 slots, so the null model check is what skips an empty set. This
				// fallback uses the first weekly item and the first two monthly items.
				if (this.weeklySet != null && this.weeklySet.items.Count > 0 && this.weeklySet.items[0].model != null)
				{
					m_featureOrder.Add(this.weeklySet.items[0].model);
				}

				if (this.monthlySet != null && this.monthlySet.items.Count > 0 && this.monthlySet.items[0].model != null)
				{
					m_featureOrder.Add(this.monthlySet.items[0].model);
				}

				if (this.monthlySet != null && this.monthlySet.items.Count > 1 && this.monthlySet.items[1].model != null)
				{
					m_featureOrder.Add(this.monthlySet.items[1].model);
				}
			}

			// Sums of remaining and maximum counts. For example, rates 3 and 5 with maxima 5 and 5
			// give 8 and 10, shown as "8/10".
			currentGachaBalls = model.gachaItems.Select(x => x.rate).Sum();
			maxGachaBalls = model.gachaItems.Select(x => x.maxRate).Sum();

			SetDirty();
		}

		public GachaModel model
		{
			get
			{
				return m_model;
			}
		}

		public bool isNormal
		{
			get
			{
				return m_type == GachaType.NORMAL;
			}
		}

		public bool isEvent
		{
			get
			{
				return m_type == GachaType.EVENT;
			}
		}

		public string gachaResetText
		{
			get
			{
				return string.Format("{0}/{1}", currentGachaBalls, maxGachaBalls);
			}
		}

		public void OnResetGacha()
		{
			Debug.Log("Reset gacha");
			// A reset is offered only when some item has been drawn; when the counts are already
			// full the player just gets an alert. It needs the parent panel passed to the
			// constructor for the loading overlay.
			if (currentGachaBalls != maxGachaBalls)
			{
				string message = GameString.GetString(Message.Common_msg.RESET_ROULETTE);
				GameUI.Instance.ShowConfirmPanel(message, () => 
				{
					m_isConnecting = true;
					m_parentPanel.OnGachaResetLoading();

					global::Singleton<HttpManager>.I.GachaReset(model.id, (e, o) => 
					{
						m_parentPanel.OnEndGachaResetLoading();
						if (e.hasError)
						{
							GameUI.Instance.ShowAlertDialog(e, () =>
							{
							});
						}
						// On response the local counts are set back to their maxima without
						// reloading the model, and SetDirty refreshes the counter.
						currentGachaBalls = maxGachaBalls;

						foreach (var item in model.gachaItems)
						{
							item.rate = item.maxRate;
						}
						global::Singleton<SoundManager>.I.PlaySE("153_tap_deck_recommend", -1f, 0f, false);
						SetDirty();
					});
				}, 
				() => 
				{
					//キャンセル時
				});
			}
			else
			{
				string message = GameString.GetString(Message.Common_msg.ROULETTE_FULL);
				GameUI.Instance.ShowAlertDialog(message, () =>
				{
					//特に何もしない処理
				});
			}
		}

		public string title
		{
			get
			{
				return m_model.gachaName;
			}
		}

		public string end
		{
			get
			{
				return LanguageHelper.FormatDateTime(m_model.endDateTime);
			}
		}

		public SpriteRepresentation sprite
		{
			get
			{
				return SpriteRepresentation.Common(m_model.bannerImg);
			}
		}

		public SpriteRepresentation buttonImage
		{
			get
			{
				return SpriteRepresentation.Common(m_model.buttonImg);
			}
		}

		public int cost
		{
			get
			{
				return m_model.needGold;
			}
		}

		public string description
		{
			get
			{
				return m_model.description;
			}
		}

		public GachaSetViewModel weeklySet
		{
			get
			{
				return m_model.gachaSets.Count <= 0 ? null :
				new GachaSetViewModel(m_model.gachaSets[0], this.m_model.alreadyGotBuildingIds);
			}
		}

		public GachaSetViewModel monthlySet
		{
			get
			{
				return m_model.gachaSets.Count <= 1 ? null :
				new GachaSetViewModel(m_model.gachaSets[1], this.m_model.alreadyGotBuildingIds);
			}
		}

		/// <summary>
		/// Row 0 yields weekly items still in stock. Rows 1 and 2 take in-stock monthly items at
		/// even and odd positions of the full list, so positions 0 and 2 go to row 1 and positions
		/// 1 and 3 go to row 2. Any other row number yields nothing.
		/// </summary>
		public IEnumerable<GachaItemModel> GetItemByRow(int row)
		{
			if(row == 0) {
				if(m_model.gachaSets.Count <= 0) yield break;
				foreach(var i in m_model.gachaSets[0].items.Where(i => i.count > 0))
				{
					yield return i;
				}
			}
			if(row == 1 || row == 2) {
				if(m_model.gachaSets.Count <= 1) yield break;
				Func<GachaItemModel, int, bool> predicate = (item, index) => item.count > 0 && index % 2 == (row - 1);

				foreach(var i in m_model.gachaSets[1].items.Where(predicate))
				{
					yield return i;
				} 
			}
		}

		public int selectedIndex
		{
			get
			{
				var id = m_featureOrder[m_selectedIndex].buildingId;
				// Returns the first of rows 0 to 2 that contains the featured building, or -1 when
				// it is in none, for example when its stock is zero.
				for(int a=0;a<3;a++) {
					if(GetItemByRow(a).Any(i => i.buildingId == id))
						return a;
				}
				return -1;
			}
		}

		public BuildingDef selected { get { return m_featureOrder[m_selectedIndex].building; } }

		public bool selectedHasActiveSkill { get { return selected.activeSkill != null; } }
		public string selectedTitle { get { return selected != null ? selected.name : string.Empty; } }
		public string selectedDescription { get { return selected != null && selected.activeSkill != null ? selected.activeSkill.GetDescription() : string.Empty; } }
		public SpriteRepresentation selectedSpecialist {
			get {
				var s = selected;
				return s.activeSkill == null ? null : s.activeSkill.descDef.staff.tallImage;
			}
		}

		public TimeSpan changeTime { get { return TimeSpan.FromSeconds(Mathf.Max(0f, m_changeTime - Time.realtimeSinceStartup)); } }
		public int m_selectedIndex;
		float m_changeTime;


		public void OnChange()
		{
			// Advances cyclically, so with three featured items index 2 wraps to 0. It then
			// restarts the six second timer.
			m_selectedIndex =(m_selectedIndex + 1) % m_featureOrder.Count;
			m_changeTime = Time.realtimeSinceStartup + 6f;
			SetDirty();
		}

		public bool enableBoxGacha { get { return ConstantsDef.Instance.enableBoxGacha; } }
	}
}
