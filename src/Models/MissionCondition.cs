/*
 * Condition that is always met: the current and target values are both fixed at 1, and value
 * serves only to look up a mission definition.
 */
using System;

using C = Message.Common_msg;

namespace President.Models
{
	/// <summary>
	/// マスターミッション達成条件モデル
	/// </summary>
	[Obsolete()][StaticSerializable][SubClass(ConditionType.MISSION)]
	public partial class MissionCondition : TargetUserCondtion
	{
		private bool hasMission
		{
			// SafeGet is used, so an id without a definition yields false.
			get { return Defs.MissionDef.SafeGet(this.value) != null; }
		}
		
		public Defs.MissionDef mission
		{
			// Returns null when no definition exists for value; only in that other case is Get
			// called.
			get { return this.hasMission ? Defs.MissionDef.Get(this.value) : null; }
		}

		/// <summary>
		/// 現在のstateを返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			return 1;
		}

		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			return 1;
		}
	}
}
