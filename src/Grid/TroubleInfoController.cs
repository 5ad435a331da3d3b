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
	/// overcome. OnEvent tells the ticker about every change. It also runs the city's troubles:
	/// from the level they begin at (happeningTriggerLevel), a trouble the server reserved breaks
	/// out in a building it can take, one each troubleInterval; a supported trouble loses its
	/// resolveSpeed of hit points each second, and is overcome at none.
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
		private Session m_session;
		private float m_nextTroubleAt;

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
			RunTroubles(facade.session, user);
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

		/// <summary>
		/// The first reserve of a building trouble breaks out in a building it can take (chosen by
		/// its seed); a monster's reserve is left for its own walk.
		/// </summary>
		private void StartReservedTrouble(Session session, UserModel user)
		{
			foreach (var reserve in session.reservedHappenings.Where(x => x.happening != null && !(x.happening.happeningDef is MonsterHappeningDef)).ToList())
			{
				var building = HappeningDef.ChooseHappening(session, reserve.happening.happeningDef, reserve.seed, null, true);
				if (building == null) continue;
				user.StartTrouble(building, reserve);
				user.buildings.UpdateResources();
				return;
			}
		}

		private void RunTroubles(Session session, UserModel user)
		{
			if (!session.isMyCity || session.isMulti || !user.IsSameUser(session.self)) return;
			if (session != m_session)
			{
				m_session = session;
				m_nextTroubleAt = Time.time;
			}

			var trigger = ConstantsDef.Instance.happeningTriggerLevel;
			if (Time.time >= m_nextTroubleAt)
			{
				m_nextTroubleAt = Time.time + ConstantsDef.Instance.troubleInterval;
				if (!user.isInTutorial && user.level != null && trigger != null && user.level.value >= trigger.value) StartReservedTrouble(session, user);
			}

			foreach (var happening in session.happenings.OfType<BuildingHappeningModel>().Where(x => x.isSupported && x.building != null).ToList())
			{
				happening.Damage((int)Mathf.Ceil(happening.def.reserveSpeed * m_interval));
				if (happening.hp <= 0) user.CompleteTrouble(happening);
			}
		}
	}
}
