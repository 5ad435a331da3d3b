using System;
using System.Collections.Generic;
using UnityEngine;
using President.Grid;
using President.Models;
using Object = UnityEngine.Object;

namespace President
{
	/// <summary>
	/// Builds the coin effects of a staff skill over buildings: the effect prefab (named by the
	/// effect setting, under Resources/Effects) placed at the building, on the layer of the city
	/// or above the UI. The completion callback runs when the effect is over (its object is gone).
	/// </summary>
	public static class ObjectFactory
	{
		private class Completion : MonoBehaviour
		{
			public Action onComplete;

			private void OnDestroy()
			{
				onComplete.SafeInvoke();
			}
		}

		private const string EffectDirectory = "Effects/";

		/// <summary>
		/// The coin-count effects still playing.
		/// </summary>
		public static int CountCoinCount
		{
			get { return Object.FindObjectsOfType<CountCoin>().Length; }
		}

		/// <summary>
		/// A coin that flies out of the building, shaped by the coin setting.
		/// </summary>
		public static GameObject CreateTaskEffect(Dictionary<BuildingModel, float> requestData, Building building, Action onComplete, StaffEffectCollectCoin coin)
		{
			var go = Create(coin.useSkillEffect, building, true);
			if (go == null) return null;

			go.AddComponent<Completion>().onComplete = onComplete;
			return go;
		}

		/// <summary>
		/// An empty object placed at the building the way the effects are (for taking their
		/// place); no effect plays, so onComplete runs at once.
		/// </summary>
		public static GameObject CreateTaskEffect(Dictionary<BuildingModel, float> requestData, bool withEffect, Building building, bool useEffectLayer, Action onComplete)
		{
			var go = new GameObject("TaskEffect");
			Place(go, building, useEffectLayer);
			onComplete.SafeInvoke();
			return go;
		}

		/// <summary>
		/// The effect that counts the coins a building gathered, shaped by the total setting.
		/// </summary>
		public static GameObject CreateStaffSkillEffect(StaffEffectTotalCollectCoin total, Building building)
		{
			return Create(total.useSkillEffect, building, true);
		}

		private static GameObject Create(string effectName, Building building, bool useEffectLayer)
		{
			if (string.IsNullOrEmpty(effectName) || building == null) return null;

			var prefab = Resources.Load(EffectDirectory + effectName, typeof(GameObject)) as GameObject;
			if (prefab == null) return null;

			var go = (GameObject)Object.Instantiate(prefab);
			Place(go, building, useEffectLayer);
			return go;
		}

		private static void Place(GameObject go, Building building, bool useEffectLayer)
		{
			go.transform.parent = building.transform.parent;
			go.transform.position = building.transform.position;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetLayerRecursively(useEffectLayer ? LayerManager.GameUI : LayerManager.Grid);
		}
	}
}
