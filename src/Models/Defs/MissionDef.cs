using UnityEngine;
using System.Collections.Generic;
using System.Linq;
#if !UNITY_IPHONE || UNITY_EDITOR || PRESIDENT_SERVER_DLL

using President.Grid;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class MissionDef : Def<MissionDef>, IStaticSerializable
    {
        public enum DayType
        {
            NORMAL = 0,
            WEEKLY,
            DAILY,
        }
        
        [SerializableField("dayType")]
        protected XorInt m_dayType;

        [SerializableField("name")]
        protected TranslateModel m_name;

        [SerializableField("name2"), Optional]
        protected TranslateModel m_nameForZach;

        [SerializableField("description")]
        protected TranslateModel m_description;

        [SerializableField("description2"), Optional]
        protected TranslateModel m_descriptionForZach;

        [SerializableField("completeDescription")]
        protected TranslateModel m_completedDescription;

        [SerializableField("completeDescription2"), Optional]
        protected TranslateModel m_completedDescriptionForZach;

        [SerializableField("fileName"), Optional]
        protected TranslateModel m_imageBill;

        [SerializableField("fileName2"), Optional]
        protected TranslateModel m_imageZack;

        [SerializableField("mobId"), Optional]
        protected MobDef.Ref m_mobBill;

        [SerializableField("mobId2"), Optional]
        protected MobDef.Ref m_mobZack;

        [SerializableField("balloonType"), Optional]
        protected FeelingType m_balloonType;

        [SerializableField("mobComment"), Optional]
        protected TranslateModel m_mobComment;

        [SerializableField("mobComment2"), Optional]
        protected TranslateModel m_mobCommentForZach;
        
        [SerializableField("soundName"), Optional]
        protected TranslateModel m_soundName;

        [SerializableField("completeMobComment"), Optional]
        protected TranslateModel m_completeMobComment;

        [SerializableField("completeMobComment2"), Optional]
        protected TranslateModel m_completeMobCommentForZach;

        [SerializableField("completeSoundName"), Optional]
        protected TranslateModel m_compSoundName;
        
        [SerializableField("hintFileName"), Optional]
        protected TranslateModel m_hintFileName;

        [SerializableField("rewards"), Optional]
        protected List<Reward> m_rewards;

        
        [SerializableField("triggerStarts"), Optional]
        protected List<TargetUserCondtion> m_startConditions = new List<TargetUserCondtion>();

        [SerializableField("triggerCompletes"), Optional]
        protected List<TargetUserCondtion> m_completeConditions = new List<TargetUserCondtion>();


        [SerializableField("items"), Optional]
        private List<DeliveryItemModel> m_items = new List<DeliveryItemModel>();

        [SerializableField("userChallengeId"), Optional]
        protected XorInt m_userChallengeId;

        #region IStaticSerializable members
        static DicKey __m_dayType = new DicKey("dayType");
        static DicKey __m_name = new DicKey("name");
        static DicKey __m_nameForZach = new DicKey("name2");
        static DicKey __m_description = new DicKey("description");
        static DicKey __m_descriptionForZach = new DicKey("description2");
        static DicKey __m_completedDescription = new DicKey("completeDescription");
        static DicKey __m_completedDescriptionForZach = new DicKey("completeDescription2");

        static DicKey __m_imageBill = new DicKey("fileName");
        static DicKey __m_imageZack = new DicKey("fileName2");

        static DicKey __m_mobBill = new DicKey("mobId");
        static DicKey __m_mobZack = new DicKey("mobId2");
        static DicKey __m_balloonType = new DicKey("balloonType");
        static DicKey __m_mobComment = new DicKey("mobComment");
        static DicKey __m_mobCommentForZach = new DicKey("mobComment2");

        static DicKey __m_soundName = new DicKey("soundName");
        static DicKey __m_completeMobComment = new DicKey("completeMobComment");
        static DicKey __m_completeMobCommentForZach = new DicKey("completeMobComment2");
        static DicKey __m_compSoundName = new DicKey("completeSoundName");
        static DicKey __m_hintFileName = new DicKey("hintFileName");

        static DicKey __m_rewards = new DicKey("rewards");
        static DicKey __m_startConditions = new DicKey("triggerStarts");
        static DicKey __m_completeConditions = new DicKey("triggerCompletes");
        static DicKey __m_items = new DicKey("items");
        static DicKey __m_userChallengeId = new DicKey("userChallengeId");
        static DicKey __m_id = new DicKey("id");
        static DicKey __m_compatibleVersion = new DicKey("v");

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot data = null;
            data = dic.Push(__m_dayType);
            m_dayType = new XorInt(data.intValue, ctx);
            dic.Pop();

            data = dic.Push(__m_name);
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();
            
            if (dic.TryPush(__m_nameForZach))
            {
                data = dic;
                m_nameForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            data = dic.Push(__m_description);
            m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();
            
            if (dic.TryPush(__m_descriptionForZach))
            {
                data = dic;
                m_descriptionForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            data = dic.Push(__m_completedDescription);
            m_completedDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();

            if (dic.TryPush(__m_completedDescriptionForZach))
            {
                data = dic;
                m_completedDescriptionForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_imageBill))
            {
                data = dic;
                m_imageBill = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }
            if (dic.TryPush(__m_imageZack))
            {
                data = dic;
                m_imageZack = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_mobBill))
            { 
                data = dic;
                m_mobBill = data.isNull ? null : new MobDef.Ref(new XorInt(data.intValue, ctx));
                dic.Pop();
            }
            
            if (dic.TryPush(__m_mobZack))
            { 
                data = dic;
                m_mobZack = data.isNull ? null : new MobDef.Ref(new XorInt(data.intValue, ctx));
                dic.Pop();
            }

            if (dic.TryPush(__m_balloonType))
            {
                data = dic;
                m_balloonType = (FeelingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(FeelingType), data);
                dic.Pop();
            }
            
            if (dic.TryPush(__m_mobComment))
            {
                data = dic;
                m_mobComment = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_mobCommentForZach))
            {
                data = dic;
                m_mobCommentForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_soundName))
            {
                data = dic;
                m_soundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_completeMobComment))
            {
                data = dic;
                m_completeMobComment = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }
            
            if (dic.TryPush(__m_completeMobCommentForZach))
            {
                data = dic;
                m_completeMobCommentForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_compSoundName))
            {
                data = dic;
                m_compSoundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }
            
            if (dic.TryPush(__m_hintFileName))
            {
                data = dic;
                m_hintFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_rewards))
            {
                data = dic;
                if (data.isNull)
                {
                    m_rewards = null;
                }
                else
                {
                    int count = data.listCount;
                    m_rewards = new global::System.Collections.Generic.List<Reward>(count);
                    for (int i = 0; i < count; i++)
                    {
                        data.Push(i);
                        Reward val = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), data);
                        data.Pop();
                        m_rewards.Add(val);
                    }
                }
                dic.Pop();
            }

            if (dic.TryPush(__m_startConditions))
            {
                data = dic;
                if (data.isNull)
                {
                    m_startConditions = null;
                }
                else
                {
                    int count = data.listCount;
                    m_startConditions = new global::System.Collections.Generic.List<TargetUserCondtion>(count);
                    for (int i = 0; i < count; i++)
                    {
                        data.Push(i);
                        TargetUserCondtion val = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), data);
                        data.Pop();
                        m_startConditions.Add(val);
                    }
                }
                dic.Pop();
            }

            if (dic.TryPush(__m_completeConditions))
            {
                data = dic;
                if (data.isNull)
                {
                    m_completeConditions = null;
                }
                else
                {
                    int count = data.listCount;
                    m_completeConditions = new global::System.Collections.Generic.List<TargetUserCondtion>(count);
                    for (int i = 0; i < count; i++)
                    {
                        data.Push(i);
                        TargetUserCondtion val = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), data);
                        data.Pop();
                        m_completeConditions.Add(val);
                    }
                }
                dic.Pop();
            }

            if (dic.TryPush(__m_items))
            {
                data = dic;
                if (data.isNull)
                {
                    m_items = null;
                }
                else
                {
                    int count = data.listCount;
                    m_items = new global::System.Collections.Generic.List<DeliveryItemModel>(count);
                    for (int i = 0; i < count; i++)
                    {
                        data.Push(i);
                        DeliveryItemModel val = (DeliveryItemModel)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(DeliveryItemModel), data);
                        data.Pop();
                        m_items.Add(val);
                    }
                }
                dic.Pop();
            }

            if (dic.TryPush(__m_userChallengeId))
            {
                data = dic;
                m_userChallengeId = new XorInt(data.intValue, ctx);
                dic.Pop();
            }
            data = dic.Push(__m_id);
            m_id = new XorInt(data.intValue, ctx);
            dic.Pop();

            if (dic.TryPush(__m_compatibleVersion)) {
                data = dic;
                m_compatibleVersion = new XorInt(data.intValue, ctx);
                dic.Pop();
            }
        }
        #endregion

        public DayType dayType { get { return (DayType)m_dayType.value; } }
        public string name { get { return CompanyDefExtensions.IsZachCompany(Session.current.user) && m_nameForZach != null ? (string)m_nameForZach : (string)m_name; } }
        public string description { get { return CompanyDefExtensions.IsZachCompany(Session.current.user) && m_descriptionForZach != null ? (string)m_descriptionForZach : (string)m_description; } }
        public string completedDescription { get { return CompanyDefExtensions.IsZachCompany(Session.current.user) && m_completedDescriptionForZach != null ? (string)m_completedDescriptionForZach : (string)m_completedDescription; } }

        public string image { get {
            if (Session.userNotNull() && CompanyDefExtensions.IsZachCompany(Session.current.user) && !string.IsNullOrEmpty(m_imageZack))
                return m_imageZack;

            return (string)m_imageBill; } }

        public MobDef mob { get {
            if (Session.userNotNull() && CompanyDefExtensions.IsZachCompany(Session.current.user) && m_mobZack !=null && m_mobZack.isValid)
                return m_mobZack.Value;

            return m_mobBill == null || !m_mobBill.isValid ? null : m_mobBill.Value; } }

        public FeelingType balloonType { get { return m_balloonType; } }
        public string mobComment { get { return CompanyDefExtensions.IsZachCompany(Session.current.user) && m_mobCommentForZach != null ? (string)m_mobCommentForZach : (string)m_mobComment; } }

        public virtual string soundName { get { return m_soundName; } }
        public string completeMobComment { get { return CompanyDefExtensions.IsZachCompany(Session.current.user) && m_completeMobCommentForZach != null ? (string)m_completeMobCommentForZach : (string)m_completeMobComment; } }
        public virtual string completeSoundName { get { return m_compSoundName; } }
        public string hintFileName { get {return (string)m_hintFileName;} }

        public List<Reward> rewards { get { return m_rewards??new List<Reward>(); } }
        public List<TargetUserCondtion> startConditions { get { return m_startConditions ?? Enumerable.Empty<TargetUserCondtion>().ToList(); } }
        public List<TargetUserCondtion> completeConditions { get { return m_completeConditions ?? Enumerable.Empty<TargetUserCondtion>().ToList(); } }
        public List<DeliveryItemModel> items { get { return m_items ?? Enumerable.Empty<DeliveryItemModel>().ToList(); } }
        public int userChallengeId { get { return m_userChallengeId; } }
        public bool IsMobMission { get { return mobComment != null; } }
        
        public bool IsIncrementable
        {
            get { return completeConditions.Any(x => x.incrementable == true); }
        }

        public override void Validate()
        {
            foreach (TargetUserCondtion cond in completeConditions)
            {
                cond.Validate();
            }
            foreach (TargetUserCondtion cond in startConditions)
            {
                cond.Validate();
            }
        }

        public SpriteRepresentation GetIcon()
        {   
            if (image == CompanyDef.Bill.Value.presidentIconName)
            {
                return SpriteRepresentation.Specialist(Session.current.user.company.presidentIconName);
            }
            if (image == CompanyDef.Bill.Value.secretaryIconName)
            {
                return SpriteRepresentation.Specialist(Session.current.user.company.secretaryIconName);
            }

            return SpriteRepresentation.Specialist(image);
        }
    }
}
#else
namespace President.Models.Defs
{
	public class MissionDef : Def<MissionDef>
	{
	}
}
#endif
