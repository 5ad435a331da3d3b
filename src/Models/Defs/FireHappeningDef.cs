/*
 * Defines the fire happening. It loads the shared happening fields and, when asked for an
 * unsupport ability model, builds a FireBuildingAbilityModel from the time and hash it is given.
 * It keeps the base range of 0 to 0, since it overrides neither range method. Its completion title
 * comes from the shared constants.
 */
using UnityEngine;
using President.Models;
using Message;
using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
    /// <summary>
    /// SubClass(HappeningType.FIRE) links this class to the FIRE value of the base class's "type"
    /// key.
    /// </summary>
    [StaticSerializable]
    [SubClass(HappeningType.FIRE)]
    public class FireHappeningDef : HappeningDef, IStaticSerializable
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
        /// Reads the same keys as the disease definition except "range". The order is: the type,
        /// then the optional mob list, three message enums, color, effect flag, speed, optional
        /// effect file name, id and optional version.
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
                    var tmp383 = temp__;
                    // A null "happeningMobs" entry sets m_mobs to null rather than to an empty
                    // list, so readers of the list must allow for both null and empty.
                    if (tmp383.isNull)
                    {
                        m_mobs = null;
                    }
                    else
                    {
                        int c = tmp383.listCount;
                        m_mobs = new List<HappeningMobModel>(c);
                        for (int i = 0; i < c; i++)
                        {
                            tmp383.Push(i);
                            var tmp384 = (HappeningMobModel)ObjSerializer.DeserializeImpl(__ctx, typeof(HappeningMobModel), tmp383);
                            tmp383.Pop();
                            m_mobs.Add(tmp384);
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
            // transmitEffect is a required plain bool, read with boolValue and not wrapped the way
            // the ints are.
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
        
        public FireHappeningDef()
        {
        }
        
        /// <summary>
        /// Creates a fresh FireBuildingAbilityModel on each call, passing time and hash through
        /// unchanged.
        /// </summary>
        public override BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash)
        {
            return new FireBuildingAbilityModel(time, hash);
        }
        
        /// <summary>
        /// Reads fireCompleteTitle from the ConstantsDef singleton on every access.
        /// </summary>
        public override string completeTitle
        {
            get
            {
                return ConstantsDef.Instance.fireCompleteTitle;
            }
        }
    }
}
