/*
 * Plays the PvP opening. Grid sprite materials are switched to a PvP shader, each owner's team
 * colour slot is tinted, and then the camera visits each head office in turn while that owner's
 * buildings fade in. Before entering InGameState it waits for a countdown to finish. EnterImpl
 * installs a manual time provider, groups buildings by owner and hides their balloons. LeaveImpl
 * restores the shaders and unsets the provider. Each owner's colorType selects one channel of
 * _PvPColorRate and the iTween callback that animates it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Views;
using President.Models;
using President.Grid;
using President.Batchings;
using President.Tweening;


namespace President.App.MainStates
{
	public class PvPStartState : PlayingState
	{
		private enum ColorType{
			Red, Green, Blue,Yellow,
		}
		/// <summary>
		/// One head office per owner. Dictionary.Add throws if an owner has two head buildings.
		/// </summary>
		private Dictionary<UserModel, Building> offices = new Dictionary<UserModel, Building>();
		private Dictionary<UserModel, List<Building>> buildings = new Dictionary<UserModel, List<Building>>();

		private List<Material>	swapMaterials			= new List<Material>();
		/// <summary>
		/// Channels x, y, z and w hold the reveal amount for colorType 0, 1, 2 and 3.
		/// </summary>
		private Vector4			pvpRate					= Vector4.zero;

		private GridCamera	gridCamera;
		private GameObject	logo;
		private bool		isValidGameStart;

		private List<Building> appearBuilding;

		public PvPStartState() { }

		protected override void EnterImpl()
		{

			ManualTimeProvider timeProvider = new ManualTimeProvider(TimeProvider.time, TimeProvider.defaultProvider);
			TimeProvider.SetDefaultProvider(timeProvider);

			// Both early exits go straight to InGameState after the manual time provider is
			// already installed.
			if (Session.current.instructions == null)
			{
				Enter<InGameState>();
				return;
			}

			var pvpShader = Shader.Find("President/GridSpritePvPStart");
			if (pvpShader == null)
			{
				System.Diagnostics.Debug.Assert(false, "ColorReplaceShader is NotFind");
				Enter<InGameState>();
				return;
			}

			foreach (var material in LayeredBatchingManager.Instance.Materials)
			{
				if (!material) continue;
				// Only materials using the standard grid shader are swapped, and each one's rate
				// is reset to zero before the swap.
				if (material.shader.name == "President/GridSprite")
				{
					material.SetVector("_PvPColorRate", Vector4.zero);
					swapMaterials.Add(material);
					material.shader = pvpShader;
				}
			}

			foreach (var b in GridFacade.Instance.buildings)
			{
				var user = b.SearchOwnerUserModel();
				if (user == null) continue;
				if (b.model.def.type.isHead)
				{
					this.offices.Add(user, b);
				}
				if (!buildings.ContainsKey(user))
				{
					buildings.Add(user, new List<Building>());
				}
				b.balloonRoot.gameObject.SetActive(false);
				buildings[user].Add(b);
			}

			GameUI.Instance.Lock();
			facade.StartPvPStartEffect();

			gridCamera = GridCamera.Instance;



			var count = 0;
			foreach (var office in this.offices)
			{
				Color color;
				// The local user's office stays white. The slot is named from colorType + 1, so
				// colorType 2 writes _TeamColor3.
				if (office.Key != Session.current.user) {
					color = office.Key.buildingColor.color;
				} else {
					color = Color.white;
				}
				foreach (var material in swapMaterials)
				{
					if (!material) continue;
					material.SetColor("_TeamColor"+(office.Key.colorType+1), color);
				}
				count ++;
			}

			//! logo
			logo = (GameObject)Instantiate(Resources.Load("Logo/logo_pvp_start"));
			logo.transform.parent = UICamera.Instance.frontMostCamera.transform;
			logo.transform.localPosition = new Vector3(0f, 0f, 500f);
			logo.transform.localScale = Vector3.one;
			logo.SetActive(false);

			// FinishProcess runs whether Process ends normally or throws. The exception is
			// ignored.
			this.StartCoroutineWithFinalizer(Process(), e => {
				FinishProcess();
			});
		}
		protected override void LeaveImpl()
		{
			var standardShader = Shader.Find("President/GridSprite");
			foreach (var material in swapMaterials)
			{
				if (material)
				{
					material.shader = standardShader;
				}
			}
			TimeProvider.UnsetDefaultProvider();
		}

		/// <summary>
		/// 戻る遷移の無視か.
		/// </summary>
		public override void OnBack() { }
		
		private IEnumerator Process()
		{
			// Starts fully zoomed out over the centre of the current user's area, then waits for
			// the fade plane to finish before zooming to the midpoint.
			gridCamera.ZoomTo(gridCamera.pinchMax);
			var area = GridFacade.Instance.currentUser.area.range;
			var center = GridFacade.GridToWorld(new Vector2(area.x+(area.width*(0.5f)), area.y+(area.height*(0.5f))));
			gridCamera.MoveTo(center);

			while (!SingletonBehaviour<Fade>.Instance.IsPlaneComplete)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(0.5f);

			gridCamera.ZoomTo((gridCamera.PinchMin+gridCamera.pinchMax)*0.5f, 0.5f);

			var count = 0;
			foreach (var office in this.offices)
			{
				gridCamera.MoveTo (
					GridFacade.GridToWorld((Vector3)office.Value.pos), 
					0.5f, 
					Methods.easeOutQuad
				);
				yield return new WaitForSeconds(0.5f);

				appearBuilding = buildings[office.Key];

				string onupdate = "OnUpdateBuildingAppear0";
				// The callback name is built from colorType: colorType 1 calls
				// OnUpdateBuildingAppear1. Handlers exist only for 0 to 3.
				onupdate = "OnUpdateBuildingAppear"+ office.Key.colorType;
				iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", onupdate));

				SoundManager.Instance.PlaySE("018_e_teleport_end");

				yield return new WaitForSeconds(1f);

				foreach(var b in buildings[office.Key]){
					b.balloonRoot.gameObject.SetActive(true);

				}

				// The logo and countdown start once, when four or fewer offices remain including
				// this one. With six offices that happens at count 2.
				if (!logo.activeSelf && ((this.offices.Count - count) <= 4))
				{
					logo.SetActive(true);
					UnityEngine.Object.Destroy(logo, 6f);
					StartCoroutine(UpdateSEAndTimer());
				}

				count++;
			}

			// Ends on the first office that belongs to the local user or their team.
			var selfOffice = offices.Values.Where(x => x.buildingModel.user.IsSameUserOrTeam(Session.current.user)).FirstOrDefault();
			gridCamera.MoveTo(
				GridFacade.GridToWorld((Vector3)selfOffice.pos), 
				0.5f, 
				Methods.easeOutQuad
			);
			yield return new WaitForSeconds(0.5f);

			// Holds the state until UpdateSEAndTimer sets the flag, about four seconds after the
			// logo appears.
			while (!isValidGameStart) {
				yield return new WaitForEndOfFrame();
			}
		}

		private void FinishProcess()
		{
			GameUI.Instance.Unlock();
			facade.StartNormal();
			Enter<InGameState>();
		}

		IEnumerator UpdateSEAndTimer(){
			SoundManager.Instance.PlaySE("019_e_pvp_countdown");
			yield return new WaitForSeconds(1f);
			SoundManager.Instance.PlaySE("019_e_pvp_countdown");
			yield return new WaitForSeconds(1f);
			SoundManager.Instance.PlaySE("019_e_pvp_countdown");
			yield return new WaitForSeconds(1f);
			SoundManager.Instance.PlaySE("020_e_pvp_start");
			yield return new WaitForSeconds(1f);

			isValidGameStart = true;
		}

		private void OnUpdateBuildingAppear0(float value) {
			pvpRate.x = value;
			foreach (var material in swapMaterials) {
				if (!material) continue;
				material.SetVector("_PvPColorRate", pvpRate);
			}
		}
		/// <summary>
		/// Each handler pins the previous channel to 1 before animating its own.
		/// </summary>
		private void OnUpdateBuildingAppear1(float value) {
			pvpRate.x = 1f;
			pvpRate.y = value;
			foreach (var material in swapMaterials) {
				if (!material) continue;
				material.SetVector("_PvPColorRate", pvpRate);
			}
		}

		private void OnUpdateBuildingAppear2(float value) {
			pvpRate.y = 1f;
			pvpRate.z = value;
			foreach (var material in swapMaterials) {
				if (!material) continue;
				material.SetVector("_PvPColorRate", pvpRate);
			}
		}
		private void OnUpdateBuildingAppear3(float value) {
			pvpRate.z = 1f;
			pvpRate.w = value;
			foreach (var material in swapMaterials) {
				if (!material) continue;
				material.SetVector("_PvPColorRate", pvpRate);
			}
		}


		/// <summary>
		/// Ends the opening the same way as a normal finish.
		/// </summary>
		private void OnFailed(System.Exception e)
		{
			FinishProcess();
		}
	}
}
