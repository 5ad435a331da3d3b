/*
 * Holds an attribute for multiplayer actions with a flag about decreasing resources. Also defines
 * a snapshot of a user's coin, gold and battle points that supports subtraction.
 */
using System;

namespace President.Models
{
    public class MultiPlayActionAttribute : Attribute
    {
        public bool hasDecresingResouce;

        public MultiPlayActionAttribute(bool hasDecresingResouce = false) {
			this.hasDecresingResouce = hasDecresingResouce;
		}
    }

    public class UserResources
    {
        public int coin;
        public int gold;
        public int battlePoint;

        public UserResources() { }

        /// <summary>
        /// Copies the three values at this moment, so later changes to the user don't affect the
        /// snapshot.
        /// </summary>
        public UserResources(UserModel context) {
            coin = context.coin;
            gold = context.gold;
            battlePoint = context.battlePoint;
        }

        /// <summary>
        /// Subtracts field by field with no clamping. For example, coin 450 minus coin 500 gives
        /// -50.
        /// </summary>
        public static UserResources operator -(UserResources lhs, UserResources rhs) {
            var diff = new UserResources();
            diff.coin = lhs.coin - rhs.coin;
            diff.gold = lhs.gold - rhs.gold;
            diff.battlePoint = lhs.battlePoint - rhs.battlePoint;
            return diff;
        }
    }
}
