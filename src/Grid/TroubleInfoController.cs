using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid
{
	/// <summary>
	/// Keeps track of the troubles (fire, disease, crime) in the player's city for the trouble
	/// ticker: the buildings where each has broken out, and the kinds that have just been
	/// overcome. OnEvent tells the ticker about every change.
	/// </summary>
	public class TroubleInfoController : MonoBehaviour
	{
		private static readonly HappeningType[] Troubles = { HappeningType.FIRE, HappeningType.DISEASE, HappeningType.CRIME };

		/// <summary>Seconds between two looks at the city.</summary>
		[SerializeField] private float m_interval = 1f;

		private readonly Dictionary<HappeningType, HashSet<BuildingModel>> m_happened = Troubles.ToDictionary(x => x, x => new HashSet<BuildingModel>());
		private readonly Dictionary<BuildingModel, HappeningType> m_known = new Dictionary<BuildingModel, HappeningType>();
		private readonly Queue<HappeningType> m_recovers = new Queue<HappeningType>();
		private float m_checkedAt;

		/// <summary>The buildings with each trouble the player has not gone to yet.</summary>
		public Dictionary<HappeningType, HashSet<BuildingModel>> happendModels { get { return m_happened; } }

		/// <summary>Kinds of trouble that have just been overcome somewhere, oldest first.</summary>
		public Queue<HappeningType> recoverHappenings { get { return m_recovers; } }

		public Action OnEvent;

		/// <summary>Forgets every trouble, as when the city is rebuilt.</summary>
		public void Clear()
		{
			foreach (var set in m_happened.Values) set.Clear();
			m_known.Clear();
			m_recovers.Clear();
		}

		private void Update()
		{
			if (Time.time - m_checkedAt < m_interval) return;
			m_checkedAt = Time.time;
			Check();
		}

		private void Check()
		{
			var facade = SingletonBehaviour<GridFacade>.Instance;
			if (facade == null || facade.session == null || facade.currentUser == null || facade.session.isFriendView) return;

			var user = facade.currentUser;
			var changed = false;
			var current = new Dictionary<BuildingModel, HappeningType>();
			foreach (var model in facade.session.buildings)
			{
				if (!user.IsOwnerOf(model) || !model.hasHappening || model.happening == null) continue;
				var type = model.happening.type;
				if (Troubles.Contains(type)) current[model] = type;
			}

			foreach (var pair in current)
			{
				HappeningType known;
				if (m_known.TryGetValue(pair.Key, out known) && known == pair.Value) continue;
				m_known[pair.Key] = pair.Value;
				m_happened[pair.Value].Add(pair.Key);
				changed = true;
			}

			foreach (var pair in m_known.Where(x => !current.ContainsKey(x.Key)).ToList())
			{
				m_known.Remove(pair.Key);
				m_happened[pair.Value].Remove(pair.Key);
				m_recovers.Enqueue(pair.Value);
				changed = true;
			}

			if (changed) OnEvent.SafeInvoke();
		}
	}
}
