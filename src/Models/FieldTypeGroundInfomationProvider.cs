using System;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Ground information from the field types of an area: a cell whose field type is water is a
	/// river. Cells outside the area's map are normal ground.
	/// </summary>
	public class FieldTypeGroundInfomationProvider : IGroundInformationProvider
	{
		private AreaFieldTypeDef m_fieldTypes;

		public void SetUp(AreaDef area, AreaSettingModel setting)
		{
			m_fieldTypes = area != null && (setting == null || !setting.dontUseGroundInfo) ? AreaFieldTypeDef.GetArea(area) : null;
		}

		public GroundType GetAt(int x, int y)
		{
			return GetGroundType(m_fieldTypes, x, y);
		}

		public static GroundType GetGroundType(AreaFieldTypeDef fieldTypes, int x, int y)
		{
			if (fieldTypes == null) return GroundType.NORMAL;
			FieldTypeDef type;
			try
			{
				type = fieldTypes.GetFieldType(x, y);
			}
			catch (ArgumentOutOfRangeException)
			{
				return GroundType.NORMAL;
			}
			return type != null && type.isWater ? GroundType.RIVER : GroundType.NORMAL;
		}
	}
}
