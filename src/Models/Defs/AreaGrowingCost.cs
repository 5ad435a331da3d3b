namespace President.Models.Defs
{
    using UnityEngine;


    /// <summary>
    /// エリアの拡張コスト
    /// </summary>
    public class AreaGrowingCost
    {
        /// <summary>
        /// 拡張サイズ
        /// </summary>
        [SerializableField("size", "拡張サイズ")]
        protected XorInt m_size;

        /// <summary>
        /// ポイント
        /// </summary>
        [SerializableField("point", "ポイント")]
        protected XorInt m_point;

        /// <summary>
        /// 拡張サイズを取得します
        /// </summary>
        public int size
        {
            get { return m_size; }
        }

        /// <summary>
        /// 必要ポイントを取得します
        /// </summary>
        public int point
        {
            get { return m_point; }
        }
    }
}
