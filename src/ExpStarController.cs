using System.Collections;
using UnityEngine;
using President.Models;
using President.Grid;

namespace President
{
	/// <summary>
	/// The little stars that fly from where something was earned to the counter it adds to (coins,
	/// battle points, gold, the present box). A source on the grid is carried over to the screen
	/// first; a source in the UI starts where it is.
	/// </summary>
	public class ExpStarController : global::Singleton<ExpStarController>
	{
		private const string CoinGoal = "COIN_GOAL";
		private const string BattlePointGoal = "BATTLE_POINT_GOAL";
		private const string GoldGoal = "GOLD_GOAL";
		private const string ItemGoal = "ITEM_GOAL";
		private const string PresentGoal = "PRESENT_GOAL";

		/// <summary>At most this many stars fly for one gain, however large.</summary>
		[SerializeField] private int m_maxStars = 10;
		[SerializeField] private float m_flightTime = 0.8f;
		[SerializeField] private float m_interval = 0.05f;
		[SerializeField] private float m_spread = 40f;

		public void AddCoinUIStar(Transform from, int count, Vector3? offset)
		{
			Fly("Common/Star_Coin", UIPosition(from) + (offset ?? Vector3.zero), count, CoinGoal);
		}

		/// <summary>Coins scattering on the grid at a world position.</summary>
		public void AddCoinStarSpot(Vector3 world, int count)
		{
			Scatter("Common/Star_Coin", world, count);
		}

		public void AddBattlePointStar(Transform from, Vector3 offset, int count)
		{
			Fly("Common/Star_BattlePoint", UIPosition(from) + offset, count, BattlePointGoal);
		}

		public void AddBattlePointUIStar(Transform from, int count, Vector3 offset)
		{
			Fly("Common/Star_BattlePoint", UIPosition(from) + offset, count, BattlePointGoal);
		}

		public void AddGoldUIStar(Transform from, int count)
		{
			Fly("Common/Star_Gold", UIPosition(from), count, GoldGoal);
		}

		/// <summary>A visitor caught an animal: one star with the item flies to the items.</summary>
		public void AddVisitorGetAnimal(Transform from, int itemId)
		{
			Fly("Common/Star_Item", UIPosition(from), 1, ItemGoal);
		}

		/// <summary>A reward goes to the present box.</summary>
		public void AddRewardToPresent(Transform from, Reward reward)
		{
			Fly("Common/Star_Present", UIPosition(from), 1, PresentGoal);
		}

		/// <summary>
		/// Where a transform is on the UI: a transform of the grid is carried from the grid camera
		/// to the UI camera, any other one already is in the UI.
		/// </summary>
		private static Vector3 UIPosition(Transform from)
		{
			if (from == null) return Vector3.zero;
			var facade = SingletonBehaviour<GridFacade>.Instance;
			var gridCamera = SingletonBehaviour<GridCamera>.Instance;
			if (facade == null || gridCamera == null || !from.IsChildOf(facade.transform)) return from.position;

			var ui = GameUI.Instance != null ? GameUI.Instance.GUICamera : null;
			if (ui == null) return from.position;
			var screen = (Vector3)gridCamera.WorldToScreen(from.position);
			var position = ui.ScreenToWorldPoint(screen);
			position.z = 0f;
			return position;
		}

		private void Fly(string prefabPath, Vector3 start, int count, string goalName)
		{
			var goal = TransformMarker.Retrieve(goalName);
			var end = goal != null ? goal.myTransform.position : start;
			StartCoroutine(FlyRoutine(prefabPath, start, end, Mathf.Clamp(count, 0, m_maxStars)));
		}

		private IEnumerator FlyRoutine(string prefabPath, Vector3 start, Vector3 end, int count)
		{
			var prefab = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;
			if (prefab == null) yield break;

			for (var i = 0; i < count; i++)
			{
				var star = (GameObject)Instantiate(prefab);
				star.transform.parent = transform;
				var from = start + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_spread;
				StartCoroutine(Move(star, from, end));
				yield return new WaitForSeconds(m_interval);
			}
		}

		private void Scatter(string prefabPath, Vector3 world, int count)
		{
			var prefab = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;
			if (prefab == null) return;
			for (var i = 0; i < Mathf.Clamp(count, 0, m_maxStars); i++)
			{
				var star = (GameObject)Instantiate(prefab);
				var to = world + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_spread + Vector3.up * m_spread;
				StartCoroutine(Move(star, world, to));
			}
		}

		private IEnumerator Move(GameObject star, Vector3 from, Vector3 to)
		{
			var startAt = Time.time;
			while (Time.time - startAt < m_flightTime)
			{
				if (!star) yield break;
				var t = (Time.time - startAt) / m_flightTime;
				star.transform.position = Vector3.Lerp(from, to, t * t);
				yield return null;
			}
			if (star) Destroy(star);
		}
	}
}
