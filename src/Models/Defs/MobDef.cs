#if !UNITY_IPHONE || UNITY_EDITOR || PRESIDENT_SERVER_DLL
using System;
using UnityEngine;
using System.Collections.Generic;

using President.Grid;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class MobDef : Def<MobDef>, IStaticSerializable
    {
        #region static create
        public static MobDef GetPenny()
        {
            return MobDef.Get(22);
        }

        public static MobDef GetTruck()
        {
            return MobDef.Get(57);
        }

        public static List<int> GetCurrentZone()
        {
            var ret = new List<int> { 1 };
            bool isFriend = SingletonBehaviour<GridFacade>.Instance.session.isFriendView;
            if (!isFriend) ret.Add(2);
            if (isFriend) ret.Add(3);
            int areaId = SingletonBehaviour<GridFacade>.Instance.session.user.areaId;
            if (!isFriend && areaId == 5) ret.Add(4);
            return ret;
        }
        #endregion

        #region Sql Params
        [SerializableField("type", "Mobのタイプ")]
        protected MobType m_type;

        [SerializableField("themeId", "雰囲気")]
        protected ThemeDef.Ref m_theme;

        protected bool m_isGachaMob;

        [SerializableField("appearLevel", "出現レベル")]
        protected XorInt m_appearLevel;

        [SerializableField("charaFileName", "モデルのファイル名")]
        protected TranslateModel m_fileName;

        [SerializableField("soundFileName"), Optional]
        protected TranslateModel m_soundFile;

        [SerializableField("faceFileName", "顔アイコンのファイル名"), Optional]
        protected TranslateModel m_faceFile;

        [SerializableField("scale", "スケール")]
        protected XorInt m_scale;

        [SerializableField("speed", "モブの動作速度")]
        protected XorInt m_speed;

        [SerializableField("lifetime", "モブが消えるまでの時間"), TemporaryOptional, Obsolete]
        protected XorInt m_life;

        [SerializableField("actionRate", "エンストなどの発生確率")]
        protected XorInt m_actionRate;

        [SerializableField("zone", "1:どこでも,2:自分の街,3:他人の街,4:自分の島"), TemporaryOptional]
        protected XorInt m_zone;

        [SerializableField("mobMessages"), Optional]
        protected List<MobMessageModel> m_mobMessages;

        #region IStaticSerializable members
        static DicKey __m_type = new DicKey("type");
        static DicKey __m_theme = new DicKey("themeId");
        static DicKey __m_appearLevel = new DicKey("appearLevel");
        static DicKey __m_fileName = new DicKey("charaFileName");
        static DicKey __m_soundFile = new DicKey("soundFileName");
        static DicKey __m_faceFile = new DicKey("faceFileName");
        static DicKey __m_scale = new DicKey("scale");
        static DicKey __m_speed = new DicKey("speed");
        static DicKey __m_life = new DicKey("lifetime");
        static DicKey __m_actionRate = new DicKey("actionRate");
        static DicKey __m_zone = new DicKey("zone");
        static DicKey __m_mobMessages = new DicKey("mobMessages");
        static DicKey __m_id = new DicKey("id");
        static DicKey __m_compatibleVersion = new DicKey("v");

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot data = null;
            data = dic.Push(__m_type);
            m_type = (MobType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(MobType), data);
            dic.Pop();

            data = dic.Push(__m_theme);
            m_theme = data.isNull ? null : new ThemeDef.Ref(new XorInt(data.intValue, ctx));
            dic.Pop();

            data = dic.Push(__m_appearLevel);
            m_appearLevel = new XorInt(data.intValue, ctx);
            dic.Pop();

            data = dic.Push(__m_fileName);
            m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();

            if (dic.TryPush(__m_soundFile))
            {
                data = dic;
                m_soundFile = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            if (dic.TryPush(__m_faceFile))
            {
                data = dic;
                m_faceFile = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
                dic.Pop();
            }

            data = dic.Push(__m_scale);
            m_scale = new XorInt(data.intValue, ctx);
            dic.Pop();

            data = dic.Push(__m_speed);
            m_speed = new XorInt(data.intValue, ctx);
            dic.Pop();

            if (dic.TryPush(__m_life))
            {
                data = dic;
                m_life = new XorInt(data.intValue, ctx);
                dic.Pop();
            }

            data = dic.Push(__m_actionRate);
            m_actionRate = new XorInt(data.intValue, ctx);
            dic.Pop();

            if (dic.TryPush(__m_zone))
            {
                data = dic;
                m_zone = new XorInt(data.intValue, ctx);
                dic.Pop();
            }

            if (dic.TryPush(__m_mobMessages))
            {
                data = dic;
                if (data.isNull)
                {
                    m_mobMessages = null;
                }
                else
                {
                    int count = data.listCount;
                    m_mobMessages = new global::System.Collections.Generic.List<MobMessageModel>(count);
                    for (int i = 0; i < count; i++)
                    {
                        data.Push(i);
                        MobMessageModel val = (MobMessageModel)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(MobMessageModel), data);
                        data.Pop();
                        m_mobMessages.Add(val);
                    }
                }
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

        public MobType type { get { return m_type; } }
        public ThemeDef theme { get { return m_theme.Value; } }
        public bool isGachaMob { get { return theme.id != 1; } }

        public int appearLevel { get { return m_appearLevel; } }

        public string fileName { get {
            if ((string)m_fileName == CompanyDef.Bill.Value.secretaryMobModelName) 
            { 
                return Session.current.user.company.secretaryMobModelName; 
            } 
            return m_fileName;
            } }

        public string soundFile { get { return m_soundFile; } }

        public string faceFile { get
        {
            if ((string)m_faceFile == CompanyDef.Bill.Value.secretaryIconName)
            {
                return Session.current.user.company.secretaryIconName;
            }
            return m_faceFile;
        } }

        public int scale { get { return m_scale; } }

        /// <summary>
        /// モブの動作速度
        /// </summary>
        public int speed { get { return m_speed; } }

        public int life { get { return m_life; } set { m_life = value; } }
        public int actionRate { get { return m_actionRate; } }
        public int zone { get { return m_zone; } }
        public List<MobMessageModel> mobMessages { get { return m_mobMessages; } }
        #endregion

    }
}
#else
namespace President.Models.Defs
{
	public class MobDef : Def<MobDef>
	{
	}
}
#endif
