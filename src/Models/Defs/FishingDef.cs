/*
 * Defines a fishing course tied to a building parameter. Deserialize loads the parameter
 * reference, a ScalableTimeSpan for the fishing time, a translated name and an optional ship mob
 * name, and the properties expose them. The building parameter is stored as an id reference and is
 * resolved through the Ref's Value each time buildingParam is read.
 */
using UnityEngine;
using System;
using Message;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class FishingDef : Def<FishingDef>, IStaticSerializable, IBelongsToBuildingParameter
    {
        private static DicKey __m_buildingParam = new DicKey("buildingParamId");
        private static DicKey __m_fishingTime = new DicKey("fishingTime");
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_shipMobName = new DicKey("shipMobName");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        void IStaticSerializable.Deserialize(SerializationContext __ctx, IDeserializationRoot __dic)
        {
            IDeserializationRoot temp__;
            temp__ = __dic.Push(__m_buildingParam);
            // A null entry leaves m_buildingParam null. Otherwise the int id is wrapped in an
            // XorInt and kept in a Def<BuildingParameterDef>.Ref.
            m_buildingParam = !temp__.isNull ? new Def<BuildingParameterDef>.Ref(new XorInt(temp__.intValue, __ctx)) : null;
            __dic.Pop();
            temp__ = __dic.Push(__m_fishingTime);
            m_fishingTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(ScalableTimeSpan), temp__);
            __dic.Pop();
            temp__ = __dic.Push(__m_name);
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(__ctx, typeof(TranslateModel), temp__);
            __dic.Pop();
            if (__dic.TryPush(__m_shipMobName))
            {
                temp__ = __dic;
                // A plain string is taken straight from stringValue. Any other form goes through
                // DeserializeImpl with the String type.
                m_shipMobName = !temp__.isString ? (String)ObjSerializer.DeserializeImpl(__ctx, typeof(String), temp__) : temp__.stringValue;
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
        
        public FishingDef()
        {
        }
        
        [SerializableField("buildingParamId")]
        protected Def<BuildingParameterDef>.Ref m_buildingParam ;
        
        [SerializableField("fishingTime", "必要な時間")]
        protected ScalableTimeSpan m_fishingTime ;
        
        [SerializableField("name", "コース名")]
        protected TranslateModel m_name ;
        
        /// <summary>
        /// With no "shipMobName" key, the initializer's string.Empty stays, so shipMobName is never
        /// null from a missing entry.
        /// </summary>
        [Optional]
        [SerializableField("shipMobName")]
        protected string m_shipMobName = string.Empty;
        
        public BuildingParameterDef buildingParam
        {
            get
            {
                return this.m_buildingParam.Value;
            }
        }
        
        public ScalableTimeSpan fishingTime
        {
            get
            {
                return this.m_fishingTime;
            }
        }
        
        public string name
        {
            get
            {
                return this.m_name;
            }
        }
        
        public string shipMobName
        {
            get
            {
                return this.m_shipMobName;
            }
        }
    }
}
