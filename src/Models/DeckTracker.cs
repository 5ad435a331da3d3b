/*
 * Keeps every deck of one user in step when buildings move between storage and the collection, are
 * trimmed from storage, or are consumed as promotion material. Each public method first checks
 * IsReadyForExecute, then walks m_user.decks and swaps or removes entries deck by deck. Every
 * change sets the shared dirty flag on Main.Instance.playerPrefsModel through RequestFlush. With
 * the parameterless constructor m_user stays null, so every method returns without doing anything.
 */
namespace President.Models
{
    using President.App;
    using President.Models.Defs;

    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// トラッカー<br/>
    /// 動的なデータのやりとりを扱うことによって責務を減らした設計です
    /// </summary>
    public class DeckTracker : ITracker
    {
        private UserModel m_user;

        /// <summary>
        /// トラッカーの作成<br/>
        /// データのやり取り前にUserModelへの参照をすすめておいてください
        /// </summary>
        public DeckTracker()
        {
        }

        /// <summary>
        /// トラッカーの作成
        /// </summary>
        /// <param name="user">製作者のユーザーモデル</param>
        public DeckTracker(UserModel user)
        {
            this.m_user = user;
        }

        /// <summary>
        /// ストレージに戻す
        /// </summary>
        /// <param name="building"></param>
        public void MoveToStorage(BuildingModel building)
        {
            if (!IsReadyForExecute()) return;
            m_user.decks.ForEach(deck =>
            {
                // Only decks that hold this concrete building are touched. In each of them one
                // Remove is followed by adding the building's parameter reference, so the slot
                // changes from a specific building into a generic stored one.
                if (deck.GetCount(new CollectionManager<BuildingModel>.Ref(building)) > 0)
                {
                    deck.Remove(new CollectionManager<BuildingModel>.Ref(building));
                    deck.Add(building.buildingParam.Reference);
                    RequestFlush();
                }
            });
        }

        /// <summary>
        /// ストレージから取り出す
        /// </summary>
        /// <param name="param"></param>
        /// <param name="building"></param>
        public void RemoveFromStorage(BuildingParameterDef param, BuildingModel building)
        {
            if (!IsReadyForExecute()) return;
            m_user.decks.ForEach(deck =>
            {
                // Inverse of MoveToStorage: in a deck that holds the parameter, one such entry is
                // swapped for a reference to the concrete building.
                if (deck.GetCount(param.Reference) > 0)
                {
                    deck.Remove(param.Reference);
                    deck.Add(new CollectionManager<BuildingModel>.Ref(building));
                    RequestFlush();
                }
            });
        }

        /// <summary>
        /// 貯蓄数を指定して、余分な個数を削除する
        /// </summary>
        /// <param name="param"></param>
        /// <param name="count"></param>
        public void DeleteFromStorage(BuildingParameterDef param, int count)
        {
            if (!IsReadyForExecute()) return;
            m_user.decks.ForEach(deck =>
            {
                // The excess is the deck's count for this parameter minus the number still in
                // storage. For example, deck 5 and storage 3 gives 2 removals, and a zero or
                // negative excess skips the loop.
                var remainder = deck.GetCount(param.Reference) - m_user.storageBuildings.Count(param);
                for (int i = 0; i < remainder; i++)
                {
                    deck.Remove(param.Reference);
                    RequestFlush();
                }
            });
        }

        /// <summary>
        /// 指定したビルディングに進化させる
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="materials"></param>
        public void Promote(BuildingModel b1, IEnumerable<BuildingModel> materials)
        {
            if (!IsReadyForExecute()) return;
            m_user.decks.ForEach(deck =>
            {
                foreach (BuildingModel b in materials)
            {
                var r = new CollectionManager<BuildingModel>.Ref(b);
                    // Each material present in a deck is removed from it once, and the dirty flag
                    // is set for each removal.
                    if (deck.GetCount(r) > 0)
                    {
                        deck.Remove(r);
                        RequestFlush();
                    }
                }
            });
        }

        private bool IsReadyForExecute()
        {
            // False when no user was supplied or the user has no deck list; the callers then exit
            // silently.
            return (m_user != null && m_user.decks != null);
        }

        private void RequestFlush()
        {
            // Only marks the shared player prefs model dirty and writes nothing itself, so
            // repeated calls just set the same flag.
            Main.Instance.playerPrefsModel.isDirty = true;
        }
    }
}
