/*
 * Base for happening conditions. It holds a happening type and lets progress advance only for that
 * same type.
 */
namespace President.Models
{
	public class HappeningCondition : TargetUserCondtion
	{
		public President.Models.Defs.HappeningType type
		{
			get
			{
				return this.m_type;
			}
		}
		[SerializableField("happeningType")]
		protected President.Models.Defs.HappeningType m_type;
		public override int GetCurrentValue(UserModel user)
		{
			return 0;
		}
		public override bool CanProgress(object param)
		{
			// param is unboxed directly to the happening type before it is compared.
			if (type != (President.Models.Defs.HappeningType)param)
			{
				return false;
			}
			return base.CanProgress(param);
		}
	}
}
