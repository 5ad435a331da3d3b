/*
 * Defines conditions checked against a user's current state. The concrete kind is chosen by a
 * TriggerType value stored under the string key type. Each subclass answers IsValid for a
 * UserModel through a threshold check on support rate or people count, a flag for electricity or
 * water shortage, or a constant false.
 */
namespace President.Models
{
    using UnityEngine;
    using System;
    using Models.Defs;

    [SuperClass(typeof(TriggerType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class Trigger
    {
        protected Trigger()
        {

        }

        /// <summary>
        /// 現在の状況で有効なトリガーかどうか
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public abstract bool IsValid(UserModel user);

    }

    [SubClass(TriggerType.NONE)]
    public class NoneTrigger : Trigger
    {
        public NoneTrigger() { }
        public override bool IsValid(UserModel user)
        {
            // Always false, so a NONE trigger never fires.
            return false;
        }
    }

    [SubClass(TriggerType.SUPPORT)]
    public class SupportTrigger : Trigger
    {
        [Optional]
        [SerializableField("under", "未満")]
        protected XorInt m_under = -1;

        [Optional]
        [SerializableField("over", "より大きい")]
        protected XorInt m_over = -1;

        [Optional]
        [SerializableField("value", "イコール")]
        protected XorInt m_value = -1;

        public SupportTrigger() { }
        

        public override bool IsValid(UserModel user)
        {
            bool ret = false;
            // Support rate is scaled by 100, so thresholds are percentages; e.g. under 30 with a
            // rate of 0.25 compares 30 > 25 and holds.
            float support = user.population.supportRateForDisplay * 100;
            // -1 marks an unset bound. Later checks overwrite ret, so when several bounds are set,
            // value decides first, then over, then under; with none set the result is false.
            if ( m_under != -1 )
            {
                ret = ( m_under > support );
            }
            if ( m_over != -1 )
            {
                ret = ( m_over < support );
            }
            if ( m_value != -1 )
            {
                // Exact equality, so value matches only when the scaled rate is exactly that whole
                // number.
                ret = ( m_value == support );
            }
            return ret;
        }
    }

    [SubClass(TriggerType.PEOPLE)]
    public class PeopleTrigger : Trigger
    {
        /// <summary>
        /// Like SupportTrigger these default to -1, so an absent field counts as not set.
        /// </summary>
        [SerializableField("under", "未満"), Optional]
        protected XorInt m_under = -1;

        [Optional]
        [SerializableField("over", "より大きい")]
        protected XorInt m_over = -1;

        [SerializableField("value", "イコール"), Optional]
        protected XorInt m_value = -1;

        public PeopleTrigger() { }

        public override bool IsValid(UserModel user)
        {
            bool ret = false;
            // Bounds are compared against currentPeople multiplied by 100, with the same
            // precedence as SupportTrigger: value, then over, then under.
            float people = user.population.currentPeople * 100;
            if ( m_under != -1 )
            {
                ret = ( m_under > people );
            }
            if ( m_over != -1 )
            {
                ret = ( m_over < people );
            }
            if ( m_value != -1 )
            {
                ret = ( m_value == people );
            }
            return ret;
        }
    }

    [SubClass(TriggerType.HAPPENING)]
    public class HappeningTrigger : Trigger
    {
        [SerializableField("happeningType", "タイプ")]
        protected HappeningType m_type;

        public HappeningTrigger() { }
        
        public override bool IsValid(UserModel user)
        {
            return false;
        }
    }

    [SubClass(TriggerType.SHORTAGE_ELECTRICITY)]
    public class ShortageElectricityTrigger : Trigger
    {
        public ShortageElectricityTrigger() {}

        public override bool IsValid(UserModel user )
        {
            return user.electricity.insufficient;
        }
    }

    [SubClass(TriggerType.SHORTAGE_WATER)]
    public class ShortageWaterTrigger : Trigger
    {
        public ShortageWaterTrigger() {}

        public override bool IsValid(UserModel user )
        {
            return user.water.insufficient;
        }
    }
}
