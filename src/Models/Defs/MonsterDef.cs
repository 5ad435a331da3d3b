#if !UNITY_IPHONE || UNITY_EDITOR || PRESIDENT_SERVER_DLL
using UnityEngine;
using System.Collections.Generic;

namespace President.Models.Defs
{
    [StaticSerializable]
    public class MonsterDef : Def<MonsterDef>, IStaticSerializable
    {
        [SerializableField("targetType", "対象の建物type")]
        private BuildingTypeDef.Ref m_targetType;

        [SerializableField("name", "怪獣名")]
        private TranslateModel m_name;

        [SerializableField("shape", "怪獣のサイズ")]
        private int[] m_shape;

        [SerializableField("description", "怪獣説明")]
        private TranslateModel m_description;

        [SerializableField("hp", "HP")]
        private XorInt m_hp;

        [SerializableField("speed", "歩行スピード")]
        protected ScalableTimeSpan m_speed;

        [SerializableField("time", "滞在時間")]
        protected System.DateTime m_time;

        [SerializableField("filePath", "アセットのパス")]
        protected TranslateModel m_filePath;

        [SerializableField("defenseRewards", "防衛報酬")]
        protected List<Reward> m_defenseRewards;

        [SerializableField("supportRewards", "協力報酬")]
        protected List<Reward> m_supportRewards;

        [SerializableField("destructionTime", "破壊までにかかる時間")]
        protected ScalableTimeSpan m_destructionTime;

        #region IStaticSerializable members
        static DicKey __m_targetType = new DicKey("targetType");
        static DicKey __m_name = new DicKey("name");
        static DicKey __m_shape = new DicKey("shape");
        static DicKey __m_description = new DicKey("description");
        static DicKey __m_hp = new DicKey("hp");
        static DicKey __m_speed = new DicKey("speed");
        static DicKey __m_time = new DicKey("time");
        static DicKey __m_filePath = new DicKey("filePath");
        static DicKey __m_defenseRewards = new DicKey("defenseRewards");
        static DicKey __m_supportRewards = new DicKey("supportRewards");
        static DicKey __m_destructionTime = new DicKey("destructionTime");
        static DicKey __m_id = new DicKey("id");
        static DicKey __m_compatibleVersion = new DicKey("v");

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot data = null;
            data = dic.Push(__m_targetType);
            m_targetType = data.isNull ? null : new BuildingTypeDef.Ref(new XorInt(data.intValue, ctx));
            dic.Pop();

            data = dic.Push(__m_name);
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();

            data = dic.Push(__m_shape);
            if (!data.isList)
            {
                m_shape = null;
            }
            else
            {
                m_shape = new int[data.listCount];
                for (int i = 0; i < m_shape.Length; i++)
                {
                    data.Push(i);
                    int val = data.intValue;
                    data.Pop();
                    m_shape[i] = val;
                }
            }
            dic.Pop();
            data = dic.Push(__m_description);
            m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();

            data = dic.Push(__m_hp);
            m_hp = new XorInt(data.intValue, ctx);
            dic.Pop();

            data = dic.Push(__m_speed);
            m_speed = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), data);
            dic.Pop();

            data = dic.Push(__m_time);
            m_time = (System.DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(System.DateTime), data);
            dic.Pop();

            data = dic.Push(__m_filePath);
            m_filePath = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), data);
            dic.Pop();

            data = dic.Push(__m_defenseRewards);
            if (data.isNull)
            {
                m_defenseRewards = null;
            }
            else
            {
                int count = data.listCount;
                m_defenseRewards = new global::System.Collections.Generic.List<Reward>(count);
                for (int i = 0; i < count; i++)
                {
                    data.Push(i);
                    Reward val = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), data);
                    data.Pop();
                    m_defenseRewards.Add(val);
                }
            }
            dic.Pop();

            data = dic.Push(__m_supportRewards);
            if (data.isNull)
            {
                m_supportRewards = null;
            }
            else
            {
                int count = data.listCount;
                m_supportRewards = new global::System.Collections.Generic.List<Reward>(count);
                for (int i = 0; i < count; i++)
                {
                    data.Push(i);
                    Reward val = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), data);
                    data.Pop();
                    m_supportRewards.Add(val);
                }
            }
            dic.Pop();

            data = dic.Push(__m_destructionTime);
            m_destructionTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), data);
            dic.Pop();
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

        public BuildingTypeDef targetType { get { return m_targetType.Value; } }
        public string name { get { return m_name; } }
        public Vector2 shape { get { return new Vector2(m_shape[0], m_shape[1]); } }
        public string description { get { return m_description; } }
        public int hp { get { return m_hp; } }
        public ScalableTimeSpan speed { get { return m_speed; } }
        public System.DateTime time { get { return m_time; } }
        public string filePath { get { return m_filePath; } }
        public List<Reward> defenseRewards { get { return m_defenseRewards; } }
        public List<Reward> supportRewards { get { return m_supportRewards; } }
        public ScalableTimeSpan destructionTime { get { return m_destructionTime; } }
    }
}
#else
namespace President.Models.Defs
{
    public class MonsterDef : Def<MonsterDef>
    {
    }
}
#endif
