using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// The level of each attacker kind the user has raised; a kind not raised is at its first
	/// level. Read from and written as a list of {attackerId, level}.
	/// </summary>
	public class AttackerLevels : IObjDeserializable, IObjSerializable
	{
		static readonly DicKey s_attackerId = new DicKey("attackerId");
		static readonly DicKey s_level = new DicKey("level");

		readonly Dictionary<int, int> m_levels = new Dictionary<int, int>();

		public AttackerLevelDef GetAttackerLevel(Def<AttackerDef>.Ref attacker)
		{
			int level;
			if (m_levels.TryGetValue(attacker.id, out level))
			{
				return AttackerLevelDef.Get(attacker.Value, level);
			}
			return AttackerLevelDef.GetDefault(attacker.Value);
		}

		public void UpdateAttackerLevel(Def<AttackerDef>.Ref attacker, int level)
		{
			m_levels[attacker.id] = level;
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
		{
			m_levels.Clear();
			for (int i = 0; i < o.listCount; i++)
			{
				o.Push(i);
				o.Push(s_attackerId);
				int id = o.intValue;
				o.Pop();
				o.Push(s_level);
				int level = o.intValue;
				o.Pop();
				o.Pop();
				m_levels[id] = level;
			}
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return m_levels.Select(x => (object)new Dictionary<string, object> { { "attackerId", x.Key }, { "level", x.Value } }).ToList();
		}
	}
}
