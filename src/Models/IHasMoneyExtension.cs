using System.Collections.Generic;

namespace President.Models
{
    /// <summary>
    /// Whether someone holding coin, gold, battle points and items can pay a price, and what is
    /// missing when not.
    /// </summary>
    public static class IHasMoneyExtension
    {
        /// <summary>
        /// Checks coin, then gold, then battle points, then items, and reports the first shortfall.
        /// Missing items are InsufficientItem when all of them can be filled with gold, otherwise
        /// CannotFillItemByGold.
        /// </summary>
        public static PayableResult IsPayable(this IHasMoney user, PriceModel price)
        {
            if (user.coin < (int)price.coin) return PayableResult.InsufficientCoin;
            if (user.gold < (int)price.gold) return PayableResult.InsufficientGold;
            if (user.battlePoint < (int)price.point) return PayableResult.InsufficientBattlePoint;

            var missing = GetInsufficientItems(user, price.items);
            if (missing.Count > 0)
            {
                foreach (var item in missing)
                {
                    if (!item.item.canFillByGold) return PayableResult.CannotFillItemByGold;
                }
                return PayableResult.InsufficientItem;
            }
            return PayableResult.Succeeded;
        }

        public static PayableResult IsPayable(this IHasMoney user, IHasPrice target)
        {
            return IsPayable(user, target.price);
        }

        /// <summary>
        /// The part of the price the user cannot cover: 120 coin asked of a user holding 100 gives
        /// 20 coin; items list only the missing counts.
        /// </summary>
        public static PriceModel GetInsufficientPrice(this IHasMoney user, PriceModel price)
        {
            return new PriceModel(
                Shortfall(user.coin, (int)price.coin),
                Shortfall(user.gold, (int)price.gold),
                Shortfall(user.battlePoint, (int)price.point),
                GetInsufficientItems(user, price.items));
        }

        public static PriceModel GetInsufficientPrice(this IHasMoney user, IHasPrice target)
        {
            return GetInsufficientPrice(user, target.price);
        }

        private static int Shortfall(int held, int needed)
        {
            return held < needed ? needed - held : 0;
        }

        private static List<ItemModel> GetInsufficientItems(IHasMoney user, List<ItemModel> needed)
        {
            var missing = new List<ItemModel>();
            if (needed == null) return missing;
            foreach (var item in needed)
            {
                var held = user.items.Get(item.item);
                int count = held != null ? (int)held.count : 0;
                if (count < (int)item.count)
                {
                    missing.Add(new ItemModel(item.item, (int)item.count - count));
                }
            }
            return missing;
        }
    }
}
