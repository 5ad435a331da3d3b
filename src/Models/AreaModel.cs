using System;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// A user's land in one area of the map: the rectangle released to build on (range), its
	/// people, and when the user last acted there.
	/// </summary>
	public class AreaModel : ModelBase
	{
		[SerializableField("areaId")]
		protected Def<AreaDef>.Ref m_def;

		[SerializableField("userId"), Optional]
		protected XorInt m_userId;

		[SerializableField("range")]
		protected RectArea m_range = RectArea.Empty;

		[SerializableField("people"), Optional]
		protected XorInt m_people;

		[SerializableField("lastPeople"), Optional]
		protected XorInt m_lastPeople;

		[SerializableField("addPeople"), Optional]
		protected XorInt m_addPeople;

		[SerializableField("operatedAt"), Optional]
		protected DateTime m_operatedAt;

		public AreaModel()
		{
		}

		/// <summary>
		/// A square of size by size cells at the corner of the area's initial land.
		/// </summary>
		public AreaModel(AreaDef def, int size)
		{
			m_def = def.Reference;
			var origin = def.initialSize != null ? new Vector2(def.initialSize.ToMinMax()[0], def.initialSize.ToMinMax()[1]) : Vector2.zero;
			m_range = new RectArea(origin, new Vector2(size, size));
			m_operatedAt = TimeProvider.time;
		}

		public AreaDef def
		{
			get { return m_def != null ? m_def.Value : null; }
		}

		public int userId
		{
			get { return m_userId; }
		}

		public RectArea range
		{
			get { return m_range; }
			set { m_range = value; }
		}

		/// <summary>
		/// The people living here when the user last left the area.
		/// </summary>
		public int people
		{
			get { return m_people; }
			set { m_people = value; }
		}

		/// <summary>
		/// The population last reported to the server.
		/// </summary>
		public int lastPeople
		{
			get { return m_lastPeople; }
			set { m_lastPeople = value; }
		}

		/// <summary>
		/// People the area has on top of its buildings' people.
		/// </summary>
		public int addPeople
		{
			get { return m_addPeople; }
		}

		/// <summary>
		/// When the user last acted in the area; the time since then is replayed at login.
		/// </summary>
		public DateTime operatedAt
		{
			get { return m_operatedAt; }
		}

		/// <summary>
		/// The cells the user may build on: a copy of the released land.
		/// </summary>
		public RectArea GenerateBuildableArea()
		{
			var minMax = m_range.ToMinMax();
			return RectArea.FromMinMax(minMax[0], minMax[1], minMax[2], minMax[3]);
		}
	}
}
