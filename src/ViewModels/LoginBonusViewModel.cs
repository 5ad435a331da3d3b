/*
 * Wraps a LoginBonusModel for the login bonus dialog, with an OnClose command that is a no-op by
 * default. A separate element view model pairs an amount with an icon and picks the color of its
 * text.
 */
using President.Models;
using UnityEngine;

namespace President.ViewModels
{
    public class LoginBonusViewModel : ViewModel
    {
        public Command OnClose = () => { };
        /// <summary>
        /// Set once in the constructor and exposed unchanged through LoginBonusModel.
        /// </summary>
        readonly LoginBonusModel loginBonus;

        public LoginBonusViewModel(LoginBonusModel loginBonus)
        {
            this.loginBonus = loginBonus;
        }

        public LoginBonusModel LoginBonusModel
        {
            get
            {
                return loginBonus;
            }
        }

        SpriteRepresentation GetCoinIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
        }

        SpriteRepresentation GetGoldIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001");
        }

        SpriteRepresentation GetBattlePointIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001");
        }
    }

    class LoginBonusElementViewModel : ViewModel
    {
        public LoginBonusElementViewModel(int value, SpriteRepresentation sprite)
        {
            num = value;
            icon = sprite;
        }

        public int num { get; private set; }
        public SpriteRepresentation icon { get; private set; }
        /// <summary>
        /// Negative amounts are drawn in red; zero and positive amounts in yellow.
        /// </summary>
        public Color textColor { get { return num < 0 ? Color.red : Color.yellow; } }
    }
}
