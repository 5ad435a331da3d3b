/*
 * Scores a building 1 while no more than the configured time span has passed since it was
 * completed, and 0 afterwards, against a fixed target of 1.
 */
using System;

namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.TO_PROGRESS_TIME)]
	public partial class BuildingToProgressTime : TargetBuildingCondtion
	{
		[SerializableField("time", "判定する時間")]
		protected TimeSpan m_time;

		public TimeSpan time { get { return this.m_time; } }

		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{
			return string.Format(
				GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE),
				this.GetTargetValue()
			);
		}
		

		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			return 1;
		}

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(BuildingModel model)
		{
			// Example: completedAt 12:00 with time 30 minutes gives 1 up to and including 12:30,
			// and 0 after that.
			if(TimeProvider.time <= model.completedAt + this.time)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
