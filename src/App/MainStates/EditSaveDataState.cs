/*
 * Runs the layout editor for one saved layout. On entry the live buildings are snapshotted and
 * swapped for the saved layout, and edits draw on a pool of temporary buildings. On leave the
 * edited set is dropped and the snapshot put back. Mobs, the user and the calculator stay locked,
 * and the layers stay in message mode, until LeaveImpl. Setup must supply the save data before
 * entering. OnSave writes the layout and a screenshot into it, and cancel asks first only when a
 * building event has marked the layout edited.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using President.Common;
using President.Models;
using President.Grid;
using President.ViewModels;
using President.Views;
using President.Binders;
using President.Models.Defs;
using System.Linq;

namespace President.App.MainStates
{
	public class EditSaveDataState : PlayingState
	{
		/// <summary>
		/// Save slot given by Setup. Load reads from it and OnSave writes into it.
		/// </summary>
		EditSaveDataModel m_data;
		/// <summary>
		/// Snapshot of the user's own buildings taken on entry. LeaveImpl puts it back, RestoreAll
		/// matches against it, and it is set to null on leave.
		/// </summary>
		List<BuildingModel> m_storedBuildings;
		/// <summary>
		/// Set by any building event and reset by Setup and after a save. It decides whether cancel
		/// asks for confirmation.
		/// </summary>
		bool m_edited;

		public EditSaveDataState ()
		{
		}

		public void Setup (EditSaveDataModel data)
		{
			m_data = data;
			m_edited = false;
		}

		protected override void EnterImpl ()
		{
			// Paired with RestoreInsufficients at the very end of LeaveImpl.
			currentUser.buildings.StoreInsufficients();

			gameUI.Edit ();

			Singleton<MobController>.Instance.RemoveAllMob ();
		
			Singleton<MobController>.Instance.Lock ();
			currentUser.Lock ();
			SingletonBehaviour<LayerManager>.Instance.MessageMode ();
			Session.current.calculator.Lock ();
			
			var troubleInfoController = facade.GetComponent<TroubleInfoController> ();
			if (troubleInfoController != null) {
				troubleInfoController.Clear ();
			}

			gameUI.OnInfoWindow += OnInfoWindow;
			gameUI.viewModel.OnView += OnView;
			gameUI.viewModel.OnEditCancel += OnCancel;
			gameUI.viewModel.OnEditSave += OnSave;
			gameUI.viewModel.OnEditDeleteAll += OnDeleteAll;
			gameUI.viewModel.OnEditDeleteMode += OnDeleteMode;
			gameUI.viewModel.OnEditCopy += OnCopy;
			gameUI.SingleStorageButton.OnSelectBuilding += OnSelectStorage;

			m_storedBuildings = currentUser.buildings.Own(currentUser).ToList ();
			// Pool holding the user's own buildings plus the storage buildings. Load, Copy,
			// DeleteAll and OnSave all draw from it or return buildings to it.
			currentUser.temporaryBuildings = new TemporaryBuildings(
				currentUser.buildings.Own(currentUser),
				SingletonBehaviour<GridFacade>.Instance.storageBuildings
			);
			// Resource updates are suspended while buildings are swapped in bulk, then recomputed
			// once below.
			currentUser.buildings.dontUpdateResourcesAutomatically = true;

			foreach (var building in m_storedBuildings)
			{
				currentUser.buildings.Remove(building);
			}

			// Only models are made here. Their scene objects are created at the end of this
			// method.
			var loaded = Load ();

			foreach (var building in loaded)
			{
				currentUser.buildings.AddWeak(building);
				currentUser.buildings.Manage(building);
			}

			currentUser.buildings.dontUpdateResourcesAutomatically = false;
			currentUser.buildings.UpdateResources();
			currentUser.buildings.UpdateAvailablePassiveSkill();

			// Subscribed after the load so that the initial swap does not count as an edit.
			currentUser.buildings.OnEvent += HandleBuildingEvent;

			gameUI.ResetPopulation ();
			gameUI.SingleStorageButton.Reset ();
			gameUI.SingleStorageButton.Show (immediate: false, controll: true);

			foreach (var model in loaded)
			{
				var building = facade.CreateBuilding (model, BuildingConfig.GetNormal (model));
				facade.AddBuilding (building);
			}
		}

		protected override void LeaveImpl ()
		{
			gameUI.OnInfoWindow -= OnInfoWindow;
			gameUI.viewModel.OnView -= OnView;
			gameUI.viewModel.OnEditCancel -= OnCancel;
			gameUI.viewModel.OnEditSave -= OnSave;
			gameUI.viewModel.OnEditDeleteAll -= OnDeleteAll;
			gameUI.viewModel.OnEditDeleteMode -= OnDeleteMode;
			gameUI.viewModel.OnEditCopy -= OnCopy;
			gameUI.SingleStorageButton.OnSelectBuilding -= OnSelectStorage;
			currentUser.buildings.OnEvent -= HandleBuildingEvent;

			currentUser.buildings.dontUpdateResourcesAutomatically = true;
			// Every edited building is dropped and the entry snapshot re-added, so editor changes
			// never reach the live layout. Only OnSave keeps them, and it keeps them in m_data.
			foreach (var building in currentUser.buildings.Own(currentUser).ToList())
			{
				currentUser.buildings.Remove(building);
			}

			foreach (var building in m_storedBuildings)
			{
				currentUser.buildings.AddWeak(building);
				currentUser.buildings.Manage(building);
			}

			currentUser.buildings.dontUpdateResourcesAutomatically = false;
			currentUser.buildings.UpdateResources();
			currentUser.buildings.UpdateAvailablePassiveSkill();

			if (facade.isStorageMode)
			{
				facade.StartNormal ();
			}

			gameUI.ResetPopulation();
			gameUI.View ();

			foreach (var model in m_storedBuildings)
			{
				var building = facade.CreateBuilding (model, BuildingConfig.GetNormal (model));
				facade.AddBuilding (building);
			}

			Singleton<MobController>.Instance.Unlock ();
			currentUser.Unlock ();
			SingletonBehaviour<LayerManager>.Instance.NormalMode ();
			Session.current.calculator.Unlock ();

			// The pool and the snapshot are released here, so RestoreAll cannot run after this
			// point.
			currentUser.temporaryBuildings = null;
			m_storedBuildings = null;
			currentUser.buildings.RestoreInsufficients();
		}

		void HandleBuildingEvent (President.Models.Buildings.Event obj)
		{
			m_edited = true;
		}

		void OnInfoWindow (UserModel user, Building building)
		{
			var model = new InfoWindowViewModel(building.buildingModel);
			SingletonBehaviour<PanelManager>.Instance
                .Show<BasicPanel> ("InfoWindowPanel", model);
		}

		void OnView ()
		{
			// Flips the back building view on or off.
			SingletonBehaviour<BackBuildingViewManager>.Instance.isActive ^= true;
			gameUI.viewModel.SetDirty ();
			gameUI.viewModel.CloseMinorUI ();
		}

		protected void OnCancel ()
		{
			if (m_edited) {
				var message = GameString.GetString (Message.Common_msg.EDIT_CONFIRM_CLOSE);
				// Declining keeps the editor open with its edits.
				gameUI.ShowConfirmPanel (message, () => {
					this.Enter<EditSelectState> ();		
				}, () => {
				});
			} else {
				this.Enter<EditSelectState> ();
			}
		}

		public override void OnBack ()
		{
			OnCancel ();
		}

		void OnSelectStorage (BuildingParameterDef param, Action callback, bool isDrag)
		{
			// A drag starts from the first touch's screen position, while a tap passes zero.
			var screenPosition = !isDrag
				? Vector2.zero
				: InputManager.Instance.GetTouches()[0].position;
			facade.StartMoveFromTemporaryStorage (param, callback, isDrag, screenPosition);
			// The UI refresh is deferred by one frame, after the move has started.
			UnityUtils.InvokeAfterFrame (this, () => {
				gameUI.viewModel.SetDirty ();
			});
		}

		void OnCopy()
		{
			// Storage mode is switched off first, as in OnDeleteAll and OnSave.
			if (facade.isStorageMode)
			{
				facade.StartNormal();
			}

			gameUI.viewModel.SetDirty ();

			var message = GameString.GetString (Message.Common_msg.EDIT_CONFIRM_LOAD);
			gameUI.ShowConfirmPanel (message, Copy, () => {});
   		}

		void Copy ()
		{
			currentUser.buildings.dontUpdateResourcesAutomatically = true;
			// Every own building goes back into the pool. Each pool parameter is then re-taken
			// with RestoreAll against the entry snapshot.
			foreach (var building in currentUser.buildings.Own (currentUser).ToList())
			{
				currentUser.buildings.Remove(building);
				currentUser.temporaryBuildings.Restore(building);
			}

			var loaded = new List<BuildingModel>();
			foreach (var param in currentUser.temporaryBuildings.GetParams())
			{
				loaded.AddRange(RestoreAll(param));
			}

			foreach (var building in loaded)
			{
				currentUser.buildings.AddWeak(building);
				currentUser.buildings.Manage(building);
			}

			currentUser.buildings.dontUpdateResourcesAutomatically = false;
			currentUser.buildings.UpdateResources();
			currentUser.buildings.UpdateAvailablePassiveSkill();

			gameUI.ResetPopulation ();
			gameUI.SingleStorageButton.Reset ();
			foreach (var model in loaded)
			{
				var building = facade.CreateBuilding (model, BuildingConfig.GetNormal (model));
				facade.AddBuilding (building);
			}
		}

		protected void OnDeleteAll ()
		{
			if (facade.isStorageMode)
			{
				facade.StartNormal();
			}

			gameUI.viewModel.SetDirty ();

			var message = GameString.GetString (Message.Common_msg.EDIT_CONFIRM_DELETE);
			gameUI.ShowConfirmPanel (message, DeleteAll, () => {});
		}

		protected void DeleteAll ()
		{
				currentUser.buildings.dontUpdateResourcesAutomatically = true;
				var buildings = currentUser.buildings.Own(currentUser).ToList();
				// Only storable buildings go back to the pool, and non-storable ones stay placed.
				foreach (var building in buildings.Where(b => b.def.isStorable))
				{
					currentUser.buildings.Remove(building);
					currentUser.temporaryBuildings.Restore(building);
				}

			    currentUser.buildings.dontUpdateResourcesAutomatically = false;
   			    currentUser.buildings.UpdateResources();
		    	currentUser.buildings.UpdateAvailablePassiveSkill();

				gameUI.ResetPopulation ();
				gameUI.SingleStorageButton.Reset ();
		}

		protected void OnDeleteMode ()
		{
			// Toggles between storage mode and normal mode.
			if (facade.isStorageMode)
			{
				facade.StartNormal();
			}
			else
			{
				facade.StartStorageMode();
			}
			gameUI.viewModel.SetDirty ();
		}

		protected void OnSave ()
		{
			if (facade.isStorageMode)
			{
				facade.StartNormal();
			}
			
			gameUI.viewModel.SetDirty ();

			var modified = currentUser.buildings.Own (currentUser).ToList ();
			var saveDataModel = new List<BuildingSaveDataModel> ();
			foreach (var building in modified)
			{
				var model = new BuildingSaveDataModel(building);
				// The saved reference is replaced with the pool's row-hash reference for the same
				// building hash.
				var sameHashBuildingModelRef = currentUser.temporaryBuildings.GetRowHash(model.building.hash);
				model.building = new CollectionManager<BuildingModel>.Ref (sameHashBuildingModelRef);
				saveDataModel.Add (model);
			}

			var texture = GridCamera.Instance.TakeScreensShotTexture2D ();
			if (texture != null)
			{
				// Unity defers Destroy to the end of the frame, so the texture is still readable
				// by EncodeToPNG on the next line.
				UnityEngine.Object.Destroy (texture);
				var screenShot = texture.EncodeToPNG ();
				if (screenShot != null)
				{
					m_data.WriteScreenShot (screenShot);
				}
			}

			m_data.buildings = saveDataModel;
			Main.Instance.playerPrefsModel.Save();

			// White flash: the fade runs in from white, then the fade colour is reset to
			// transparent black.
			Fade.Instance.SetColor (Color.white);
			Fade.Instance.In(() => {
				Fade.Instance.SetColor (new Color (0, 0, 0, 0));
			});

			Singleton<SoundManager>.Instance.PlaySE ("154_tap_camera");
			
			gameUI.ShowAlertDialog (GameString.GetString (Message.Common_msg.EDIT_ALERT_SAVE), 
				() => {
					this.Enter<EditSelectState> ();
			});

			// Cleared as soon as the save is written, so a later cancel leaves without asking.
			m_edited = false;
		}

		List<BuildingModel> Load ()
		{
			var loaded = new List<BuildingModel>();

			// Saved entries are taken from the pool at their saved position and rotation. Entries
			// the pool cannot supply come back null and are dropped.
			if (m_data.buildings != null)
			{
				loaded.AddRange(
					m_data
						.buildings
						.Select(b => currentUser.temporaryBuildings.Take (b.param, b.x, b.y, b.rotate, currentUser))
						.Where(temp => temp != null)
				);
			}

			// Non-storable buildings keep their field positions. For each such parameter every
			// instance is restored, and any loaded building whose area collides with one is
			// returned to the pool and removed from loaded.
			var restoreOrders = currentUser
				.temporaryBuildings
				.GetParams()
				.Where(param => !param.Value.building.isStorable);
			foreach (var param in restoreOrders)
			{
				var toRestore = RestoreAll (param);

				foreach (var r in toRestore)
				{
					var collides = loaded.Where (b => b.GetArea ().IsCollided (r.GetArea ())).ToList ();
					foreach (var b in collides)
					{
						currentUser.temporaryBuildings.Restore (b);
						loaded.Remove (b);
					}
				}
				loaded.AddRange(toRestore);
			}

			return loaded;
		}

		private List<BuildingModel> RestoreAll (Def<BuildingParameterDef>.Ref param)
		{
			var result = new List<BuildingModel>();
			// Working copy of the snapshot. Each matched entry is removed so that the same stored
			// building is not matched twice.
			var temp = m_storedBuildings.ToList ();
			while (true)
			{
				// Loops until the pool yields null for this parameter.
				var restored = currentUser.temporaryBuildings.TakeFromField (param, temp, currentUser);
				if (restored == null) break;
				var hash = currentUser.temporaryBuildings.GetRowHash(restored.hash);
				// First throws if no snapshot entry has the pool's row hash, so every restored
				// building must come from the snapshot.
				var tmp = temp.First(t => t.hash == hash);
				temp.Remove(tmp);
				result.Add (restored);
			}
			return result;
		}
	}
}
