/*
 * Reads a disease happening definition from a keyed deserialization root and reports an affected
 * range from 0 up to its stored range. Deserialize fills both the inherited HappeningDef fields
 * and the range from RangedHappeningDef. It enters each key with Push or TryPush and leaves it
 * with Pop. Range queries, the completion title and the ability model request are then answered
 * from that loaded state. Asking this kind for an ability model throws instead of returning one.
 */
using UnityEngine;
using Super = President.Models.Defs.RangedHappeningDef;
using President.Models;
using System;
using System.Collections.Generic;
using Message;

namespace President.Models.Defs
{
    /// <summary>
    /// The DISEASE tag pairs this class with that HappeningType value, which is the value the base
    /// class reads from its "type" key.
    /// </summary>
    [SubClass(HappeningType.DISEASE)]
    [StaticSerializable]
    public class DiseaseHappeningDef : RangedHappeningDef, IStaticSerializable
    {
        private static DicKey __m_range = new DicKey("range");
        private static DicKey __m_type = new DicKey("type");
        private static DicKey __m_mobs = new DicKey("happeningMobs");
        private static DicKey __m_badStatusMsg = new DicKey("badStatusMsg");
        private static DicKey __m_warningMsg = new DicKey("warningMsg");
        private static DicKey __m_rescuingMsg = new DicKey("rescuingMsg");
        private static DicKey __m_color = new DicKey("color");
        private static DicKey __m_transmitEffect = new DicKey("transmitEffect");
        /// <summary>
        /// m_reserveSpeed is read from the "resolveSpeed" entry, so data files must use that
        /// spelling.
        /// </summary>
        private static DicKey __m_reserveSpeed = new DicKey("resolveSpeed");
        private static DicKey __m_effectFileName = new DicKey("effectFileName");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        /// <summary>
        /// Required entries are entered with Push and read from the root it returns. Optional
        /// entries use TryPush, and when it fails the field keeps whatever value it already had.
        /// Every successful entry is closed with a Pop before the next key, so each lookup starts
        /// again from this definition's own level.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext __ctx, IDeserializationRoot __dic)
        {
            IDeserializationRoot temp__;
            // The range is wrapped in an XorInt together with the context, the same form used
            // below for the id, the speed and the version.
            temp__ = __dic.Push(__m_range);
            m_range = new XorInt(temp__.intValue, __ctx);
            __dic.Pop();
            temp__ = __dic.Push(__m_type);
            m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(HappeningType), temp__);
            __dic.Pop();
            // The mob list is optional. An explicit null stores null. Otherwise a list sized to
            // listCount is filled element by element: a count of 3 pushes indices 0, 1 and 2 in
            // turn and pops after each one.
            if (__dic.TryPush(__m_mobs))
            {
                temp__ = __dic;
                {
                    var tmp385 = temp__;
                    if (tmp385.isNull)
                    {
                        m_mobs = null;
                    }
                    else
                    {
                        int c = tmp385.listCount;
                        m_mobs = new List<HappeningMobModel>(c);
                        for (int i = 0; i < c; i++)
                        {
                            tmp385.Push(i);
                            var tmp386 = (HappeningMobModel)ObjSerializer.DeserializeImpl(__ctx, typeof(HappeningMobModel), tmp385);
                            tmp385.Pop();
                            m_mobs.Add(tmp386);
                        }
                    }
                }
                __dic.Pop();
            }
            temp__ = __dic.Push(__m_badStatusMsg);
            m_badStatusMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(Common_msg), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_warningMsg);
            m_warningMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(Common_msg), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_rescuingMsg);
            m_rescuingMsg = (Common_msg)(int)ObjSerializer.DeserializeEnum(__ctx, typeof(Common_msg), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_color);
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
        
        public DiseaseHappeningDef()
        {
        }
        
        /// <summary>
        /// The range runs from 0 to the loaded range. With a stored range of 3, GetMinRange gives 0
        /// and GetMaxRange gives 3 through the XorInt to int conversion.
        /// </summary>
        public override int GetMinRange()
        {
            return 0;
        }
        
        public override int GetMaxRange()
        {
            return m_range;
        }
        
        /// <summary>
        /// Always throws InvalidOperationException, so callers must not request an unsupport
        /// ability model for a disease.
        /// </summary>
        public override BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash)
        {
            throw new InvalidOperationException("Disease can't available");
        }
        
        /// <summary>
        /// Reads virusCompleteTitle from the ConstantsDef singleton on every access.
        /// </summary>
        public override string completeTitle
        {
            get
            {
                return ConstantsDef.Instance.virusCompleteTitle;
            }
        }
    }
}
