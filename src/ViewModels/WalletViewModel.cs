/*
 * Read-only view of the user's currencies, with an optional parent for change propagation.
 */
using UnityEngine;

using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
    public class WalletViewModel : BasicViewModel
    {
        public WalletViewModel(UserModel user) : this(user, null) { }

        public WalletViewModel(UserModel user, ViewModel parent) : base(parent)
        {
            m_user = user;
        }

        private UserModel m_user;
        
        public int coin
        {
            get
            {
                return m_user.coin;
            }
        }

        public int gold
        {
            get
            {
                // The displayed gold is the stored gold plus the model's offset, so gold 100 with
                // offset -20 shows 80.
                return m_user.gold + m_user.goldOffset;
            }
        }

        public int battlePoint
        {
            get
            {
                return m_user.battlePoint;
            }
        }

    }
}
