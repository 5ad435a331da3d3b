/*
 * Mission trigger conditions, each registered under a ConditionType by its SubClass attribute,
 * report progress as an int from GetCurrentValue and supply GetTargetValue, GetDescription and
 * GetIcon. Most read a boolean flag on Session.current and map it to 1 or 0, so the condition
 * reads as reached once that flag is set in the current session. Counting conditions read the
 * session's pvp count or the single-login model's extra mission data. Descriptions fill a
 * GameString message with the target value. The building-support condition walks the user's own
 * buildings through BuildingMatcher.
 */
using System.Linq;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
	/// <summary>
	/// Reports 1 only while a hunt object exists and is active; a missing hunt and an inactive hunt
	/// both give 0.
	/// </summary>
	[SubClass(ConditionType.HAS_HUNT)]
	[StaticSerializable]
    public class HasHuntCondition : TargetUserCondtion
    {
        /// <summary>
        /// Returns an empty description rather than a formatted message.
        /// </summary>
        public override string GetDescription() 
        {
            return "";
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
        }

        // 現在のZoneに狩りが存在すれば completed
		public override int GetCurrentValue(UserModel user)
        {
            // The null check has to come first, because isActive is read from the hunt object
            // itself.
            if(Session.current.hunt == null)
            {
                return 0;
            }
            else
            {
                return Session.current.hunt.isActive ? 1 : 0;
            }
        }
    }



	/// <summary>
	/// Mirror of HasHuntCondition: a missing or inactive hunt gives 1, and an active hunt gives 0.
	/// </summary>
	[SubClass(ConditionType.HAS_NOT_HUNT)]
    [StaticSerializable]
    public class HasNotHuntCondition : TargetUserCondtion
    {
        public override string GetDescription() 
        {
            return "";
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
        }

		public override int GetCurrentValue(UserModel user)
        {
            // No hunt at all counts as "has no hunt", so this case returns 1 before isActive is
            // read.
            if (Session.current.hunt == null)
            {
                return 1;
            }
            return Session.current.hunt.isActive ? 0 : 1;
        }
    }

	/// <summary>
	/// Reaches 1 once the session records that the ranking was opened; this class overrides no
	/// GetIcon of its own.
	/// </summary>
	[SubClass(ConditionType.SHOW_RANKING)]
    [StaticSerializable]
    public class ShowRankingCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.isOpenedRanking ? 1 : 0;
        }

        public override string GetDescription() 
        {
            // The localized message receives the target value as its {0} argument.
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SHOW_RANKING), GetTargetValue());
        }
    }

	/// <summary>
	/// Set by the session flag useViewmode, which becomes 1 or 0.
	/// </summary>
	[SubClass(ConditionType.USE_VIEWMODE)]
	[StaticSerializable]
    public class UseViewmodeCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.useViewmode ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_USE_VIEWMODE), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Reaches 1 when the session records a visit to a friend's town.
	/// </summary>
	[SubClass(ConditionType.VISIT_FRIEND)]
	[StaticSerializable]
    public class VisitFriendCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.visitFriendTown ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_VISIT_FRIEND), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Unlike the session-flag conditions, this reads FacebookController.Instance's login state, so
	/// it stays met for as long as that login holds.
	/// </summary>
	[SubClass(ConditionType.CONNECT_FACEBOOK)]
	[StaticSerializable]
    public class ConnectFacebookCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return FacebookController.Instance.isLoggedIn? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_CONNECT_FACEBOOK), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Reaches 1 when the session flag robItem is set.
	/// </summary>
	[SubClass(ConditionType.ROB_ITEM)]
	[StaticSerializable]
    public class RobItemCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.robItem ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_ROB_ITEM), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Reaches 1 when the session flag robCoin is set.
	/// </summary>
	[SubClass(ConditionType.ROB_COIN)]
	[StaticSerializable]
    public class RobCoinCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.robCoin ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_ROB_COIN), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Reaches 1 when the session flag harvestVegetables is set.
	/// </summary>
	[SubClass(ConditionType.HARVEST_VEGETABLES)]
	[StaticSerializable]
    public class HarvestVegetablesCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.harvestVegetables ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_HARVEST_VEGETABLES), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

    
	/// <summary>
	/// Reaches 1 when the session flag doRevenge is set.
	/// </summary>
	[SubClass(ConditionType.DO_REVENGE)]
    [StaticSerializable]
    public class DoRevengeCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.doRevenge ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_DO_REVENGE), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }


	/// <summary>
	/// Reaches 1 when the session flag removeFriendsTrash is set.
	/// </summary>
	[SubClass(ConditionType.REMOVE_FRIENDS_TRASH)]
	[StaticSerializable]
    public class RemoveFriendsTrashCondition : TargetUserCondtion
    {
        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_REMOVE_FRIENDS_TRASH), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }

		public override int GetCurrentValue(UserModel user)
        {
            // The flag is logged on every evaluation before it is mapped to 1 or 0.
            Debug.LogError(Session.current.removeFriendsTrash);
            return Session.current.removeFriendsTrash ? 1 : 0;
        }
    }

	/// <summary>
	/// Reads the session flag recoverFire, so it is met by recovering from a fire, not by the fire
	/// happening.
	/// </summary>
	[SubClass(ConditionType.HAPPENING_FIRE)]
	[StaticSerializable]
    public class HappeningFireCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.recoverFire ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_FIRE), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }


	/// <summary>
	/// Progress is a running count, not a 0/1 flag, so the target value can be greater than 1.
	/// </summary>
	[SubClass(ConditionType.ATTACK_COUNT)]
	[StaticSerializable]
	public class AttackCountCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            // The as-cast yields null when the source login model is not a SingleLoginModel; that
            // case and a missing model both report 0.
            SingleLoginModel sourceLoginModel = Session.current.sourceLoginModel as SingleLoginModel;
            if (sourceLoginModel != null) {
                return sourceLoginModel.missionExtraConditions.conditions.attackCount;
            }
            else {
                return 0;
            }
        }

        public override string GetDescription() 
        {
            // Appends a "(current/target)" suffix with the current value capped at the target,
            // e.g. target 5 and 7 attacks gives "(5/5)", and 2 attacks gives "(2/5)".
            // GetCurrentValue(null) works here because it never reads its user argument. AddPlural
            // then adjusts the text for the target value.
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_ATTACK_COUNT) + " ({1}/{0})", GetTargetValue(), Mathf.Min(GetTargetValue(), GetCurrentValue(null)))
                    .AddPlural(GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }


	[SubClass(ConditionType.PVP_COUNT)]
	[StaticSerializable]
	public class PVPCountCondition : TargetUserCondtion
    {
		/// <summary>
		/// Progress is the session's pvp counter, so it accumulates rather than flipping between 0
		/// and 1.
		/// </summary>
		public override int GetCurrentValue(UserModel user)
        {
            Session session = Session.current;
            // Unlike the flag conditions, this one checks that a session exists and returns 0 when
            // there is none.
            if (session != null) {
                return session.pvpCount;
            }
            else {
                return 0;
            }
        }

        public override string GetDescription() 
        {
            // Same capped "(current/target)" suffix as AttackCountCondition; the user argument is
            // unused, so null is passed.
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PVP_COUNT) + " ({1}/{0})", GetTargetValue(), Mathf.Min(GetTargetValue(), GetCurrentValue(null)))
                    .AddPlural(GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Reaches 1 when the session flag recoverDisease is set.
	/// </summary>
	[SubClass(ConditionType.HAPPENING_DISEASE)]
	[StaticSerializable]
	public class HappeningDiseaseCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.recoverDisease ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_DISEASE), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Reaches 1 when the session flag recoverInfraDown is set.
	/// </summary>
	[SubClass(ConditionType.HAPPENING_INFRA_DOWN)]
	[StaticSerializable]
	public class HappeningInfraDownCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.recoverInfraDown ? 1 : 0;
        }

        public override string GetDescription() 
        {
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_INFRA_DOWN), GetTargetValue());
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }


	/// <summary>
	/// Only the description is overridden; progress, target and icon come from ProductCondition.
	/// </summary>
	[SubClass(ConditionType.COMPLETE_AUTOGENERATED_PRODUCT)]
	[StaticSerializable]
    public class CompleteAutogeneratedProduct : ProductCondition
    {
        public override string GetDescription()
        {
			string description;
            // The four messages are chosen by which filters are set. With no building but an item,
            // e.g. item name "X" and target 3, the product-only message gets "X" and 3; with
            // neither set, the "any product" message gets only the target.
            if (building == null) {
                description = item != null
						? string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_PRODUCT), item.item.name, GetTargetValue()).AddPlural(GetTargetValue())
						: string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_ANY), GetTargetValue()).AddPlural(GetTargetValue());
            }
            else {
                // When a building filter exists, its name comes first, followed by the item name
                // if an item filter is set, and then the target value.
                description = item != null
						? string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_BUILDING_AND_PRODUCT), building.name, item.item.name, GetTargetValue()).AddPlural(GetTargetValue())
						: string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_BUILDING), building.name, GetTargetValue()).AddPlural(GetTargetValue());

            }
			return description;
        }

    }

	/// <summary>
	/// Reaches 1 when the session flag shareLandscape is set.
	/// </summary>
	[SubClass(ConditionType.SHARE_LANDSCAPE)]
	[StaticSerializable]
    public class ShareLandscapeCondition : TargetUserCondtion
    {
		public override int GetCurrentValue(UserModel user)
        {
            return Session.current.shareLandscape ? 1 : 0;
        }

        public override string GetDescription()
        {
            // Unlike the other descriptions, no target value is passed into this message.
            return string.Format(GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SHARE_LANDSCAPE));
        }

        public override SpriteRepresentation GetIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
        }
    }

	/// <summary>
	/// Met when some completed building the user owns that matches the target filter has at least
	/// `value` completed supporter buildings matching the supporter filter.
	/// </summary>
	[SubClass(ConditionType.SUPPORTED_BUILDING)]
    [StaticSerializable]
    public class SupportedBuildingCondition : TargetUserCondtion, IPlacementCondition
    {
        /// <summary>
        /// Each filter is optional; a building id and a building type can be given for both the
        /// target and the supporter side.
        /// </summary>
        [SerializableField("targetId")]
        [Optional]
        protected Def<BuildingDef>.Ref m_target;

        [Optional]
        [SerializableField("targetType")]
        protected Def<BuildingTypeDef>.Ref m_targetType;

        [Optional]
        [SerializableField("supporterId")]
        protected Def<BuildingDef>.Ref m_supporter;

        [SerializableField("supporterType")]
        [Optional]
        protected Def<BuildingTypeDef>.Ref m_supporterType;

        /// <summary>
        /// A new matcher is built on every access, and it matches only buildings in the COMPLETED
        /// state.
        /// </summary>
        protected BuildingMatcher target { get { return new BuildingMatcher(m_target, m_targetType, BuildingMatcherState.COMPLETED); } }
        protected BuildingMatcher supporter { get { return new BuildingMatcher(m_supporter, m_supporterType, BuildingMatcherState.COMPLETED); } }

        public override string GetDescription()
        {
            string description = GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SUPPORT_BUILDING);
            // The message receives the target match name, the supporter match name and `value`,
            // the supporter count, rather than GetTargetValue.
            return string.Format(description, target.GetMatchName(), supporter.GetMatchName(), value);
        }

        public BuildingModel GetTarget(UserModel user)
        {
            // Returns the first owned building the target matcher accepts, or the default value
            // when none matches.
            return target.FirstOrDefault(user.buildings.Own(user));
        }

		/// <summary>
		/// Fixed at 1 because GetCurrentValue reports only met or not met; the required supporter
		/// count lives in `value`.
		/// </summary>
		public override int GetTargetValue()
        {
            return 1;
        }

        public override int GetCurrentValue(UserModel user)
        {
            // Example: with value 3, one target with 2 matching supporters and another with 4
            // gives true, so the method returns 1. Only supporters listed on each target building
            // itself are counted.
            bool c = target.GetAll(user.buildings.Own(user)).Any(x => supporter.GetAll(x.supporters).Count() >= value);
            // Logs the same check together with `value` each time progress is evaluated.
            Debug.LogWarning("COUNT[NOW]: " + target.GetAll(user.buildings.Own(user)).Any(x => supporter.GetAll(x.supporters).Count() >= value).ToString() + " COUNT[TARGET]: " + value);
            return c ? 1 : 0;
        }


    }
}
