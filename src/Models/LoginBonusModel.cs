/*
 * Login bonus data: the optional round and i values, the current bonus and a list of bonuses, each
 * Bonus pairing a rare value with a Reward. bonusList starts as an empty list from its
 * initializer, so it is non-null before deserialization.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public class LoginBonusModel
    {
        [SerializableField("round") ]
        [Optional]
        public XorInt round;

        [SerializableField("i") ]
        [Optional]
        public XorInt i;

        [Optional]
        [SerializableField("bonus") ]
        public Bonus bonus;

        [Optional]
        [SerializableField("bonusList") ]
        public List<Bonus> bonusList = new List<Bonus>();

        public LoginBonusModel()
        {
        }

        [System.Serializable]
        public class Bonus
        {
            [SerializableField("rare") ]
            [Optional]
            public XorInt rare;

            [Optional]
            [SerializableField("reward") ]
            public Reward reward;

            public Bonus()
            {
            }
        }
    }
}
