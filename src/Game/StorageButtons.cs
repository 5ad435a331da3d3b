/*
 * Fills a scroller with one button per temporary building the current user has stored, filtered by
 * a category chosen from the store. Reset clears and rebuilds the whole list. Each slot is
 * acquired from DynamicScrollContent, and its StorageBuildingButton is taken from PrefabCache only
 * in the slot's active callback and released in its destroy callback. Selecting a button records
 * it as LeavingBuilding, hides the panel and rebuilds the list with one fewer of that building. On
 * the next frame it raises OnSelectBuilding with a callback that clears the selection, rebuilds
 * and shows the panel again.
 */
using UnityEngine;
using System;
using President.Binders;
using President.Grid;
using President.ViewModels;
using President.Views;
using President.Models;
using President.Models.Defs;

namespace President.Game {
	[RequireComponent(typeof(UIObject))]
	public class StorageButtons : MonoBehaviour {
		
		[SerializeField]
		protected Scroller Storage;
		
		[SerializeField]
		protected StorageBuildingButton StorageBuildingPrefab;
		
		[SerializeField]
		protected ButtonToggle OpenButton;
		
		/// <summary>
		/// SetCategory casts a StoreCategoryGroupDef id straight to this enum, so the numeric
		/// values must line up with those ids.
		/// </summary>
		private enum FilterType {
			ALL = 1,
			HOUSE = 2,
			COMMERCE_PRODUCTION = 3,
			PARK_PUBLIC = 4,
			ELECTRICITY_WATER = 5,
			ROAD = 6,
		};
		
		[SerializeField]
		private FilterType m_filter = FilterType.ALL;
		
		public BuildingParameterDef LeavingBuilding { get; set; }
		
		public BuildingParameterDef ModifyBuilding;
		
		/// <summary>
		/// When false, OnSelect ignores taps; Show is the only place that sets it.
		/// </summary>
		private bool m_controll = true;
		
		public event Action<BuildingParameterDef, Action, bool> OnSelectBuilding;
		
		protected void OnEnable()
		{
			var bindingContext = GetComponent<BindingContext>();
			if (!bindingContext) {
				return;
			}
			var viewModel = new BuildingStorageViewModel(this)
			{
				category = (int)m_filter,
			};
			bindingContext.SetViewModel(viewModel);
		}
		
		public void SetCategory(StoreCategoryGroupDef b)
		{
			m_filter = (FilterType)b.id;
			this.Reset();
		}
		
		public void Reset()
		{
			Storage.Clear();
			
			var user = GridFacade.Instance.currentUser;
			TemporaryBuildings tbs = user.temporaryBuildings;
			if (tbs != null) {
				foreach (var def in tbs.GetParams()) {

					var b = def.Value;
					int count = tbs.GetCount(def);

					// The building currently being placed is subtracted. For example, 3 stored
					// with one in hand shows x2, and 1 stored hides the entry entirely.
					if (LeavingBuilding == b) {
						count -= 1;
					}

					if (count <= 0) {
						continue;
					}

					if (!this.SelectCategory(b)) {
						continue;
					}
					
					// Shared by the active and destroy callbacks, so the destroy step releases the
					// same pooled instance that the active step acquired.
					GameObject tab = null;
					var tabButton = DynamicScrollContent.Acquire(LayerMask.NameToLayer("GameUI"), "Building", new Rect(0, 0, 95, 95),
						null, tabGo => {
							// Inactive Action
							var inactiveTab = new GameObject("animation");
							inactiveTab.transform.parent = tabGo.transform;
							inactiveTab.transform.localPosition = Vector3.zero;
						}, tabGo => {
							// Active Action
							tab = (GameObject)Singleton<PrefabCache>.Instance 
								.Acquire(StorageBuildingPrefab.gameObject, Vector3.zero, default(Quaternion));
							
							tab.SetActiveWeak(true);					
							tab.transform.parent = tabGo.transform.GetChild(0);
							tab.transform.localPosition = Vector3.zero;
							tab.transform.localScale = Vector3.one;

							foreach (var collider in tab.gameObject.GetComponentsInChildren<Collider>()) {
								collider.enabled = true;
							}
		
							var func = tab.GetComponent<StorageBuildingButton>();
							func.Building = b;
							func.Count = count;
							func.SelectBuilding = OnSelect;
						}, tabGo => {
							// Destroy Action
							Singleton<PrefabCache>.Instance.Release(tab);
							tab.SetActiveWeak(false);
							tab.transform.parent = Singleton<PrefabCache>.Instance.invalidObjectRoot;
						}, null);
					
					Storage.AddClonedObjectWithoutResetPosition(tabButton.gameObject, 95, Vector2.zero);	
				}	
			}

			// Runs even when the user has no temporary buildings, leaving the scroller cleared.
			Storage.Reset ();
		}
		
		/// <summary>
		/// Filters compare building type ids in pairs; for example, COMMERCE_PRODUCTION accepts ids
		/// 1 or 15, and an unmatched filter returns false.
		/// </summary>
		private bool SelectCategory(BuildingParameterDef param)
		{
			if (m_filter == FilterType.ALL) {
				return true;
			}

			if (m_filter == FilterType.HOUSE) {
				return param.building.type.id == 4;
			}
			else if (m_filter == FilterType.COMMERCE_PRODUCTION) {
				return param.building.type.id == 1
					|| param.building.type.id == 15;
			}
			else if (m_filter == FilterType.PARK_PUBLIC) {
				return param.building.type.id == 2
					|| param.building.type.id == 17;
			}
			else if (m_filter == FilterType.ELECTRICITY_WATER) {
				return param.building.type.id == 3
					|| param.building.type.id == 19;
			}
			else if (m_filter == FilterType.ROAD) {
				return param.building.isKindOfRoad;
			}
			return false;
		}
		
		private void OnSelect(StorageBuildingButton b, bool isDrag)
		{
			if (!this.m_controll) {
				return;
			}
			
			this.LeavingBuilding = b.Building;

			// Deferred one frame, so the Hide and Reset below run before listeners see the
			// selection; the callback handed to them restores the list with nothing leaving.
			UnityUtils.InvokeAfterFrame(this, () => {
				this.OnSelectBuilding.SafeInvoke(LeavingBuilding, () => {
					this.LeavingBuilding = null;

					this.Reset ();
					
					this.Show (controll: true);
				}, isDrag);
			});

			this.Hide ();
			this.Reset ();
		}
		
		/// <summary>
		/// With controll set to false, the panel opens but OnSelect ignores taps.
		/// </summary>
		public void Show(bool immediate=false, bool controll=true)
		{
			m_controll = controll;
			if (OpenButton) {
				OpenButton.Toggle = true;
			}
		}
		
		public void Hide(bool immediate=false)
		{
			if (OpenButton) {
				OpenButton.Toggle = false;
			}
		}
	};
	
}
