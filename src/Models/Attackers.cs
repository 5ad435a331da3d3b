/*
 * Collection of a fight's attacker models. It broadcasts events to OnEvent subscribers and answers
 * queries by defense type, split by whether each model is a defender.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The attackers and defenders of a fight.
	/// </summary>
	public class Attackers : CollectionManager<AttackerModel>
	{
		/// <summary>
		/// Immutable record of one event; the attacker and user may be null.
		/// </summary>
		public class Event
		{
			public Event(EventType type, AttackerModel attacker, UserModel user)
			{
				this.type = type;
				this.attacker = attacker;
				this.user = user;
			}

			public EventType type { get; private set; }
			public AttackerModel attacker { get; private set; }
			public UserModel user { get; private set; }
		}

		public enum EventType
		{
			CREATE,
			BREAK_BUILDING,
		}

		/// <summary>
		/// The empty default delegate lets Emit run with no subscribers.
		/// </summary>
		public event Action<Event> OnEvent = delegate { };

		public void Emit(EventType type, AttackerModel attacker = null, UserModel user = null)
		{
			OnEvent(new Event(type, attacker, user));
		}

		/// <summary>
		/// The attackers (not defenders) of the defense type.
		/// </summary>
		public IEnumerable<AttackerModel> GetDefenceTypeAttackers(string defenseType)
		{
			// Lazy: the collection is filtered when the result is enumerated, so later changes to
			// it are seen.
			return this.Where(x => !x.IsDefender && x.def.defenseType == defenseType);
		}

		public IEnumerable<AttackerModel> GetDefenceTypeDefenders(string defenseType)
		{
			return this.Where(x => x.IsDefender && x.def.defenseType == defenseType);
		}
	}
}
