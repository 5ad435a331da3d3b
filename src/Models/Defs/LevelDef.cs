/*
 * Defines an owner level record. It holds the people needed for the level, a mob count, an
 * optional person id, a mission, two messages, optional rewards, and voice and animation file
 * names. Deserialize fills each field in a fixed key order and skips the optional person, rewards
 * and version keys when they are absent. Properties expose the stored values as plain ints and
 * strings, and voice adds a prefix chosen from the current session's user. Through LevelDefBase,
 * GetValue (the id) sets the order, and GetTargetValue is the people count. The extension class
 * gives callers null-tolerant access.
 */
namespace President.Models.Defs
{
    using System.Collections.Generic;


    /// <summary>
    ///     経営者レベル定義です
    /// </summary>
    [StaticSerializable]
    public class LevelDef : LevelDefBase<LevelDef>, IStaticSerializable
    {
        [SerializableField("totalPeople")]
        private XorInt m_people;

        [SerializableField("mobCount")]
        private XorInt m_mobCount;

        /// <summary>
        /// Optional key. When it is absent, Deserialize leaves this field unassigned.
        /// </summary>
        [SerializableField("personId")]
        [Optional]
        private XorInt m_person;

        [SerializableField("missionId")]
        private XorInt m_missionId;

        [SerializableField("message")]
        private TranslateModel m_message;

        [SerializableField("message2")]
        private TranslateModel m_messageByLucy;

        /// <summary>
        /// Optional, and it may also be stored as null. The rewards property hides both cases
        /// behind an empty list.
        /// </summary>
        [SerializableField("rewards")]
        [Optional]
        protected List<Reward> m_rewards;

        [SerializableField("voiceFileName", "ペニーの声")]
        private TranslateModel m_voice;

        [SerializableField("faceAnimationFileName", "ペニーのフェイスモーション")]
        private TranslateModel m_faceAnim;

        [SerializableField("bodyAnimationFileName", "ペニーのボディーモーション")]
        private TranslateModel m_bodyAnim;

        #region Dictionaryキー

        // ReSharper disable InconsistentNaming
        static DicKey __m_people = new DicKey("totalPeople");
        static DicKey __m_mobCount = new DicKey("mobCount");
        static DicKey __m_person = new DicKey("personId");
        static DicKey __m_missionId = new DicKey("missionId");
        static DicKey __m_message = new DicKey("message");
        static DicKey __m_messageByLucy = new DicKey("message2");
        static DicKey __m_rewards = new DicKey("rewards");
        static DicKey __m_voice = new DicKey("voiceFileName");
        static DicKey __m_faceAnim = new DicKey("faceAnimationFileName");
        static DicKey __m_bodyAnim = new DicKey("bodyAnimationFileName");
        static DicKey __m_id = new DicKey("id");
        static DicKey __m_compatibleVersion = new DicKey("v"); 
        // ReSharper restore InconsistentNaming

        #endregion Dictionaryキー

        #region インターフェース実装

        /// <summary>
        ///     ロード
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dic"></param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {

            IDeserializationRoot i_root = null;

            i_root = dic.Push(__m_people);
            this.m_people = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            i_root = dic.Push(__m_mobCount);
            this.m_mobCount = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            // personId may be missing from the data, so it is read only when present.
            if (dic.TryPush(__m_person))
            {
                i_root = dic;
                this.m_person = new XorInt(i_root.intValue, ctx);
                dic.Pop();
            }

            i_root = dic.Push(__m_missionId);
            this.m_missionId = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            i_root = dic.Push(__m_message);
            this.m_message = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            i_root = dic.Push(__m_messageByLucy);
            this.m_messageByLucy = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            // When the rewards key exists but holds null, the list stays null. Otherwise each
            // element is read by pushing its index, deserializing a Reward and popping, so the
            // cursor returns to the list before the next item.
            if (dic.TryPush(__m_rewards))
            {
                i_root = dic;
                var i_rootR = i_root;
                if (i_rootR.isNull)
                {
                    this.m_rewards = null;
                }
                else
                {
                    var i_count = i_rootR.listCount;
                    // Capacity comes from listCount, so a zero count yields an empty, non-null
                    // list.
                    this.m_rewards = new List<Reward>(i_count);
                    for (var i = 0; i < i_count; i++)
                    {
                        i_rootR.Push(i);
                        Reward item;
                        item = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), i_rootR);
                        i_rootR.Pop();
                        this.m_rewards.Add(item);
                    }
                }

