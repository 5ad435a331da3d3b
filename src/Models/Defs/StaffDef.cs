/*
 * Holds one specialist's static definition, which Deserialize fills from a keyed node tree, and
 * exposes it through read-only properties. Deserialize walks the tree with Push/Pop pairs, using
 * one cached DicKey per field. Required fields are read with Push; optional ones are read only
 * when TryPush succeeds, so absent keys keep their initial values. The sprite and effect-file
 * properties pick the zack variant only when the session user (or a given user) IsZachCompany and
 * that variant is non-empty, otherwise the bill variant. AllAssets gathers every asset location
 * that those choices and the useEffects list resolve to.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
    /// <summary>
    /// Each SerializableField key below is repeated as a DicKey string further down, and
    /// Deserialize reads by the DicKey copy; the two are matched by text only.
    /// </summary>
    [Describe("プロフェッショナルの定義")]
    [StaticSerializable]
    public class StaffDef : Def<StaffDef>, IStaticSerializable
    {
        [SerializableField("name", "スペシャリストの名前")]
        protected TranslateModel m_name;
        [SerializableField("effectColor", "演出色指定")]
        protected ColorModel m_effectColor;
        [SerializableField("moveType", "演出動作種別")]
        protected XorInt m_moveType;
        [SerializableField("designType", "演出模様種別")]
        protected XorInt m_designType;
        [SerializableField("effectFileName_bill", "演出用バストアップスプライト名")]
        private TranslateModel m_effectFileNameBill;
        [SerializableField("effectFileName_zack", "演出用バストアップスプライト名")]
        private TranslateModel m_effectFileNameZack;
        [SerializableField("charaFileName_bill", "スプライト名")]
        private TranslateModel m_imageBill;
        [SerializableField("charaFileName_zack", "スプライト名")]
        private TranslateModel m_imageZack;
        [Optional]
        [SerializableField("useBuildingEffect", "スキル使用建物エフェクトファイル名（廃止予定）")]
        protected TranslateModel m_useBuildingEffect;
        [Optional]
        [SerializableField("targetBuildingEffect", "スキル対象建物エフェクトファイル名（廃止予定）")]
        protected TranslateModel m_targetBuildingEffect;
        [Optional]
        [SerializableField("useEffects", "スキル使用時に再生されるエフェクトファイル名配列（名前によって挙動を調整する）")]
        protected List<string> m_useEffects;
        [Optional]
        [SerializableField("notInvokableMessages", "発動できなかったときの警告文")]
        protected List<TranslateModel> m_notInvokableMessages;
        [Optional]
        [SerializableField("collectCoins", "コイン回収演出（建物ごと）")]
        protected List<StaffEffectCollectCoin> m_collectCoins;
        [Optional]
        [SerializableField("countCoin", "コイン集計演出")]
        protected StaffEffectTotalCollectCoin m_countCoin;
        /// <summary>
        /// Stays 1 when the key is absent, because Deserialize overwrites it only after TryPush
        /// succeeds.
        /// </summary>
        [Optional]
        [SerializableField("coinCountMin", "コインを分ける最小の数")]
        protected XorInt m_coinCountMin = 1;

        /// <summary>
        /// Static, so every instance and every Deserialize call share the same key objects instead
        /// of building new ones per read.
        /// </summary>
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_effectColor = new DicKey("effectColor");
        private static DicKey __m_moveType = new DicKey("moveType");
        private static DicKey __m_designType = new DicKey("designType");
        private static DicKey __m_effectFileNameBill = new DicKey("effectFileName_bill");
        private static DicKey __m_effectFileNameZack = new DicKey("effectFileName_zack");
        private static DicKey __m_imageBill = new DicKey("charaFileName_bill");
        private static DicKey __m_imageZack = new DicKey("charaFileName_zack");
        private static DicKey __m_useBuildingEffect = new DicKey("useBuildingEffect");
        private static DicKey __m_targetBuildingEffect = new DicKey("targetBuildingEffect");
        private static DicKey __m_useEffects = new DicKey("useEffects");
        private static DicKey __m_notInvokableMessages = new DicKey("notInvokableMessages");
        private static DicKey __m_collectCoins = new DicKey("collectCoins");
        private static DicKey __m_countCoin = new DicKey("countCoin");
        private static DicKey __m_coinCountMin = new DicKey("coinCountMin");
        /// <summary>
        /// m_id and m_compatibleVersion are not declared in this class; Deserialize assigns them on
        /// the Def&lt;StaffDef&gt; base.
        /// </summary>
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");

        /// <summary>
        /// Every Push moves dic into a child node and must be matched by a Pop before the next key,
        /// because later Pushes resolve against dic's current position. Skipping a Pop would make
        /// every following key resolve inside the wrong node.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
            IDeserializationRoot node;
            node = dic.Push(__m_name);
            m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
            dic.Pop();
            node = dic.Push(__m_effectColor);
            m_effectColor = (ColorModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ColorModel), node);
            dic.Pop();
            node = dic.Push(__m_moveType);
            m_moveType = new XorInt(node.intValue, ctx);
            dic.Pop();
            node = dic.Push(__m_designType);
            m_designType = new XorInt(node.intValue, ctx);
            dic.Pop();
            node = dic.Push(__m_effectFileNameBill);
            m_effectFileNameBill = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
            dic.Pop();
            node = dic.Push(__m_effectFileNameZack);
            m_effectFileNameZack = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
            dic.Pop();
            node = dic.Push(__m_imageBill);
            m_imageBill = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
            dic.Pop();
            node = dic.Push(__m_imageZack);
            m_imageZack = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), node);
            dic.Pop();
            // After a successful TryPush, dic itself sits on the child, so dic rather than node is
            // handed to the deserializer.
            if (dic.TryPush(__m_useBuildingEffect)) {
                m_useBuildingEffect = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), dic);
                dic.Pop();
            }
            if (dic.TryPush(__m_targetBuildingEffect)) {
                m_targetBuildingEffect = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), dic);
                dic.Pop();
            }
            if (dic.TryPush(__m_useEffects)) {
                // An explicit null value clears the list, while a missing key leaves the field as
                // it was.
                if (dic.isNull) {
                    m_useEffects = null;
                } else {
                    // The list is presized to listCount and filled by pushing each integer index
                    // in turn; a three-item array pushes 0, 1 and 2, and each is popped before the
                    // next.
                    int count = dic.listCount;
                    m_useEffects = new List<string>(count);
                    for (int index = 0; index < count; index++) {
                        dic.Push(index);
                        // Plain string nodes are read directly; any other node goes through the
                        // general deserializer and is cast to string.
                        string effect = dic.isString ? dic.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), dic);
                        dic.Pop();
                        m_useEffects.Add(effect);
                    }
                }
                dic.Pop();
            }
            if (dic.TryPush(__m_notInvokableMessages)) {
                if (dic.isNull) {
                    m_notInvokableMessages = null;
                } else {
                    int count = dic.listCount;
                    m_notInvokableMessages = new List<TranslateModel>(count);
                    for (int index = 0; index < count; index++) {
                        dic.Push(index);
                        TranslateModel message = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), dic);
                        dic.Pop();
                        m_notInvokableMessages.Add(message);
                    }
                }
                dic.Pop();
            }
            if (dic.TryPush(__m_collectCoins)) {
                if (dic.isNull) {
                    m_collectCoins = null;
                } else {
                    int count = dic.listCount;
                    m_collectCoins = new List<StaffEffectCollectCoin>(count);
                    for (int index = 0; index < count; index++) {
                        dic.Push(index);
                        // Items are built through DeserializeImpl with the element type, so
                        // StaffEffectCollectCoin is read the generic way rather than through
                        // DeserializeIObjSerializable.
                        m_collectCoins.Add((StaffEffectCollectCoin)ObjSerializer.DeserializeImpl(ctx, typeof(StaffEffectCollectCoin), dic));
                        dic.Pop();
                    }
                }
                dic.Pop();
            }
            if (dic.TryPush(__m_countCoin)) {
                // Left null when the key is absent; the countCoin property then supplies a default
                // instance.
                m_countCoin = (StaffEffectTotalCollectCoin)ObjSerializer.DeserializeImpl(ctx, typeof(StaffEffectTotalCollectCoin), dic);
                dic.Pop();
            }
            if (dic.TryPush(__m_coinCountMin)) {
                m_coinCountMin = new XorInt(dic.intValue, ctx);
                dic.Pop();
            }
            // id is required and is read only after all the optional fields have been consumed.
            node = dic.Push(__m_id);
            m_id = new XorInt(node.intValue, ctx);
            dic.Pop();
            // The version key is optional, so data without "v" keeps whatever m_compatibleVersion
            // already held.
            if (dic.TryPush(__m_compatibleVersion)) {
                m_compatibleVersion = new XorInt(dic.intValue, ctx);
                dic.Pop();
            }
        }

        /// <summary>
        /// The XorInt and TranslateModel fields are converted back to plain values by casts on each
        /// read.
        /// </summary>
        public string name { get { return (string)m_name; } }
        public ColorModel effectColor { get { return m_effectColor; } }
        public int moveType { get { return (int)m_moveType; } }
        public int designType { get { return (int)m_designType; } }
        /// <summary>
        /// With a user whose IsZachCompany is true but an empty m_effectFileNameZack, this falls
        /// back to m_effectFileNameBill. When userNotNull is false, the bill name is used and
        /// Session.current.user is never touched.
        /// </summary>
        public string effectFileName { get { return (Session.userNotNull() && Session.current.user.IsZachCompany() && !string.IsNullOrEmpty((string)m_effectFileNameZack)) ? (string)m_effectFileNameZack : (string)m_effectFileNameBill; } }
        public SpriteRepresentation image { get { return (Session.userNotNull() && Session.current.user.IsZachCompany() && !string.IsNullOrEmpty((string)m_imageZack)) ? SpriteRepresentation.Specialist((string)m_imageZack) : SpriteRepresentation.Specialist((string)m_imageBill); } }
        /// <summary>
        /// Same choice as image, but for a caller-supplied user instead of the session; a null user
        /// is treated as not IsZachCompany.
        /// </summary>
        public SpriteRepresentation GetImage(UserModel user) { return (user != null && user.IsZachCompany() && !string.IsNullOrEmpty((string)m_imageZack)) ? SpriteRepresentation.Specialist((string)m_imageZack) : SpriteRepresentation.Specialist((string)m_imageBill); }
        /// <summary>
        /// Built from effectFileName, so it follows the same session-based choice between the two
        /// effect file names.
        /// </summary>
        public SpriteRepresentation tallImage { get { return SpriteRepresentation.SpecialistFull(effectFileName); } }
        /// <summary>
        /// Lazily yields the effect prefabs first, then the portrait and full-length sprite
        /// locations. Each enumeration re-reads the session, so the sprite entries can differ if
        /// the user changes between enumerations.
        /// </summary>
        public IEnumerable<AssetLocation> AllAssets { get {
                foreach (var ef  in EffectsLocation) {
                    yield return ef;
                }
                yield return image.location;
                yield return tallImage.location;
                yield return SpriteRepresentation.SpecialistFull(effectFileName).location;
        } }
        public string useBuildingEffect { get { return (string)m_useBuildingEffect; } }
        public string targetBuildingEffect { get { return (string)m_targetBuildingEffect; } }
        /// <summary>
        /// Returns a new empty list when the field is null, so additions to that returned list are
        /// not kept on the definition.
        /// </summary>
        public List<string> useEffects { get {
                return m_useEffects ?? new List<string>();
            } }
        public IEnumerable<AssetLocation> EffectsLocation { get {
            if (useEffects == null) yield break;
            foreach (var ef in useEffects) {
                // Each effect name is loaded from the Effects prefab bundle at HIGH priority.
                yield return AssetLocation.PrefabBundle("Effects", ef, LoadingPriority.HIGH);
            }
        } }
        /// <summary>
        /// Without loaded messages, this returns a fresh one-item list holding the default warning.
        /// Otherwise each TranslateModel is reduced to its Value, in stored order.
        /// </summary>
        /// <summary>
        /// The coins flying from each target building, in order; null when the data has none.
        /// </summary>
        public List<StaffEffectCollectCoin> collectCoins { get { return m_collectCoins; } }
        /// <summary>
        /// The coin counter; the plain one when the data has none.
        /// </summary>
        public StaffEffectTotalCollectCoin countCoin { get { return m_countCoin ?? (m_countCoin = new StaffEffectTotalCollectCoin()); } }
        /// <summary>
        /// The coins a building's income is split into, at least one.
        /// </summary>
        public int coinCountMin { get { return System.Math.Max(1, (int)m_coinCountMin); } }
        /// <summary>
        /// Both branches build a new list on every call, so callers may modify the result without
        /// changing the stored messages.
        /// </summary>
        public List<string> notInvokableMessages { get { return (m_notInvokableMessages == null) ? new List<string>(new string[] { "発動できない" }) : m_notInvokableMessages.Select(x => x.Value).ToList<string>(); } }
    }
}
