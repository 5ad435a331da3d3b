/*
 * Scores a building 1 when any cell it covers lies on the configured field type. Each position is
 * mapped through the field-type layout of the user's current area. The target is fixed at 1, and
 * the skill text names the field type.
 */
using System;
using System.Linq;

using C = Message.Common_msg;

namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.PLACE_FIELD_TYPE_BUILDING)]
	public partial class PlaceFieldTypeBuildingCondition : TargetBuildingCondtion
	{
		[SerializableField("fieldId", "指定フィールドタイプ")]
		protected Def<Defs.FieldTypeDef>.Ref m_field;

		public Defs.FieldTypeDef field { get { return this.m_field.Value; } }

		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{
			return string.Format(
				GameString.GetString(C.MISSION_TRIGGER_PEOPLE),
				this.GetTargetValue()
			);
		}
		
		/// <summary>
		/// 説明文を返す（スキル用）
		/// </summary>
		public override string GetSkillDescription()
		{
			return string.Format(
				GameString.GetString(C.FIELD_PLACE_CONDITION_SKILL_DESCRIPTION),
				this.field.name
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
			var user = model.user.GetValue(Session.current);
			// The building's user is found through the current session, and that user's area
			// chooses which field-type layout is searched.
			var areaDef = Defs.AreaFieldTypeDef.GetArea(user.area.def);
			
			// 建物の範囲に指定フィールドタイプがあれば 1
			return model.GetArea().Select(pos => {
				// Each position is rounded to a whole cell before lookup. Because the projection
				// is lazy, Contains stops at the first cell whose field type matches.
				return areaDef.GetFieldType(Round.ToInt(pos.x), Round.ToInt(pos.y));
			}).Contains(this.field) ? 1 : 0;
		}
	}
}