                dic.Pop();
            }

            i_root = dic.Push(__m_voice);
            this.m_voice = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            i_root = dic.Push(__m_faceAnim);
            this.m_faceAnim = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            i_root = dic.Push(__m_bodyAnim);
            this.m_bodyAnim = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), i_root);
            dic.Pop();

            i_root = dic.Push(__m_id);
            this.m_id = new XorInt(i_root.intValue, ctx);
            dic.Pop();

            if (dic.TryPush(__m_compatibleVersion))
            {
                i_root = dic;
                this.m_compatibleVersion = new XorInt(i_root.intValue, ctx);
                dic.Pop();
            }
        }
        #endregion インターフェース実装

        #region プロパティ

        /// <summary>
        ///     値。本来はidと同じ
        /// </summary>
        public int value { get { return this.id; } }
        /// <summary>
        /// GetValue is the id, so the &lt; and &gt; operators and the index position all follow
        /// ids.
        /// </summary>
        public override int GetValue() { return this.value; }

        /// <summary>
        ///     必要人数
        /// </summary>
        public int people
        {
            get
            {
                return this.m_people;
            }
        }

        /// <summary>
        ///     モブ人口
        /// </summary>
        public int mobCount
        {
            get { return this.m_mobCount; }
        }

        /// <summary>
        ///     絵ファイル
        /// </summary>
        public int person
        {
            get { return m_person; }
        }

        /// <summary>
        ///     ミッションID
        /// </summary>
        public int missionId
        {
            // The stored XorInt is cast to int explicitly here, while the other properties rely on
            // implicit conversion.
            get { return (int)this.m_missionId; }
        }

        /// <summary>
        ///     メッセージ
        /// </summary>
        public string message
        {
            // The TranslateModel is converted implicitly to a string.
            get { return m_message; }
        }

        public string messageByLucy
        {
            get { return m_messageByLucy; }
        }

        /// <summary>
        ///     報酬
        /// </summary>
        public List<Reward> rewards
        {
            // A fresh empty list is returned each time m_rewards is null, so adding to it does not
            // change the definition.
            get { return this.m_rewards ?? new List<Reward>(); }
        }

        public string voice
        {
            // The stored voice file name gets one of two fixed prefixes, chosen by whether the
            // current session user passes IsBillCompany. Session.current and its user must be set
            // before this is read.
            get { return (Session.current.user.IsBillCompany() ? "pa_pe_" : "pa_lu_") + m_voice; }
        }

        public string faceAnim
        {
            get { return m_faceAnim; }
        }

        public string bodyAnim
        {
            get { return m_bodyAnim; }
        }

        /// <summary>
        /// A constant 1 that does not depend on the loaded data.
        /// </summary>
        public int increasePerSec { get { return 1; } }

        /// <summary>
        ///     環境
        /// </summary>
        public int environment { get { return 1; } }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// A level's target value is the number of people it requires; a level that needs 50 people
        /// returns 50.
        /// </summary>
        public override int GetTargetValue()
        {
            return this.people;
        }

        #endregion メソッド

        /// <summary>
        /// Both operators compare ids and dereference both operands, so neither operand may be
        /// null.
        /// </summary>
        public static bool operator <(LevelDef a, LevelDef b) { return (a.GetValue() < b.GetValue()); }
        public static bool operator >(LevelDef a, LevelDef b) { return (a.GetValue() > b.GetValue()); }
    }

    static internal class LevelDefExtensions
    {
        /// <summary>
        /// Reads through SafeValue, then applies the null rule below.
        /// </summary>
        public static int GetPeople(this Def<LevelDef>.Ref level) { return GetPeople(level.SafeValue); }
        public static int GetPeople(this LevelDef level)
        {
            // A missing level counts as zero people, so callers can compare against a level that
            // has not been set.
            if (level == null)
            {
                return 0;
            }
            else
            {
                return level.people;
            }
        }
        public static int GetValue(this LevelDef level)
        {
            // Null gives 0 instead of throwing; otherwise the result is the level's id-based
            // value.
            if (level == null)
            {
                return 0;
            }
            else
            {
                return level.value;
            }
        }
    }
}
