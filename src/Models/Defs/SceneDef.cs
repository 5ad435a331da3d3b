/*
 * Defines tutorial scenes. Each SceneDef carries rewards, start conditions and an optional
 * instruction file name, and that file name is also its lookup name. SceneIndexer maps the name to
 * the def for SceneDef.Get. The extension methods decide whether a scene is finished for a user,
 * whether its conditions hold and whether it may run in the current city. TryUnlockScene walks a
 * user's scene references, starting instruction scenes through a START_TUTORIAL event and
 * finishing scenes without instructions at once. It emits FINISH_SCENE events for the finished
 * scenes after the loop ends.
 */
using System.Collections.Generic;
using System.Linq;
using President.Tutorial;

namespace President.Models.Defs
{
    /// <summary>
    /// Tutorial Def.
    /// </summary>
    [StaticSerializable("Scene", Compress = true)]
    public class SceneDef : Def<SceneDef>, IValidatable, IStaticSerializable
    {
        /// <summary>
        /// シーンクリア報酬
        /// </summary>
        [SerializableField("rewards"), Optional]
        protected List<Reward> m_rewards = new List<Reward>();

        /// <summary>
        /// シーン開始条件
        /// </summary>
        [OptionalAttribute, SerializableField("triggers")]
        protected List<TargetUserCondtion> m_conditions = new List<TargetUserCondtion>();

        /// <summary>
        /// テキストファイルの名前
        /// </summary>
        [SerializableField("fileName"), Optional]
        protected TranslateModel m_fileName;

        /// <summary>
        /// Gets the rewards.
        /// </summary>
        public List<Reward> rewards
        {
            get { return m_rewards; }
        }

        /// <summary>
        /// Gets the Conditions.
        /// </summary>
        public List<TargetUserCondtion> conditions
        {
            get { return m_conditions; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string name
        {
            // The name comes from the file name through TranslateModel's string conversion. A
            // scene without a file name therefore has no name and is not indexed.
            get { return m_fileName; }
        }

        /// <summary>
        /// 表示するシーンがあるかどうか
        /// </summary>
        public bool haveInstructions
        {
            get
            {
                // False when no file name was loaded; TryUnlockScene then finishes the scene
                // directly instead of starting a tutorial.
                return !string.IsNullOrEmpty(m_fileName);
            }
        }

        /// <summary>
        /// 指定されたシナリオ
        /// </summary>
        public Instructions instructions
        {
            // Asks SerializableAsset for the asset named by the file name each time the property
            // is read.
            get { return SerializableAsset<Instructions>.Get(m_fileName); }
        }

        /// <summary>
        /// Gets the Game data by serialized id.
        /// </summary>
        /// <param name="name">Serialized nam.</param>
        /// <returns>Game data.</returns>
        public static SceneDef Get(string name)
        {
            // Returns null when no scene with this name has been added.
            return Def<SceneDef>.Indexer<SceneIndexer>().Get(name);
        }

        /// <summary>
        /// Validates data of Def.
        /// </summary>
        void IValidatable.Validate()
        {
        }

        /// <summary>
        /// For the optional lists, an absent key leaves the field as its initial empty list. A key
        /// that is present but null sets the field to null, which IsValidCondition treats as having
        /// no conditions.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot child;
            if (dic.TryPush(m_rewards_scr_i))
            {
                child = dic;
                if (child.isNull)
                {
                    m_rewards = null;
                }
                else
                {
                    int arrayLength = child.listCount;
                    m_rewards = new List<Reward>(arrayLength);
                    for (int i = 0; i < arrayLength; ++i)
                    {
                        // Each item is read by pushing its index and popping back before the next,
                        // which keeps the serialized order.
                        child.Push(i);
                        Reward listItem = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), child);
                        child.Pop();
                        m_rewards.Add(listItem);
                    }
                }

                dic.Pop();
            }

            if (dic.TryPush(m_conditions_scr_i))
            {
                child = dic;
                if (child.isNull)
                {
                    m_conditions = null;
                }
                else
                {
                    int arrayLength = child.listCount;
                    m_conditions = new List<TargetUserCondtion>(arrayLength);
                    for (int i = 0; i < arrayLength; ++i)
                    {
                        child.Push(i);
                        TargetUserCondtion listItem = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), child);
                        child.Pop();
                        m_conditions.Add(listItem);
                    }
                }

