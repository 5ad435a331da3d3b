/*
 * Defines mission and passive-skill conditions that judge either all of a user's buildings or one
 * building. Each class reads its settings in Deserialize: optional keys are entered with TryPush
 * and left with Pop, required keys use Push, and stored ids become Def refs wrapped in XorInt
 * built with the serialization context. The BuildingCondition subclasses compute GetCurrentValue
 * from user.buildings, usually collapsing the result to 0 or to a configured number that is
 * compared with GetTargetValue. The TargetBuildingCondtion subclasses judge a single
 * BuildingModel. Two of them build a HashSet of ids in OnDeserialize, which needs Deserialize to
 * have filled the list first and must run before GetCurrentValue or IsEffected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Counts the user's buildings of the configured def that are finished and have reached
	/// m_buildingLevel. Because GetTargetValue is 1, one qualifying building is enough.
	/// </summary>
	[SubClass(ConditionType.LEVELUP_BUILDING)]
	[StaticSerializable]
	public class LevelUpBuildingCondition : BuildingCondition, IStaticSerializable, IPlacementCondition
	{
		/// <summary>
		/// Optional, so data without the key keeps the initializer value 1. A level of 1 makes
		/// GetDescription use the rank-up text instead of the level-up text.
		/// </summary>
		[SerializableField("buildinglevel")]
		[Optional]
		protected XorInt m_buildingLevel = 1;

		/// <summary>
		/// Static keys are shared by every instance. Each string must match the serialized key
		/// name, such as the SerializableField name on m_buildingLevel.
		/// </summary>
		private static DicKey __m_buildingLevel = new DicKey ("buildinglevel");
		private static DicKey __m_building = new DicKey ("buildingId");
		private static DicKey __m_buildingParameter = new DicKey ("buildingParamId");
		private static DicKey __m_overTime = new DicKey ("overTime");
		private static DicKey __m_underTime = new DicKey ("underTime");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		/// <summary>
		/// Every key is optional, and a missing key leaves the field as it was. Each Pop follows
		/// only a successful TryPush, so the reader is back at the root before the next key is
		/// tried. A null building or parameter entry yields a null ref rather than a ref to id 0.
		/// </summary>
		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			if (dic.TryPush (__m_buildingLevel)) {
				m_buildingLevel = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__m_building)) {
				m_building = dic.isNull ? null : new Def<Defs.BuildingDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_buildingParameter)) {
				m_buildingParameter = dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_overTime)) {
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__m_underTime)) {
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public int buildingLevel
		{
			get {return  (int)m_buildingLevel;}
		}

		public override string GetDescription ()
		{
			string description = string.Empty;
			// With a level of 3, the level-up message is formatted with the building name and 3.
			// With a level of 1, 0 or below, the rank-up message is used with the name only.
			if ((int)m_buildingLevel > 1) {
				string msg = GameString.GetString (Message.Common_msg.MISSION_TRIGGER_LEVELUP_BUILDING);
				description = string.Format (msg, building.name, m_buildingLevel);
			} else {
				string msg = GameString.GetString (Message.Common_msg.MISSION_TRIGGER_RANKUP_BUILDING);
				description = string.Format (msg, building.name);
			}
			return description;
		}

		public override string GetProgressDescription (MissionModel mission)
		{
			return string.Empty;
		}

		public override int GetTargetValue ()
		{
			return 1;
		}

		/// <summary>
		/// Finds the highest-level building of m_building's def, with BuildingLevelComparer
		/// breaking ties by current people. This requires m_building to be non-null, because its
		/// Value is read for every building.
		/// </summary>
		public override BuildingModel GetTarget (UserModel user)
		{
			BuildingModel result = user.buildings
				.Where (x => x.def == m_building.Value)
				.MaxOrDefault (new BuildingLevelComparer ());
			// No building of the target def exists yet. The search falls back to buildings whose
			// parameter is the main building of a promotion that leads to this building.
			if (result == null) {
				// Only the first promotion whose target is this building is taken, so other
				// promotion sources are not searched.
				Defs.BuildingParameterDef beforeBuilding = Def<Defs.BuildingPromotionDef>.GetAll ()
					.Where (x => x.to == this.building)
					.Select(x=> x.mainBuilding)
					.FirstOrDefault();
				if (beforeBuilding != null) {
					result = user.buildings
						.Where (x => x.buildingParam == beforeBuilding)
						.MaxOrDefault (new BuildingLevelComparer ());
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike GetTarget, this checks the building up front and throws with the condition id, so
		/// a bad definition fails loudly instead of counting zero.
		/// </summary>
		public override int GetCurrentValue (UserModel user)
		{
			if (building == null) {
				throw new InvalidOperationException ("Levelup mission target not Found. condtion id " + id);
			}
			// Example with a required level of 2: one completed level-2 building and one still
			// under construction give a count of 1. Because the target is 1, that meets the
			// condition.
			return user.buildings
				.Gets(m_building.Value)
				.Count (x => x.completed 
			             && !x.toBePromoted 
			             && x.hasEnoughResource 
			             && x.level >= (int)m_buildingLevel
			);
		}

		/// <summary>
		/// Passed to MaxOrDefault, so a positive result marks the first argument as the larger one.
		/// </summary>
		class BuildingLevelComparer : IComparer<BuildingModel>
		{
			public BuildingLevelComparer ()
			{
			}
			
			/// <summary>
			/// Orders by level first. When the levels are equal, the result comes from the people
			/// comparison instead, so equal levels are decided by current people.
			/// </summary>
			public int Compare (BuildingModel max, BuildingModel next)
			{
				int result = max.level.CompareTo (next.level);
				// Only equal levels fall through to the people comparison.
				if (result == 0) {
					return max.GetCurrentPeople().CompareTo(next.GetCurrentPeople());
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Yields the configured value when at least one of the user's buildings reports
	/// IsBrokenRestore, and 0 otherwise.
	/// </summary>
	[StaticSerializable]
	[SubClass(ConditionType.HAS_BROKEN)]
	public class HasBrokenCondition : BuildingCondition, IStaticSerializable, IPlacementCondition
	{
		private static DicKey __m_building = new DicKey ("buildingId");
		private static DicKey __m_buildingParameter = new DicKey ("buildingParamId");
		private static DicKey __m_overTime = new DicKey ("overTime");
		private static DicKey __m_underTime = new DicKey ("underTime");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			if (dic.TryPush (__m_building)) {
				m_building = dic.isNull ? null : new Def<Defs.BuildingDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_buildingParameter)) {
				m_buildingParameter = dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_overTime)) {
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__m_underTime)) {
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public override string GetDescription ()
		{
			return GameString.GetString (Message.Common_msg.MISSION_TRIGGER_HAS_BROKEN);
		}

		public override string GetProgressDescription (MissionModel mission)
		{
			return string.Empty;
		}

		public override int GetTargetValue ()
		{
			return 1;
		}

		public override int GetCurrentValue (UserModel user)
		{
			// userBuildings is indexed by the user itself to get that user's own building
			// collection.
			var builings = user.buildings.userBuildings [user];
			int targetCount = builings.Where (x => x.IsBrokenRestore ()).Count ();
			// The result is value, not the count. With a value of 5, two broken buildings give 5
			// and no broken building gives 0.
			return targetCount > 0 ? value : 0;
		}
	}
	
	/// <summary>
	/// Mirrors HasBrokenCondition and yields value only while none of the user's buildings reports
	/// IsBrokenRestore.
	/// </summary>
	[StaticSerializable]
	[SubClass(ConditionType.HAS_NOT_BROKEN)]
	public class HasNotBrokenCondition : BuildingCondition, IStaticSerializable, IPlacementCondition
	{
		private static DicKey __m_building = new DicKey ("buildingId");
		private static DicKey __m_buildingParameter = new DicKey ("buildingParamId");
		private static DicKey __m_overTime = new DicKey ("overTime");
		private static DicKey __m_underTime = new DicKey ("underTime");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			if (dic.TryPush (__m_building)) {
				m_building = dic.isNull ? null : new Def<Defs.BuildingDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_buildingParameter)) {
				m_buildingParameter = dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_overTime)) {
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__m_underTime)) {
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public override string GetDescription ()
		{
			return GameString.GetString (Message.Common_msg.MISSION_TRIGGER_HAS_BROKEN);
		}
		
		public override string GetProgressDescription (MissionModel mission)
		{
			return string.Empty;
		}

		/// <summary>
		/// Returns the first broken building, or null when none is broken.
		/// </summary>
		public override BuildingModel GetTarget (UserModel user)
		{
			var builings = user.buildings.userBuildings [user];
			return builings.Where (x => x.IsBrokenRestore ()).FirstOrDefault ();
		}


		public override int GetCurrentValue (UserModel user)
		{
			var builings = user.buildings.userBuildings [user];
			int targetCount = builings.Where (x => x.IsBrokenRestore ()).Count ();
			// With a value of 3, no broken building gives 3 and one or more broken buildings give
			// 0.
			return targetCount > 0 ? 0 : value;
		}
	}


	/// <summary>
	/// Met when any of the user's buildings has a passive skill of the configured type. The result
	/// is then value, not the number of matching buildings.
	/// </summary>
	[SubClass(ConditionType.PASSIVE_SKILL_BUILDING)]
	[StaticSerializable]
	public class PassiveSkillBuildingCondition : BuildingCondition, IStaticSerializable, IPlacementCondition
	{
		[SerializableField("skillType")]
		protected PassiveSkillType m_type;

		private static DicKey __m_type = new DicKey ("skillType");
		private static DicKey __m_building = new DicKey ("buildingId");
		private static DicKey __m_buildingParameter = new DicKey ("buildingParamId");
		private static DicKey __m_overTime = new DicKey ("overTime");
		private static DicKey __m_underTime = new DicKey ("underTime");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			// skillType is read with Push instead of TryPush, so unlike the other keys it must be
			// present in the data.
			var typeNode = dic.Push (__m_type);
			m_type = (PassiveSkillType)(int)ObjSerializer.DeserializeEnum (ctx, typeof(PassiveSkillType), typeNode);
			dic.Pop ();
			if (dic.TryPush (__m_building)) {
				m_building = dic.isNull ? null : new Def<Defs.BuildingDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_buildingParameter)) {
				m_buildingParameter = dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_overTime)) {
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__m_underTime)) {
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public PassiveSkillType type
		{
			get { return m_type; }
		}

		public override int GetTargetValue ()
		{
			return 1;
		}
		
		public override int GetCurrentValue (UserModel user)
		{
			// HasAnySkill is called as a static method on each of the user's buildings, with this
			// condition's skill type.
			int num = user.buildings.userBuildings[user]
					.Where (x => Defs.BuildingPassiveSkillExtensions.HasAnySkill (x, this.type)).Count ();
			if (num <= 0) {
				return 0;
			}
			return value;
		}
	}


	/// <summary>
	/// Yields 1 when a completed building that matches either the configured def or the building
	/// parameter covers a map cell of the configured field type. Otherwise it yields 0.
	/// </summary>
	[StaticSerializable]
	[SubClass(ConditionType.HAS_PLACE_FIELD_TYPE_BUILDING)]
	public class HasPlaceFieldtypeBuilding : BuildingCondition, IStaticSerializable, IPlacementCondition
	{
		[SerializableField("fieldId", "指定フィールドタイプ")]
		protected Def<Defs.FieldTypeDef>.Ref m_field;

		private static DicKey __m_field = new DicKey ("fieldId");
		private static DicKey __m_building = new DicKey ("buildingId");
		private static DicKey __m_buildingParameter = new DicKey ("buildingParamId");
		private static DicKey __m_overTime = new DicKey ("overTime");
		private static DicKey __m_underTime = new DicKey ("underTime");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			// fieldId is entered with Push, so it is required. Its node is checked for null before
			// the ref is built.
			var fieldNode = dic.Push (__m_field);
			m_field = fieldNode.isNull ? null : new Def<Defs.FieldTypeDef>.Ref (new XorInt (fieldNode.intValue, ctx));
			dic.Pop ();
			if (dic.TryPush (__m_building)) {
				m_building = dic.isNull ? null : new Def<Defs.BuildingDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_buildingParameter)) {
				m_buildingParameter = dic.isNull ? null : new Def<Defs.BuildingParameterDef>.Ref (new XorInt (dic.intValue, ctx));
				dic.Pop ();
			}
			if (dic.TryPush (__m_overTime)) {
				m_overTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__m_underTime)) {
				m_underTime = (TimeSpan)ObjSerializer.DeserializeTimeSpan (ctx, typeof(TimeSpan), dic);
				dic.Pop ();
			}
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public Defs.FieldTypeDef field
		{
			get { return m_field.Value; }
		}
		
		public override string GetDescription ()
		{
			// A set building def picks the message with the building name and field. Otherwise the
			// parameter message is used, which also shows the parameter's level, so
			// m_buildingParameter must be set in that case.
			if (building != null) {
				return string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_PLACE_FIELDTYPE)
			                      , building.name, field.name);
			}
			return string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_PLACE_FIELDTYPE_PARAM)
			                      , buildingParameter.building.name, field.name, buildingParameter.level);
		}
		
		public override string GetProgressDescription (MissionModel mission)
		{
			return string.Empty;
		}

		public override int  GetTargetValue ()
		{
			return 1;
		}

		public override int GetCurrentValue (UserModel user)
		{
			var areaField = Defs.AreaFieldTypeDef.GetArea (user.area.def);
			IEnumerable<BuildingModel> buildings;
			// The def takes precedence. The parameter filter applies only when m_building is null,
			// and m_buildingParameter must then be non-null.
			if (m_building != null) {
				buildings = user.buildings
					.Where (x => x.def == m_building.Value && x.completed);
			} else {
				buildings = user.buildings
					.Where (x => x.buildingParam == m_buildingParameter.Value && x.completed);
			}
			// Each area point of a building is converted with Round.ToInt to integer x and y.
			// Those coordinates are looked up in the field map for the user's area def. Any single
			// match among all the candidate buildings returns 1.
			return !buildings.Any (b => 
				b.GetArea ().Any (x => this.field == areaField.GetFieldType(Round.ToInt(x.x), Round.ToInt(x.y)))
			) ? 0 : 1;
		}
	}

	/// <summary>
	/// Base class for conditions judged against one BuildingModel. Its skill description inserts
	/// GetTargetValue into the people-trigger message.
	/// </summary>
	public abstract class TargetBuildingCondtion : Condition<BuildingModel>
	{
		public override string GetSkillDescription ()
		{
			return string.Format (GameString.GetString (Message.Common_msg.PASSIVESKILL_TRIGGER_PEOPLE), GetTargetValue ());
		}
	}
	
	/// <summary>
	/// The current value is simply the building's GetPeople result. The target value comes from the
	/// base class.
	/// </summary>
	[SubClass(ConditionType.TARGET_BUILDING_PEOPLE)]
	[StaticSerializable]
	public class BuildingPeopleCondtion : TargetBuildingCondtion, IStaticSerializable
	{
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		/// <summary>
		/// Reads only the shared id, value and incrementable keys, each of them optional.
		/// </summary>
		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public override int GetCurrentValue (BuildingModel model)
		{
			return model.GetPeople ();
		}
		
		public override string GetDescription ()
		{
			return String.Format ("建物の人口を{0}にする", GetTargetValue ());
		}
	}
	
	/// <summary>
	/// Met when a building is supported by an available building whose def id is in the configured
	/// list.
	/// </summary>
	[StaticSerializable]
	[SubClass(ConditionType.HAS_EFFECTIVE_BUILDING_ID)]
	public class BuildingHasEffectiveBuildingId : TargetBuildingCondtion, IStaticSerializable, IDeserializationHandler
	{
		[SerializableField("buildingIds")]
		protected List<Def<Defs.BuildingDef>.Ref> m_buildingIds;

		/// <summary>
		/// Derived lookup built in OnDeserialize from m_buildingIds. It stays null until then, so
		/// the membership checks below depend on that call.
		/// </summary>
		private HashSet<int> m_buildingIdsSet;

		private static DicKey __m_buildingIds = new DicKey ("buildingIds");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		public List<Def<Defs.BuildingDef>.Ref> buildingIds {
			get { return m_buildingIds; }
		}

		public HashSet<int> buildingIdsSet {
			get { return m_buildingIdsSet; }
		}

		/// <summary>
		/// Duplicate ids in the list collapse into one set entry. The list must be non-null here,
		/// because Select is called on it directly.
		/// </summary>
		void IDeserializationHandler.OnDeserialize ()
		{
			m_buildingIdsSet = new HashSet<int> (this.m_buildingIds.Select (x => x.id));
		}

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			// buildingIds is entered with Push, so it is required. Each element is entered by
			// index and popped before the next one, which keeps the reader on the list node.
			var list = dic.Push (__m_buildingIds);
			if (list.isNull) {
				m_buildingIds = null;
			} else {
				int count = list.listCount;
				m_buildingIds = new List<Def<Defs.BuildingDef>.Ref> (count);
				for (int i = 0; i < count; i++) {
					list.Push (i);
					var item = list.isNull ? null : new Def<Defs.BuildingDef>.Ref (new XorInt (list.intValue, ctx));
					list.Pop ();
					m_buildingIds.Add (item);
				}
			}
			dic.Pop ();
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}
		
		public override string GetDescription ()
		{
			return string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue ());
		}
		
		public override int  GetTargetValue ()
		{
			return 1;
		}
		
		public override int GetCurrentValue (BuildingModel model)
		{
			// Returns 1 at the first supporting building that is both listed and available. An
			// empty supportings collection gives 0.
			foreach (var target in model.supportings) {
				int defId = target.defId;
				if (m_buildingIdsSet.Contains (defId) && target.available) {
					return 1;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Unlike GetCurrentValue, this ignores self and the target's availability. It only tests
		/// whether the target's def id is listed.
		/// </summary>
		public override bool IsEffected (BuildingModel self, BuildingModel target)
		{
			return this.buildingIdsSet.Contains (target.defId);
		}
	}

	/// <summary>
	/// Same pattern as BuildingHasEffectiveBuildingId, but it matches the supporting building's def
	/// type id instead of its def id.
	/// </summary>
	[SubClass(ConditionType.HAS_EFFECTIVE_BUILDING_TYPE)]
	[StaticSerializable]
	public class BuildingHasEffectiveBuildingType : TargetBuildingCondtion, IStaticSerializable, IDeserializationHandler
	{
		[SerializableField("buildingTypes")]
		protected List<Def<Defs.BuildingTypeDef>.Ref> m_buildingTypes;
		
		/// <summary>
		/// Built from m_buildingTypes in OnDeserialize and null before that, like the id set above.
		/// </summary>
		private HashSet<int> m_buildingTypeIdsSet;

		private static DicKey __m_buildingTypes = new DicKey ("buildingTypes");
		private static DicKey __id = new DicKey ("id");
		private static DicKey __m_value = new DicKey ("value");
		private static DicKey __incrementable = new DicKey ("incrementable");

		public List<Def<Defs.BuildingTypeDef>.Ref> buildingTypes {
			get{ return m_buildingTypes; }
		}

		public HashSet<int> buildingTypeIdsSet {
			get { return m_buildingTypeIdsSet; }
		}
		
		void IDeserializationHandler.OnDeserialize ()
		{
			// Duplicate type ids collapse into one entry. A null m_buildingTypes would make Select
			// throw, so the list must be present.
			m_buildingTypeIdsSet = new HashSet<int> (this.m_buildingTypes.Select (x => x.id));
		}

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			// buildingTypes is required and read element by element, with a Push and Pop around
			// each index.
			var list = dic.Push (__m_buildingTypes);
			if (list.isNull) {
				m_buildingTypes = null;
			} else {
				int count = list.listCount;
				m_buildingTypes = new List<Def<Defs.BuildingTypeDef>.Ref> (count);
				for (int i = 0; i < count; i++) {
					list.Push (i);
					var item = list.isNull ? null : new Def<Defs.BuildingTypeDef>.Ref (new XorInt (list.intValue, ctx));
					list.Pop ();
					m_buildingTypes.Add (item);
				}
			}
			dic.Pop ();
			if (dic.TryPush (__id)) {
				id = dic.intValue;
				dic.Pop ();
			}
			if (dic.TryPush (__m_value)) {
				m_value = new XorInt (dic.intValue, ctx);
				dic.Pop ();
			}
			if (dic.TryPush (__incrementable)) {
				incrementable = dic.boolValue;
				dic.Pop ();
			}
		}

		public override string GetDescription ()
		{
			return string.Format (GameString.GetString (Message.Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue ());
		}
		
		public override int  GetTargetValue ()
		{
			return 1;
		}
		
		public override int GetCurrentValue (BuildingModel model)
		{
			foreach (var target in model.supportings) {
				// Reads the type id through target.def, so every supporting building needs its def
				// set.
				int typeId = target.def.typeId;
				if (m_buildingTypeIdsSet.Contains (typeId) && target.available) {
					return 1;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Membership test on the target's def type id only. Availability and self do not affect
		/// the result.
		/// </summary>
		public override bool IsEffected (BuildingModel self, BuildingModel target)
		{
			return this.buildingTypeIdsSet.Contains (target.def.typeId);
		}
	}
}
