/*
 * Defines serialized passive skills attached to building defs, and the checks that decide whether
 * a skill applies. The abstract BuildingPassiveSkill holds the required level, the skill kind def,
 * a trigger condition and which buildings it targets, while each subclass supplies its own
 * SkillParam. GetSkillDescription and GetParams turn the condition and the parameter value into
 * display text. IsEffected decides whether the skill of an owner building touches a given
 * building. The extension class filters a def's skill list down to those usable for a user and
 * building, and answers whether a building currently has skills of a given kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Defs
{
    [SuperClass( typeof( PassiveSkillType ), "type", SuperClassAttribute.Type.STRING )]
    public abstract class BuildingPassiveSkill : IValidatable
    {
        // ReSharper disable InconsistentNaming

        [Optional]
        [SerializableField( "level" )]
        protected XorInt m_level;

        [SerializableField( "skillId", "スキル種類" )]
        protected Def<PassiveSkillDef>.Ref m_DescDef;

        /// <summary>
        /// Condition that must hold for the skill to affect another building. NoneCondition means
        /// the skill is unconditioned, and NotImplementedCondition makes the skill unavailable and
        /// shows a version error instead of a description.
        /// </summary>
        [SerializableField( "condition", "発動条件" )]
        protected Condition m_condition;

        /// <summary>
        /// Chooses whether the skill acts on its own building (SELF) or on other buildings (OTHER);
        /// IsEffected and IsSelf read it.
        /// </summary>
        [SerializableField( "effectedBuildingType", "効果対象のタイプ" )]
        [Optional]
        protected EffectedBuildingType m_effectedBuildingType;

        [Optional]
        [SerializableField( "description", "パッシブスキルの説明" )]
        protected TranslateModel m_description;

        [SerializableField( "type" )]
        [Optional]
        // ReSharper restore InconsistentNaming
        private PassiveSkillType m_type;

        /// <summary>
        /// Per-skill numbers. value is appended as the last argument GetParams passes into the
        /// description format.
        /// </summary>
        public class SkillParam
        {
            // ReSharper disable InconsistentNaming

            
            [SerializableField( "value", "渡す引数" )]
            [Optional]
            protected XorFloat m_value;

            [SerializableField( "increaseTime", "回収にかかるインターバル" )]
            [Optional]
            protected ScalableTimeSpan m_increaseTime;

            // ReSharper restore InconsistentNaming

            public float value
            {
                get
                {
                    return m_value;
                }
            }

            public ScalableTimeSpan increaseTime
            {
                get
                {
                    return m_increaseTime;
                }
            }
        }

        /// <summary>
        /// Each concrete skill returns its own SkillParam, which may be a subclass that callers
        /// read back through GetCustomSkillParam.
        /// </summary>
        public abstract SkillParam skillParam
        {
            get;
        }

        protected BuildingPassiveSkill()
        {
        }

        void IValidatable.Validate()
        {
        }
        public int level
        {
            get
            {
                return m_level;
            }
        }

        public PassiveSkillDef descDef
        {
            get
            {
                return m_DescDef.Value;
            }
        }

        public Condition condition
        {
            get
            {
                return m_condition;
            }
        }

        public EffectedBuildingType effectedBuildingType
        {
            get
            {
                return m_effectedBuildingType;
            }
        }

        public string description
        {
            get
            {
                return m_description;
            }
        }

        /// <summary>
        /// Picks display text in a fixed priority. A NotImplementedCondition yields the version
        /// error message; otherwise an explicit description is used, then text from a subclass
        /// implementing IHasDescriptionAttribute. Only after those is the text formatted from
        /// descDef using GetParams, HasCondition and IsSelf.
        /// </summary>
        public string GetSkillDescription()
        {
            if( condition is NotImplementedCondition ) {
                return GameString.GetString( Message.Common_msg.VERSION_ERROR_ACTIVE_SKILL );
            }

            if( !string.IsNullOrEmpty( description ) ) {
                return description;
            }

            if( this is IHasDescriptionAttribute ) {
                return ( ( IHasDescriptionAttribute )this ).description;
            }

            return descDef.GetDescription( GetParams(), HasCondition(), IsSelf() );
        }

        public bool HasCondition()
        {
            return !( condition is NoneCondition );
        }

        public bool IsSelf()
        {
            return effectedBuildingType == EffectedBuildingType.SELF;
        }

        /// <summary>
        /// Answers whether the skill of building self applies to target. An unavailable owner
        /// affects nothing. The owner's own building is affected only by SELF skills, and any other
        /// building only by OTHER skills whose condition accepts the pair, so a SELF skill never
        /// reaches neighbours.
        /// </summary>
        public bool IsEffected( BuildingModel self, BuildingModel target )
        {
            if( !self.available ) {
                return false;
            }

            if( self == target ) {
                return effectedBuildingType == EffectedBuildingType.SELF;
            }
            else {
                if( effectedBuildingType != EffectedBuildingType.OTHER ) {
                    return false;
                }

                return condition.IsEffected( self, target );
            }
        }

        /// <summary>
        /// Builds the format arguments for the description. The names of the buildings or building
        /// types listed by one of the four recognised conditions come first, and any other real
        /// condition contributes its own description text. The skill value is always appended last.
        /// For example, a BuildingHasEffectiveBuildingType with two types and value 1.5 gives
        /// [typeName1, typeName2, 1.5], and a NoneCondition gives just [1.5].
        /// </summary>
        public object[] GetParams()
        {
            var args = new List<object>();
            if( condition is BuildingHasEffectiveBuildingId ) {
                var c = condition as BuildingHasEffectiveBuildingId;
                foreach( var bId in c.buildingIds ) {
                    args.Add( bId.Value.name );
                }
            }
            else if( condition is BuildingHasEffectiveBuildingType ) {
                var c = condition as BuildingHasEffectiveBuildingType;
                foreach( var bType in c.buildingTypes ) {
                    args.Add( bType.Value.name );
                }
            }
            else if( condition is BuildingHasSupportBuildingId ) {
                var c = condition as BuildingHasSupportBuildingId;
                foreach( var bId in c.buildingIds ) {
                    args.Add( bId.Value.name );
                }
            }
            else if( condition is BuildingHasSupportBuildingType ) {
                var c = condition as BuildingHasSupportBuildingType;
                foreach( var bType in c.buildingTypes ) {
                    args.Add( bType.Value.name );
                }
            }
            else if( HasCondition() ) {
                // An unrecognised condition is logged as an error but still contributes its text,
                // so the description can be formatted.
                var message = condition.GetSkillDescription();
                Debug.LogError( message + "is" + condition.GetType() );
                args.Add( message );
            }

            args.Add( skillParam.value );

            return args.ToArray();
        }

        /// <summary>
        /// Hook for subclasses to adjust a people-supply amount and rate in place. The base skill
        /// leaves both unchanged.
        /// </summary>
        public virtual void ManipulatePeopleSupply( ref int changedValue, ref float changedValueRate )
        {
        }
        /// <summary>
        /// Returns null when the skill's parameter is not of type T.
        /// </summary>
        public T GetCustomSkillParam<T>() where T : SkillParam
        {
            return skillParam as T;
        }
    }

    public static class BuildingPassiveSkillExtensions
    {
        
        /// <summary>
        /// Only compares the building level with the skill's required level; user is not consulted.
        /// </summary>
        public static bool IsUnlocked( this BuildingPassiveSkill skill, UserModel user, BuildingModel model )
        {
            return model.level >= skill.level;
        }

        
        /// <summary>
        /// Runs the full usability check in order: the version gate, the level requirement, the
        /// implemented condition, and then a user- or building-targeted condition checked without
        /// progress. A condition of neither targeted kind passes once the earlier checks pass.
        /// </summary>
        public static bool IsAvailable( this BuildingPassiveSkill skill, UserModel user, BuildingModel model )
        {
            // When the version is not compatible with 107, skills are unavailable unless a user
            // with a non-zero id is given.
            if( !VersionContext.IsCompatibleWith( 107 ) ) {
                if( user == null || user.id == 0 ) {
                    return false;
                }
            }

            if( model.level < skill.level ) {
                return false;
            }

            if( skill.condition is NotImplementedCondition ) {
                return false;
            }

            // A user-targeted condition decides the result on its own, so the building-targeted
            // check below is not reached.
            if( skill.condition is TargetUserCondtion ) {
                var cond = skill.condition as TargetUserCondtion;
                if( cond != null ) {
                    return cond.IsValidWithoutProgress( user );
                }
            }

            if( skill.condition is TargetBuildingCondtion ) {
                var cond = skill.condition as TargetBuildingCondtion;
                if( cond != null ) {
                    return cond.IsValidWithoutProgress( model );
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the same version gate once for the whole list before filtering with IsAvailable.
        /// The Where is deferred, so the filter is re-evaluated each time the result is enumerated.
        /// </summary>
        public static IEnumerable<BuildingPassiveSkill> GetAvailableSkills( this IEnumerable<BuildingPassiveSkill> skills, UserModel user, BuildingModel building )
        {
            if( !VersionContext.IsCompatibleWith( 107 ) ) {
                if( user == null || user.id == 0 ) {
                    return Enumerable.Empty<BuildingPassiveSkill>();
                }
            }

            return skills.Where( x => x.IsAvailable( user, building ) );
        }

        public static bool HasShippingSkill( this BuildingModel model )
        {
            return model.HasAnySkill( PassiveSkillType.SHIPPING );
        }

        public static bool HasMarketSkill( this BuildingModel model )
        {
            return model.HasAnySkill( PassiveSkillType.MARKET );
        }

        public static bool HasPlantSkill( this BuildingModel model )
        {
            return model.HasAnySkill( PassiveSkillType.PLANT_ITEM ) ||
                model.HasAnySkill( PassiveSkillType.CREATE_SABOTEUR );
        }

        /// <summary>
        /// Compares the skill kind with descDef.identifier among the building's available passive
        /// skills. An unavailable building or a null list counts as having none.
        /// </summary>
        public static bool HasAnySkill( this BuildingModel model, PassiveSkillType skill )
        {
            return model.available && model.availablePassiveSkills != null &&
                model.availablePassiveSkills.Any( x => x.descDef.identifier == skill );
        }

        public static bool HasDefenseSkill( this BuildingModel model )
        {
            // Unlike HasAnySkill, this recomputes the available skills from the def's passive
            // skill list, resolves the owner user from the current session, and looks for an
            // attack-defense skill by its type.
            if (model.def.passiveSkills == null)
                return false;
            var skills = model.def.passiveSkills.GetAvailableSkills( model.user.GetValue( Session.current ), model );
            return model.available &&  skills!=null && skills.Any( x => x is Skills.Passive.AttackDefensePassiveSkill );
        }
    }
}
