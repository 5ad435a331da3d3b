/*
 * Defines the data row that links a building definition to a numeric group id, loads it with the
 * same Push/Pop dictionary pattern as the other definitions, and exposes GetGroup, which reports a
 * building's group through the group indexer.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace President.Models.Defs
{
	/// <summary>
	/// 建物同士を繋げる特殊な建物
	/// </summary>
	[StaticSerializable]

	public class BuildingGroupDef : Def<BuildingGroupDef>, IValidatable, IStaticSerializable
	{
		#region Serialize target
		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_building;

		[SerializableField("groupId")]
		protected XorInt m_group;
		#endregion

		#region Accessible property
		public BuildingDef building { get { return m_building.Value; } }
		public int group { get { return m_group; } }
		#endregion

		#region Implements of IValidatable etc
		/// <summary>
		/// Validation does nothing, so any buildingId and groupId pair is accepted.
		/// </summary>
		void IValidatable.Validate() { }
		#endregion

		#region Implements of IStaticSerializable
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot tmpDic = null;

			tmpDic = dic.Push(KEY_m_building);
			// A null node leaves m_building null, and the building property then has no reference
			// to resolve.
			m_building = (tmpDic.isNull ? null : new Def<BuildingDef>.Ref(new XorInt(tmpDic.intValue, ctx)));
			dic.Pop();

			tmpDic = dic.Push(KEY_m_group);
			m_group = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();

			tmpDic = dic.Push(KEY_m_id);
			m_id = new XorInt(tmpDic.intValue, ctx);
			dic.Pop();
			if (dic.TryPush(KEY_m_compatibleVersion))
			{
				tmpDic = dic;
				m_compatibleVersion = new XorInt(tmpDic.intValue, ctx);
				dic.Pop();
			}
		}
		#endregion

		#region Private/Protected member

		private static DicKey KEY_m_building = new DicKey("buildingId");
		private static DicKey KEY_m_group = new DicKey("groupId");
		private static DicKey KEY_m_id = new DicKey("id");
		private static DicKey KEY_m_compatibleVersion = new DicKey("v");
		#endregion
	}

	/// <summary>
	/// It has no access modifier, so the class is internal to its assembly.
	/// </summary>
	static class BuildingGroupDefExtensions
	{
		public static int? GetGroup(this IHasBuildingDef building)
		{
			var def = Def<BuildingGroupDef>.Indexer<BuildingGroupIndexer>().GetGroup(building);
			// Returns null rather than 0 when no group row is found, so callers can tell an
			// ungrouped building from group 0.
			return (def != null ? (int?)def.group : null);
		}
	}

}
