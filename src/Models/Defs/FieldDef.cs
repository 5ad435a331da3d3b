/*
 * Holds one field definition: its translated name and description, the coin, support and time
 * amounts for building and levelling, and its image. Deserialize loads every serialized member
 * from keyed entries. The read-only properties then expose them, turning XorInt values into int
 * and the translated name into a string. Only the levelling time and the compatibility version may
 * be absent from the data.
 */
using UnityEngine;
using Message;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class FieldDef : Def<FieldDef>, IStaticSerializable
    {
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_description = new DicKey("description");
        private static DicKey __m_levelingCoin = new DicKey("levelingCoin");
        private static DicKey __m_needCoin = new DicKey("needCoin");
        private static DicKey __m_needSupport = new DicKey("needSupport");
        private static DicKey __m_needTime = new DicKey("needTime");
        private static DicKey __m_levelingTime = new DicKey("levelingTime");
        private static DicKey __m_fileName = new DicKey("fileName");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        /// <summary>
        /// Entries are read in a fixed order, each with a matched Push and Pop. Only levelingTime
        /// and the "v" version use TryPush, so those two alone may be missing without the read
        /// depending on them.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext __ctx, IDeserializationRoot __dic)
        {
            IDeserializationRoot temp__;
            temp__ = __dic.Push(__m_name);
            // name and description are both deserialized as TranslateModel objects, but only name
            // gets a string property below.
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(TranslateModel), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_description);
            m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(TranslateModel), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_levelingCoin);
            m_levelingCoin = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            temp__ = __dic.Push(__m_needCoin);
            m_needCoin = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            temp__ = __dic.Push(__m_needSupport);
            m_needSupport = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            temp__ = __dic.Push(__m_needTime);
            m_needTime = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            // When "levelingTime" is absent, m_levelingTime keeps its field default, and
            // levelingTime returns that default converted to int.
            if (__dic.TryPush(__m_levelingTime))
            {
                temp__ = __dic;
                m_levelingTime = new XorInt(temp__.intValue, __ctx);
                __dic.Pop();
            }
            temp__ = __dic.Push(__m_fileName);
            // The "fileName" entry holds a GraphicsResourceRepresentation, which is exposed
            // through the image property rather than under its own name.
            m_fileName = (GraphicsResourceRepresentation)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(GraphicsResourceRepresentation), temp__);
            __dic.Pop();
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
        
        public FieldDef()
        {
        }
        
        /// <summary>
        /// Each attribute key matches a DicKey string above, so a renamed key has to change in both
        /// places for loading to keep finding it.
        /// </summary>
        [SerializableField("name")]
        private TranslateModel m_name ;
        
        [SerializableField("description")]
        protected TranslateModel m_description ;
        
        [SerializableField("levelingCoin")]
        private XorInt m_levelingCoin ;
        
        [SerializableField("needCoin")]
        private XorInt m_needCoin ;
        
        [SerializableField("needSupport")]
        private XorInt m_needSupport ;
        
        [SerializableField("needTime")]
        private XorInt m_needTime ;
        
        [SerializableField("levelingTime")]
        [Optional]
        private XorInt m_levelingTime ;
        
        [SerializableField("fileName")]
        private GraphicsResourceRepresentation m_fileName ;
        
        /// <summary>
        /// Converts the TranslateModel to a string on each read.
        /// </summary>
        public string name
        {
            get
            {
                return this.m_name;
            }
        }
        
        /// <summary>
        /// Each numeric property converts its XorInt to a plain int when read, and none of them
        /// caches the result.
        /// </summary>
        public int levelingCoin
        {
            get
            {
                return this.m_levelingCoin;
            }
        }
        
        public int needCoin
        {
            get
            {
                return this.m_needCoin;
            }
        }
        
        public int needSupport
        {
            get
            {
                return this.m_needSupport;
            }
        }
        
        public int needTime
        {
            get
            {
                return this.m_needTime;
            }
        }
        
        public int levelingTime
        {
            get
            {
                return this.m_levelingTime;
            }
        }
        
        public GraphicsResourceRepresentation image
        {
            get
            {
                return this.m_fileName;
            }
        }
    }
}
