using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    /// <summary>
    /// Payments, identity and team lookups of a user.
    /// </summary>
    public partial class UserModel
    {
        /// <summary>
        /// Takes the whole price from the user: coin, gold, battle point and every item. Callers
        /// check IsPayable first; nothing here stops a value from going below zero.
        /// </summary>
        public void Pay(PriceModel price)
        {
            coin -= (int)price.coin;
            m_gold = m_gold - (int)price.gold;
            battlePoint -= (int)price.point;
            foreach (var item in price.items)
            {
                items.Sub(item.item, (uint)(int)item.count);
            }
            SetDirty();
        }

        /// <summary>
        /// Gives the user the price times the rate, each value cut toward zero: 100 coin at a rate
        /// of 1.5 gives 150 coin.
        /// </summary>
        public void GetFee(PriceModel price, float rate = 1f)
        {
            coin += (int)((int)price.coin * rate);
            m_gold = m_gold + (int)((int)price.gold * rate);
            battlePoint += (int)((int)price.point * rate);
            foreach (var item in price.items)
            {
                items.Add(item.item, (uint)(int)((int)item.count * rate));
            }
            SetDirty();
        }

        /// <summary>
        /// The price as it is paid: items the user lacks are replaced by their gold price.
        /// </summary>
        public PriceModel GetFinalPrice(PriceModel price)
        {
            var insufficientItems = this.GetInsufficientPrice(new PriceModel(0, 0, 0, price.items)).items;
            var itemsOnly = new PriceModel(0, 0, 0, insufficientItems);
            return price.Sub(itemsOnly).Add(insufficientItems.GetGoldPrice());
        }

        /// <summary>
        /// The price asked for the target, e.g. a promotion recipe.
        /// </summary>
        public PriceModel GetActualPrice(IHasPrice target)
        {
            return target.price;
        }

        /// <summary>
        /// Replaces the decks; the selected index is kept. The list is the one the player prefs keep
        /// (Main sets it, DeckTracker edits it), so it is refilled in place.
        /// </summary>
        public void ApplyDeck(List<Deck> decks)
        {
            if (m_decks == null) SetDeck(decks);
            else { m_decks.Clear(); m_decks.AddRange(decks); }
            SetDirty();
        }

        public bool IsSameUser(UserModel user)
        {
            return user != null && user.id == id;
        }

        public bool IsSameUser(Users.Ref user)
        {
            return user != null && user.id == id;
        }

        /// <summary>
        /// In a team match a teammate counts as well.
        /// </summary>
        public bool IsSameUserOrTeam(UserModel user)
        {
            return user != null && Reference.IsSameUserOrTeam(user.Reference);
        }

        public bool IsSameUserOrTeam(Users.Ref user)
        {
            return Reference.IsSameUserOrTeam(user);
        }

        /// <summary>
        /// The team of this user in the current session, or null when it has none.
        /// </summary>
        public TeamModel GetTeam()
        {
            return Session.current.teams.Get(this);
        }

        public int GetTeamId()
        {
            var team = GetTeam();
            return team != null ? team.id : TeamModel.InvalidTeamId;
        }

        public bool HasValidTeam()
        {
            return GetTeamId() != TeamModel.InvalidTeamId;
        }
    }
}
