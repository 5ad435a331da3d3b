/*
 * Passive skill whose parameter carries an optional truck mob definition and a panel name on top
 * of the base skill parameter.
 */
using System;

namespace President.Models.Skills
{
	[Serializable]
	[SubClass( PassiveSkillType.SHIPPING )]
	public class ShippingPassiveSkill : Defs.BuildingPassiveSkill
	{
		[SerializableField( "skillParam", "パッシブスキルパラメーター" )]
		protected ShippingParam m_skillParam;

		public override Defs.BuildingPassiveSkill.SkillParam skillParam
		{
			get { return m_skillParam; }
		}

		/// <summary>
		/// Returns the same object as skillParam, typed as ShippingParam so its extra fields can be
		/// read without a cast.
		/// </summary>
		public ShippingParam shippingParam
		{
			get { return m_skillParam; }
		}

		[Serializable]
		public class ShippingParam : Defs.BuildingPassiveSkill.SkillParam
		{
			[Optional]
			[SerializableField( "mobId", "トラックモブ" )]
			public Def<Defs.MobDef>.Ref m_mobId;

			[Optional]
			[SerializableField( "panel", "パネル名" )]
			public string m_panelName = "ShippingPanel";

			public string panelName
			{
				get { return m_panelName; }
			}

			/// <summary>
			/// Null when no mob reference is set; otherwise the resolved definition.
			/// </summary>
			public Defs.MobDef truckMob
			{
				get { return m_mobId != null ? m_mobId.Value : null; }
			}
		}
	}
}
