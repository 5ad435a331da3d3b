using System;

namespace President.Models.Npc
{
	/// <summary>
	/// NPCの行動方針。種類ごとのサブクラスがNPCの操作を選ぶ。
	/// </summary>
	[SuperClass(typeof(StrategyType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class Strategy
	{
		/// <summary>
		/// NPCが次に行う操作。名前はログ用。
		/// </summary>
		public class NpcAction
		{
			private readonly Action m_action;

			public NpcAction(string name, Action action)
			{
				this.name = name;
				m_action = action;
			}

			public string name { get; private set; }

			/// <summary>
			/// Runs the operation; the actions it executes go through the NPC user's executor.
			/// </summary>
			public void Invoke()
			{
				m_action();
			}

			public override string ToString()
			{
				return name;
			}
		}
	}
}
