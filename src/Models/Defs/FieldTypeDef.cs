/*
 * Describes a kind of field by its translated name, whether it counts as water, and an optional
 * icon. Deserialize requires the name and id. It leaves isWater and icon untouched when their keys
 * are missing, so isWater stays false and icon stays at its default.
 */
using UnityEngine;
using Message;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class FieldTypeDef : Def<FieldTypeDef>, IStaticSerializable
    {
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_isWater = new DicKey("isWater");
        private static DicKey __m_icon = new DicKey("icon");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        void IStaticSerializable.Deserialize(SerializationContext __ctx, IDeserializationRoot __dic)
        {
            IDeserializationRoot temp__;
            temp__ = __dic.Push(__m_name);
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(TranslateModel), temp__);
            __dic.Pop();
            // An absent "isWater" entry leaves the initializer's false in place.
            if (__dic.TryPush(__m_isWater))
            {
                temp__ = __dic;
                m_isWater = temp__.boolValue;
                __dic.Pop();
            }
            if (__dic.TryPush(__m_icon))
            {
                temp__ = __dic;
                m_icon = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(TranslateModel), temp__);
                __dic.Pop();
            }
            temp__ = __dic.Push(__m_id);
            m_id = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            if (__dic.TryPush(__m_compatibleVersion))
            {
                temp__ = __dic;
                m_compatibleVersion = new XorInt(temp__.intValue, __ctx);
                __dic.Pop();
            }
        }
        
        public FieldTypeDef()
        {
        }
        
        [SerializableField("name")]
        private TranslateModel m_name ;
        
        [SerializableField("isWater")]
        [TemporaryOptional]
        protected bool m_isWater = false;
        
        [SerializableField("icon", "属性アイコン")]
        [TemporaryOptional]
        protected TranslateModel m_icon ;
        
        public string name
        {
            get
            {
                return this.m_name;
            }
        }
        
        public bool isWater
        {
            get
            {
                return this.m_isWater;
            }
        }
        
        /// <summary>
        /// Wraps m_icon in a SpriteRepresentation through SpriteRepresentation.Common on every
        /// read, rather than storing one.
        /// </summary>
        public SpriteRepresentation icon
        {
            get
            {
                return SpriteRepresentation.Common(this.m_icon);
            }
        }
    }
}
