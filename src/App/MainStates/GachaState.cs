/*
 * Runs one gacha draw and shows its animation. EnterImpl sends the draw request with the current
 * gold and the required gold. On success it makes sure a GachaManager exists, applies the drawn
 * items to the user, and starts the manager's Setup coroutine, which shows the panel and fades in.
 * Update waits for that setup to finish, then moves to GachaResultState when the player clicks
 * after the animation completes, or when a forced skip is set. On failure an alert leads to a
 * reboot, and LeaveImpl then takes the fuller teardown path.
 */
using UnityEngine;

using System.Linq;

using President.Grid;
using President.Models;
using President.Models.Defs;
using Assets.President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// ガチャのプレイ状態
	/// </summary>
	public class GachaState : PlayingState
	{
		/// <summary>
		/// Set to true only inside the alert callbacks, just before the reboot. LeaveImpl reads it
		/// to choose full teardown (sound Pop, grid Validate, Cleanup and destroy the manager) over
		/// CleanupMain.
		/// </summary>
		bool isErrorExit;
		GachaModel model;
		GachaViewModel gachaList;
		
		/// <summary>
		/// Holds the object only when this state creates the manager; all later code reaches it
		/// through GachaManager.Instance.
		/// </summary>
		GameObject gachaManager;
		GachaPanel panel;

		/// <summary>
		/// Must be set before entering, because EnterImpl reads model.id, model.gachaSets and
		/// model.needGold at once.
		/// </summary>
		public GachaModel Model{
			get{
				return model;
			}
			set{
				model = value;
			}
		}

		public GachaViewModel GachaList{
			get{
				return gachaList;
			}
			set{
				gachaList = value;
			}
		}

		/// <summary>
		/// 状態が通知可能かどうか
		/// </summary>
		public override bool isReadyForNotify{
			get{
				return false;
			}
		}

		protected override void EnterImpl(){
			isErrorExit = false;

			// Gold is read before Invalidate and sent with needGold, together with the id of each
			// set.
			var _gold = GridFacade.Instance.currentUser.gold;
			var _gachaSets = model.gachaSets.Select(g => g.id).ToList();

			// The grid is invalidated before the request; in this state it is validated again only
			// in the error branch of LeaveImpl.
			GridFacade.Instance.Invalidate();
			Native.TrackAdjustRouletteSpin ();
			Singleton<HttpManager>.I.GachaDraw(model.id,_gachaSets,_gold,model.needGold,
				(e,m) => {
				if (!e.hasError){
					// The prefab is loaded and parented under Main only when no manager exists,
					// and the sound Push happens only in that case.
					if(!GachaManager.Instance){
						Singleton<SoundManager>.I.Push();
						gachaManager = Instantiate(Resources.Load("Common/GachaManager")) as GameObject;
						gachaManager.transform.parent = Main.Instance.transform;
						gachaManager.transform.localPosition = Vector3.zero;
						gachaManager.transform.localRotation = Quaternion.identity;
						gachaManager.transform.localScale = Vector2.one;
					}
					FramerateController.Instance.Register(GachaManager.Instance);
					
					// For a present draw the items only raise the notice count (three items add
					// 3); otherwise each item's building def is added to storage with its count.
					if (m.isPresent){
						currentUser.notice += m.items.Count;
						currentUser.SetDirty();
						
					}else{
						foreach (var item in m.items){
							var def = Def<BuildingDef>.Get(item.buildingId);
							GridFacade.Instance.currentUser.storageBuildings.Add(def.defaultParam, item.count, true, true);
						}
					}

					// The panel is shown and faded in even when setup fails; the failure alert
					// reuses e.message from the draw response.
					GachaManager.Instance.StartCoroutine(GachaManager.Instance.Setup(model, m, isSuccess => {
						panel = panels.Show<GachaPanel>("GachaPanel", gachaList);
						panel.Setup(GachaManager.Instance);

						Fade.Instance.In();
						if(!isSuccess){

							GameUI.Instance.ShowAlertDialog (e.message, () => {
								isErrorExit = true;
								Singleton<SoundManager>.Instance.Pop ();
								Main.RebootImmediate ();
							});
						}
					}));

				}else{
					Fade.Instance.In();
					
					GameUI.Instance.ShowAlertDialog (e.message, () => {
						isErrorExit = true;
						Main.RebootImmediate();
					});
				}
				
				// Runs after either branch, right after the setup coroutine is started rather than
				// when it finishes.
				GridFacade.Instance.currentUser.Emit(UserModel.EventType.ALL, null);
			});
		}

		protected override void LeaveImpl(){
			if (SingletonBehaviour<FramerateController>.Instance != null) {
				SingletonBehaviour<FramerateController>.Instance.Unregister(SingletonBehaviour<GachaManager>.Instance);
			}
			
			Singleton<SoundManager>.Instance.StopBGM ("cty_bgm_Roulette_oneshot", 1f);
			Singleton<SoundManager>.Instance.StopSE ("013_e_roulette_end",0.0f);
			Singleton<SoundManager>.Instance.StopSE ("cty_se_roulette_end",0.0f);
			


			if (panel != null) {
				panel.Hide ();
				panel = null;
			}

			// The error exit pops the sound, validates the grid and destroys the manager; a normal
			// exit leaves the manager alive for the result state and calls only CleanupMain.
			if (isErrorExit) {
				Singleton<SoundManager>.Instance.Pop ();
				SingletonBehaviour<GridFacade>.Instance.Validate ();

				if (SingletonBehaviour<GachaManager>.Instance != null) {
					SingletonBehaviour<GachaManager>.Instance.Cleanup ();
					Destroy (SingletonBehaviour<GachaManager>.Instance.gameObject);
				}
			} else {
				if (SingletonBehaviour<GachaManager>.Instance != null) {
					SingletonBehaviour<GachaManager>.Instance.CleanupMain ();
				}
			}
		}

		protected override void Update(){
			base.Update();

			if (SingletonBehaviour<GachaManager>.Instance == null)
				return;

			if (!SingletonBehaviour<GachaManager>.Instance.IsCompleteSetup)
				return;

			// Nothing happens until the manager exists and IsCompleteSetup is true; a forced skip
			// moves on without a click.
			if ((SingletonBehaviour<GachaManager>.Instance.IsComplete() && Input.GetMouseButtonDown(0)) || SingletonBehaviour<GachaManager>.Instance.IsForcedSkip) {
				this.Enter<GachaResultState>((s) => {
					s.Model = model;
					s.GachaList = gachaList;
				});
			}
		}

		public override void OnBack(){
		}
	}
}
