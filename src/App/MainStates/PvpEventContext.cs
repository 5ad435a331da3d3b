using President.Grid;
using President.Models;

namespace President.App.MainStates
{
	/// <summary>
	/// One PvP skill event waiting to be played by PvPEventEffectState.
	/// </summary>
	public class PvpEventContext
	{
		public PvpEventContext(PvPSkillEvent type, SkillInvokeContext context, string objectName)
		{
			this.type = type;
			this.context = context;
			this.objectName = objectName;
		}

		public PvPSkillEvent type { get; private set; }
		public SkillInvokeContext context { get; private set; }

		/// <summary>
		/// The child of the effect to play.
		/// </summary>
		public string objectName { get; private set; }
	}
}
