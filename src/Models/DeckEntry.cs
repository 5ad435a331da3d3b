/*
 * Holds one deck slot that points either at a concrete building taken from the collection or at a
 * building parameter definition. Each constructor fills exactly one of the two references and
 * leaves the other at its default, and the parameterless constructor fills neither.
 */
namespace President.Models
{
    using President.Models.Defs;

    /// <summary>
    /// デッキ（Deck）の要素
    /// </summary>
    public class DeckEntry
    {
        /// <summary>
        /// Set only by the collection-reference constructor and read through building.
        /// </summary>
        private CollectionManager<BuildingModel>.Ref m_building;
        /// <summary>
        /// Set only by the parameter-reference constructor; whichever field a constructor did not
        /// set stays at its default, so readers must check which one is filled.
        /// </summary>
        private Def<BuildingParameterDef>.Ref m_param;

        /// <summary>
        /// デッキ要素を空の状態で作成します
        /// </summary>
        public DeckEntry()
        {
        }

        /// <summary>
        /// コレクションからビルディングを検索して含んだ新しい要素を作成します
        /// </summary>
        /// <param name="building">ビルディング、コレクションから取得済みであること</param>
        public DeckEntry(CollectionManager<BuildingModel>.Ref building)
        {
            this.m_building = building;
        }

        /// <summary>
        /// ビルディングパラメーターからビルディングを検索して含んだ新しい要素を作成します
        /// </summary>
        /// <param name="param">ビルディングパラメーター</param>
        public DeckEntry(Def<BuildingParameterDef>.Ref param)
        {
            this.m_param = param;
        }

        /// <summary>
        /// 含んでいるビルディングを取得します
        /// </summary>
        public CollectionManager<BuildingModel>.Ref building
        {
            get
            {
                return this.m_building;
            }
        }
        /// <summary>
        /// 含んでいるビルディングパラメーター
        /// </summary>
        public Def<BuildingParameterDef>.Ref param
        {
            get
            {
                return this.m_param;
            }
        }
    }
}
