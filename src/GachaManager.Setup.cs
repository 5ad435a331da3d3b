/*
 * Prepares the gacha machine for one draw as a coroutine that reports through onComplete. It first
 * resets the per-draw state shared with the rest of GachaManager and frees what the previous draw
 * left. It then loads every item's icon, waiting on a countdown, while raising progressValueEnd in
 * steps from 0 to 1. Next it instantiates the machine prefab, copies its parts into fields,
 * creates the drawn building hidden, and finally prepares and spawns the balls. A missing prefab,
 * machine part or building ends the coroutine early with onComplete(false), leaving
 * isCompleteSetup false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President
{
	public partial class GachaManager
	{
		private const string MainPrefabPath = "Gacha/Prefabs/Gacha_all";
		private const string SpinBGM = "1019_bgm_bingo_spin";

		/// <summary>Degrees the lever must be turned before the prize can come out.</summary>
		private const float RequiredRotation = 360f;

		/// <summary>
		/// Builds the machine for one draw: the icons of every item of the gacha (the drawn one
		/// included), the specialist picture, the machine with its camera, the drawn building
		/// (hidden until the result) and the balls. onComplete gets false when a part is missing.
		/// </summary>
		public IEnumerator Setup(GachaModel gachaModel, GachaDrawModel drawModel, Action<bool> onComplete) {
			model = gachaModel;
			electedModel = drawModel;
			isCompleteSetup = false;
			isForcedSkip = false;
			gachaAnimationComplete = false;
			animationPhase = AnimationPhase.STARTING;
			diffRotation = 0;
			currentWheelSpeed = 0;
			currentWheelDirection = 1.0f;
			requiredRotation = RequiredRotation;
			ballSpawnCount = 0;
			leverTouched = false;
			progressValue = 0f;
			progressValueEnd = 0f;

			// What an earlier draw left: its icons, unused balls and drawn building.
			foreach (var kv in gachaInfo) {
				kv.Value.iconTexture.Release("default");
			}
			gachaInfo.Clear();
			// Balls still queued from the last draw are destroyed, so the queue is empty when
			// PrepareBalls runs.
			while (preparedBalls.Count > 0) {
				Destroy(preparedBalls.Dequeue());
			}
			if (temporaryBuilding != null) {
				Destroy(temporaryBuilding.gameObject);
				temporaryBuilding = null;
			}

			// Only the first drawn item is used. It is matched by building id among the sets'
			// items; if no set lists it, it is appended so its icon is loaded and the icon lookup
			// after instantiation finds it.
			var elected = electedModel.items[0];
			var items = model.gachaSets.Where(s => s.items != null).SelectMany(s => s.items).ToList();
			var electedItem = items.FirstOrDefault(x => x.buildingId == elected.buildingId);
			if (electedItem == null) {
				electedItem = elected;
				items.Add(elected);
			}

			// loading counts down as each icon callback fires, and the loop below yields a frame
			// until it reaches zero. Icons fill the first half of the bar: with 4 items and 1
			// still loading, progressValueEnd is 0.5 * 3 / 4 = 0.375. With no items the loop is
			// skipped.
			var loading = items.Count;
			foreach (var item in items) {
				var info = new GachaInfo();
				gachaInfo[item] = info;
				Def<BuildingDef>.Get(item.buildingId).icon.Load(holder => {
					info.iconTexture = holder;
					--loading;
				});
			}
			while (loading > 0) {
				progressValueEnd = 0.5f * (items.Count - loading) / items.Count;
				yield return null;
			}
			progressValueEnd = 0.5f;

			yield return StartCoroutine(SetupSpecialistImage());
			progressValueEnd = 0.7f;

			var prefab = Resources.Load(MainPrefabPath, typeof(GameObject)) as GameObject;
			if (prefab == null) {
				Debug.LogError("gacha machine not found: " + MainPrefabPath);
				onComplete(false);
				yield break;
			}
			var mainObject = (GameObject)Instantiate(prefab);
			mainObject.transform.parent = transform;
			mainObject.transform.localPosition = Vector3.zero;
			mainObject.transform.localRotation = Quaternion.identity;
			mainObject.transform.localScale = Vector3.one;
			main = mainObject.GetComponent<GachaAll>();
			// The steps below use these parts without further null checks, so a prefab lacking any
			// of them stops here.
			if (main == null || main.CameraAnime == null || main.ballSpawnPoint == null || main.ballRoot == null || main.ballSliders == null || main.getLogo == null) {
				Debug.LogError("gacha machine incomplete: " + MainPrefabPath);
				onComplete(false);
				yield break;
			}

			// The machine's camera is animated like the result's: its events come here, and it
			// drives the camera under it.
			mainCameraAnimeObject = main.CameraAnime.gameObject;
			var listener = mainCameraAnimeObject.GetComponent<AnimationEventListener>();
			if (listener != null) {
				listener.SendTarget = gameObject;
			}
			var cameraTransform = mainCameraAnimeObject.transform.FindChild("Main Camera");
			// Without a child named "Main Camera", Camera.main is used instead.
			mainCamera = cameraTransform != null ? cameraTransform.camera : Camera.main;
			var converter = mainCameraAnimeObject.GetComponent<MayaCameraConverter>();
			if (converter != null) {
				converter.TargetCamera = mainCamera;
			}

			ballSpawnPoint = main.ballSpawnPoint;
			ballRoot = main.ballRoot;
			ballSliders = main.ballSliders;
			ballSliders.SetActive(false);
			getLogo = main.getLogo;
			getLogo.SetActive(false);

			var electedTexture = (Texture2D)gachaInfo[electedItem].iconTexture.asset;
			SetupMaterial(mainObject, electedTexture);
			if (electedItemImage != null) {
				electedItemImage.mainTexture = electedTexture;
			}

			var def = Def<BuildingDef>.Get(elected.buildingId);
			// The drawn building is an External view parented to this object and kept inactive
			// until the result shows it; the next Setup destroys it.
			temporaryBuilding = SingletonBehaviour<GridFacade>.Instance.CreateBuilding(new TemporaryBuildingModel(def.defaultParam), BuildingConfig.External);
			if (temporaryBuilding == null) {
				onComplete(false);
				yield break;
			}
			temporaryBuilding.transform.parent = transform;
			temporaryBuilding.gameObject.SetActive(false);
			progressValueEnd = 0.9f;

			foreach (var kv in gachaInfo) {
				kv.Value.LoadMaterial();
			}
			PrepareBalls();

			SoundManager.Instance.PlayBGM(SpinBGM);
			isCompleteSetup = true;
			progressValueEnd = 1f;
			SpawnBalls();
			onComplete(true);
		}
	}
}
