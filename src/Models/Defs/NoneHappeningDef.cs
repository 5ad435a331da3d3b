/*
 * Defines the NONE happening. It loads all the shared happening fields but yields no ability model
 * and an empty completion title. Its Deserialize matches the fire version key for key, and it
 * keeps the base range of 0 to 0.
 */
using UnityEngine;
using President.Models;
using System;
using System.Collections.Generic;
using Message;

namespace President.Models.Defs
{
    [SubClass(HappeningType.NONE)]
    [StaticSerializable]
    public class NoneHappeningDef : HappeningDef, IStaticSerializable
    {
        private static DicKey __m_type = new DicKey("type");
        private static DicKey __m_mobs = new DicKey("happeningMobs");
        private static DicKey __m_badStatusMsg = new DicKey("badStatusMsg");
        private static DicKey __m_warningMsg = new DicKey("warningMsg");
        private static DicKey __m_rescuingMsg = new DicKey("rescuingMsg");
        private static DicKey __m_color = new DicKey("color");
        private static DicKey __m_transmitEffect = new DicKey("transmitEffect");
        private static DicKey __m_reserveSpeed = new DicKey("resolveSpeed");
        private static DicKey __m_effectFileName = new DicKey("effectFileName");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        /// <summary>
        /// The keys read with TryPush are "happeningMobs", "effectFileName" and "v". All other keys
        /// use Push and are expected to be present in the data.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext __ctx, IDeserializationRoot __dic)
        {
            IDeserializationRoot temp__;
            temp__ = __dic.Push(__m_type);
            m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(HappeningType), temp__);
            __dic.Pop();
            if (__dic.TryPush(__m_mobs))
            {
                temp__ = __dic;
                {
                    var tmp381 = temp__;
                    if (tmp381.isNull)
                    {
                        m_mobs = null;
                    }
                    else
                    {
                        // The list is created with capacity c before it is filled. Each element is
                        // deserialized as a HappeningMobModel, with its index pushed as the
                        // current position.
                        int c = tmp381.listCount;
                        m_mobs = new List<HappeningMobModel>(c);
                        for (int i = 0; i < c; i++)
                        {
                            tmp381.Push(i);
                            var tmp382 = (HappeningMobModel)ObjSerializer.DeserializeImpl(__ctx, typeof(HappeningMobModel), tmp381);
                            tmp381.Pop();
                            m_mobs.Add(tmp382);
                        }
                    }
                }
                __dic.Pop();
            }
            temp__ = __dic.Push(__m_badStatusMsg);
            // The three message entries are Common_msg values, which HappeningDef later turns into
            // text through GameString.
            m_badStatusMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(Common_msg), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_warningMsg);
            m_warningMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(Common_msg), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_rescuingMsg);
            m_rescuingMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(Common_msg), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_color);
            // The color arrives as a ColorModel, and HappeningDef's color property reads its color
            // member.
            m_color = (ColorModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(ColorModel), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_transmitEffect);
            m_transmitEffect = temp__.boolValue;
            __dic.Pop();
            temp__ = __dic.Push(__m_reserveSpeed);
            m_reserveSpeed = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            if (__dic.TryPush(__m_effectFileName))
            {
                temp__ = __dic;
                m_effectFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(TranslateModel), temp__);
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
        
        public NoneHappeningDef()
        {
        }
        
        /// <summary>
        /// Returns null, so callers must handle a missing ability model for this type.
        /// </summary>
        public override BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash)
        {
            return null;
        }
        
        /// <summary>
        /// Returns string.Empty rather than null, so the title can be shown or concatenated without
        /// a null check.
        /// </summary>
        public override string completeTitle
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
