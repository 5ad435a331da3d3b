/*
 * Turns a price into a list of display elements, one per non-zero resource, each with an amount,
 * an icon and a colour. Elements come out in a fixed order: coin, gold, point, each item, then
 * develop points. Negative amounts are shown in red through the element's text colour.
 */
using System.Collections.Generic;
using President;
using President.Models;
using UnityEngine;

namespace President.ViewModels
{
    public class ShootingResourceViewModel : ViewModel
    {
        private readonly PriceModel m_price;

        public ShootingResourceViewModel(PriceModel price)
        {
            m_price = price;
        }

        public IEnumerable<ViewModel> elements
        {
            // The iterator runs anew on each enumeration and reads the price's current values.
            get
            {
                // Zero amounts are skipped, so a price of only 50 gold yields a single element.
                if (m_price.coin != 0)
                {
                    yield return new ShootingResourceElementViewModel(m_price.coin, GetCoinIcon(), Color.yellow);
                }

                if (m_price.gold != 0)
                {
                    yield return new ShootingResourceElementViewModel(m_price.gold, GetGoldIcon(), Color.white);
                }

                if (m_price.point != 0)
                {
                    yield return new ShootingResourceElementViewModel(m_price.point, GetBattlePointIcon(), Color.white);
                }

                // A null item list is treated as no items, and items with a zero count are skipped
                // like the other resources.
                if (m_price.items != null)
                {
                    foreach (var item in m_price.items)
                    {
                        if (item.count != 0)
                        {
                            yield return new ShootingResourceElementViewModel(item.count, item.item.icon, Color.white);
                        }
                    }
                }

                if (m_price.developPoint != 0)
                {
                    yield return new ShootingResourceElementViewModel(m_price.developPoint, GetDevelopPointIcon(), Color.white);
                }
            }
        }

        private SpriteRepresentation GetCoinIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
        }

        private SpriteRepresentation GetGoldIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001");
        }

        private SpriteRepresentation GetBattlePointIcon()
        {
            return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001");
        }

        private SpriteRepresentation GetDevelopPointIcon()
        {
            return SpriteRepresentation.Item("CB_UI_Icon_Product070_A_001");
        }
    }

    /// <summary>
    /// Holds one amount with its icon; the base colour applies only while the amount is not
    /// negative.
    /// </summary>
    class ShootingResourceElementViewModel : ViewModel
    {
        public ShootingResourceElementViewModel(int value, SpriteRepresentation sprite, Color baseColor)
        {
            num = value;
            icon = sprite;
            this.baseColor = baseColor;
        }

        public int num { get; private set; }

        public SpriteRepresentation icon { get; private set; }

        public Color baseColor { get; private set; }

        public Color textColor
        {
            get
            {
                // A coin amount of -100 shows red, while 100 coins shows the yellow base colour.
                return num < 0 ? Color.red : baseColor;
            }
        }
    }
}