                dic.Pop();
            }

            // When there is no file name, m_fileName stays null, so the scene has no name and no
            // instructions.
            if (dic.TryPush(m_fileName_scr_i))
            {
                child = dic;
                m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), child);
                dic.Pop();
            }

            child = dic.Push(m_id_scr_i);
            m_id = new XorInt(child.intValue, ctx);
            dic.Pop();
            // The version key "v" is optional, while "id" above is required.
            if (dic.TryPush(m_compatibleVersion_scr_i))
            {
                child = dic;
                m_compatibleVersion = new XorInt(child.intValue, ctx);
                dic.Pop();
            }
        }

        private static DicKey m_rewards_scr_i = new DicKey("rewards");
        private static DicKey m_conditions_scr_i = new DicKey("triggers");
        private static DicKey m_fileName_scr_i = new DicKey("fileName");

        private static DicKey m_id_scr_i = new DicKey("id");
        private static DicKey m_compatibleVersion_scr_i = new DicKey("v");
    }

    /// <summary>
    /// シーンを参照するためのインデクサ.
    /// </summary>
    public class SceneIndexer : Indexer<SceneDef>
    {
        /// <summary>
        /// シーン名をキーとした辞書
        /// ゲーム起動後は参照のみでOK
        /// </summary>
        private Dictionary<string, object> m_dic = new Dictionary<string, object>();

        public SceneDef Get(string name)
        {
            object obj = null;
            // A missing name leaves obj null, so Get returns null.
            this.m_dic.TryGetValue(name, out obj);
            return obj as SceneDef;
        }

        public override void OnAddElement(SceneDef o)
        {
            // Scenes without a name are skipped. A later scene with the same name replaces the
            // earlier entry.
            if (!string.IsNullOrEmpty(o.name))
            {
                this.m_dic[o.name] = o;
            }
        }

        public override void OnRemoveElement(SceneDef o)
        {
            if (!string.IsNullOrEmpty(o.name))
            {
                // Removes the entry stored under this name, whichever def it points to.
                this.m_dic.Remove(o.name);
            }
        }
    }

    /// <summary>
    /// シーン拡張メソッドたち.
    /// </summary>
    public static class SceneDefExtensions
    {
        /// <summary>
        /// 対象のロガー
        /// </summary>
        private static Logger logger = new Logger("def.scene.extensitons");

        public static bool IsFinish(this SceneDef scene, UserModel user)
        {
            // With no scene list, the user counts as not having finished any scene.
            if (user.scenes == null)
            {
                return false;
            }

            // Returns true only when no entry in user.scenes has this scene's id; an empty list
            // makes every scene count as finished.
            return user.scenes.All(x => x.id != scene.id);
        }

        public static bool IsValidCondition(this List<TargetUserCondtion> conditions, UserModel user)
        {
            // A null or empty list counts as satisfied; otherwise every condition must pass
            // IsValidWithoutProgress.
            return conditions == null || conditions.All(cond => cond.IsValidWithoutProgress(user));
        }

        public static bool IsValidScene(this Session session, SceneDef scene)
        {
            // Scenes may always run in the user's own city; elsewhere only scenes with at least
            // one IsOtherCityCondition are allowed.
            if (!session.isMyCity)
            {
                if (scene.conditions == null || !scene.conditions.Any(y => y is IsOtherCityCondition))
                {
                    return false;
                }
            }

            return true;
        }

        public static void Remove(this List<Def<SceneDef>.Ref> scenes, SceneDef scene)
        {
            // Removes every reference with the scene's id, so duplicate references are all
            // removed.
            scenes.RemoveAll((x) => x.id == scene.id);
        }

        /// <summary>
        /// 解除条件を満たしているシーンを解除しにいく.
        /// </summary>
        /// <param name="scenes">解除対象のシーンリスト</param>
        /// <param name="user">解除するユーザ</param>
        public static void TryUnlockScene(this List<Def<SceneDef>.Ref> scenes, UserModel user)
        {
            // チュートリアルが終わっているかに関わらず、
            // チュートリアル以外の解除条件は先読みしておく
            var finishScene = new List<SceneDef>();
            // Iterates over a copy of the list, so changes to scenes during the loop cannot break
            // enumeration. Scenes that are already executing or whose conditions fail are skipped.
            // Null conditions pass, because IsValidCondition is an extension method that accepts a
            // null list.
            foreach (var scene in scenes.ToArray().Where(scene => scene.Value.conditions.IsValidCondition(user) && !user.executingScenes.Contains(scene.id)))
            {
                if (scene.Value.haveInstructions)
                {
                    // An instruction scene blocked by the current city is left in place, so a
                    // later call can try it again.
                    if (!Session.current.IsValidScene(scene.Value))
                    {
                        continue;
                    }

                    // Marking the scene as executing before emitting the event keeps the next call
                    // from starting it again.
                    user.executingScenes.Add(scene.id);
                    user.Emit(UserModel.EventType.START_TUTORIAL, scene.Value);
                }
                else
                {
                    // Scenes without instructions finish immediately, but their FINISH_SCENE
                    // events are held back until the loop ends.
                    user.SceneFinish(scene.Value);
                    finishScene.Add(scene.Value);
                }
            }

            foreach (var item in finishScene)
            {
                // These events fire only after every scene in this pass has been handled.
                user.Emit(UserModel.EventType.FINISH_SCENE, item);
            }
        }
    }
}
