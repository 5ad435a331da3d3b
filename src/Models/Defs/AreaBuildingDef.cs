/*
 * Static definition of one building placed in an area: the area id, a reference to the building
 * definition, integer grid coordinates and a rotation flag. These are loaded from a serialized
 * dictionary along with the inherited id and optional version. Deserialize visits the keys in a
 * fixed order, pushing and popping each one, and wraps integer values in XorInt with the
 * serialization context. Get then searches every loaded definition by coordinate.
 */
namespace President.Models.Defs
{
    using UnityEngine;

    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// エリアビルディング定義
    /// </summary>
    [StaticSerializable]
    public class AreaBuildingDef : Def<AreaBuildingDef>, IStaticSerializable
    {
        [SerializableField("areaId")]
        private XorInt m_areaId;

        [SerializableField("buildingId")]
        private Def<BuildingDef>.Ref m_building;

        [SerializableField("x")]
        private XorInt m_x;

        [SerializableField("y")]
        private XorInt m_y;

        /// <summary>
        /// Stored as a plain bool read through boolValue, unlike the integer fields.
        /// </summary>
        [SerializableField("rotation")]
        protected bool m_rotation;

        /// <summary>
        /// デシリアライズ
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dic"></param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot val;
            val = dic.Push(__m_areaId);
            m_areaId = new XorInt(val.intValue, ctx);
            dic.Pop();

            val = dic.Push(__m_building);
            // A null buildingId leaves m_building null, and the building property then throws when
            // read.
            m_building = val.isNull ? null : new Def<BuildingDef>.Ref(new XorInt(val.intValue, ctx));
            dic.Pop();

            val = dic.Push(__m_x);
            m_x = new XorInt(val.intValue, ctx);
            dic.Pop();

            val = dic.Push(__m_y);
            m_y = new XorInt(val.intValue, ctx);
            dic.Pop();

            val = dic.Push(__m_rotation);
            m_rotation = val.boolValue;
            dic.Pop();

            val = dic.Push(__m_id);
            m_id = new XorInt(val.intValue, ctx);
            dic.Pop();
            // Optional key; if it is absent, m_compatibleVersion is left unchanged.
            if (dic.TryPush(__m_compatibleVersion))
            {
                val = dic;
                m_compatibleVersion = new XorInt(val.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_areaId = new DicKey("areaId");
        private static DicKey __m_building = new DicKey("buildingId");
        private static DicKey __m_x = new DicKey("x");
        private static DicKey __m_y = new DicKey("y");
        private static DicKey __m_rotation = new DicKey("rotation");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        
        /// <summary>
        /// 紐づくエリアのID
        /// </summary>
        public int areaId
        {
            get { return m_areaId; }
        }

        /// <summary>
        /// ビルディング定義
        /// </summary>
        public BuildingDef building
        {
            get { return m_building.Value; }
        }

        /// <summary>
        /// 座標
        /// </summary>
        public Vector2 pos
        {
            // The integer coordinates become the float components of the vector.
            get { return new Vector2(m_x, m_y); }
        }

        /// <summary>
        /// AreaBuildingDefを(x,y)座標から検索する
        /// </summary>
        public static List<AreaBuildingDef> Get(int x, int y)
        {
            // Scans all definitions on each call and compares the truncated coordinates of pos.
            // For example, a definition at (3, 5) matches Get(3, 5). Several definitions may share
            // a cell, and no match returns an empty list.
            return Def<AreaBuildingDef>.GetAll().Where(e =>
            {
                var p=e.pos;
                return (int)p.x == x && (int)e.pos.y == y;
            }).ToList();
        }
    }
}
