/*
 * Gates game UI elements behind mission completion and tutorial progress. Each OpenUITriggerDef
 * pairs one UI behaviour with the mission that unlocks it. GameUIElementIndexer keeps those defs
 * in an array slot per behaviour, so OpenUITriggerDef.Get finds one without searching.
 * IsUnlockGUIElement combines that lookup with the session's lock list, the tutorial checks in
 * IsClearedTutorial and the user's mission state. Once the mission is completed it removes the
 * behaviour from the session lock list. The scenes used by the tutorial checks are looked up by
 * name and cached in static fields after the first successful lookup.
 */
using System.Collections.Generic;
using System.Linq;
using President.Tutorial;

namespace President.Models.Defs
{
    /// <summary>
    /// Defines the def for OpenUITrigger.
    /// </summary>
    [StaticSerializable("OpenUITrigger", NeedValidation = false, Compress = true)]
    public class OpenUITriggerDef : Def<OpenUITriggerDef>, IStaticSerializable
    {
        /// <summary>
        /// ロックを解除するクエストのIndex.
        /// </summary>
        [SerializableField("missionId", description: "解放するためのクエストId")]
        protected Def<MissionDef>.Ref m_missionId;

        /// <summary>
        /// 開放対象の GameUIElement.Behaviour.
        /// </summary>
        [SerializableField("type", description: "ロックするUI")]
        protected GameUIElement.Behaviour m_lockUI;

        /// <summary>
        /// Keys that Deserialize reads for this def's own fields; the locked UI behaviour is stored
        /// under "type".
        /// </summary>
        private static DicKey m_missionId_scr_i = new DicKey("missionId");
        private static DicKey m_lockUI_scr_i = new DicKey("type");

        /// <summary>
        /// Keys for the base def fields: "id" is required and "v" is optional.
        /// </summary>
        private static DicKey m_id_scr_i = new DicKey("id");
        private static DicKey m_compatibleVersion_scr_i = new DicKey("v");

        /// <summary>
        /// Gets the m_missionId.
        /// </summary>
        public MissionDef missionId
        {
            // Null when no mission was serialized; otherwise the reference is resolved to its
            // MissionDef.
            get { return m_missionId != null ? m_missionId.Value : null; }
        }

        /// <summary>
        /// Gets the m_LockUI.
        /// </summary>
        public GameUIElement.Behaviour lockUI
        {
            get { return m_lockUI; }
        }

        /// <summary>
        /// 開放対象の OpenUITriggerDef を取得.
        /// </summary>
        /// <param name="index">対象のGameUIElement.Behaviour.</param>
        /// <returns>対象のOpenUITriggerDef.</returns>
        public static OpenUITriggerDef Get(GameUIElement.Behaviour index)
        {
            // Returns null when no def for this behaviour has been added to the indexer.
            return Def<OpenUITriggerDef>.Indexer<GameUIElementIndexer>().Get(index);
        }

        /// <summary>
        /// Reads fields in a fixed order by pushing each key, reading the child node and popping
        /// back to the def's node. Every Push must be paired with a Pop, or later keys are read
        /// from the wrong level.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot child;
            child = dic.Push(m_missionId_scr_i);
            // A null mission value leaves m_missionId null. IsUnlockGUIElement then finds no
            // mission model, so the element stays locked for as long as it is in the session lock
            // list.
            m_missionId = !child.isNull ? new Def<MissionDef>.Ref(new XorInt(child.intValue, ctx)) : null;
            dic.Pop();

            child = dic.Push(m_lockUI_scr_i);
            m_lockUI = (GameUIElement.Behaviour)(int)ObjSerializer.DeserializeEnum(ctx, typeof(GameUIElement.Behaviour), child);
            dic.Pop();

            child = dic.Push(m_id_scr_i);
            m_id = new XorInt(child.intValue, ctx);
            dic.Pop();
            // When the optional key is present, TryPush moves dic onto it, so dic itself serves as
            // the child. When the key is absent, m_compatibleVersion keeps its prior value.
            if (dic.TryPush(m_compatibleVersion_scr_i))
            {
                child = dic;
                m_compatibleVersion = new XorInt(child.intValue, ctx);
                dic.Pop();
            }
        }
    }

    /// <summary>
    /// GameUIElementIndexer.
    /// </summary>
    internal class GameUIElementIndexer : Indexer<OpenUITriggerDef>
    {
        /// <summary>配列</summary>
        private OpenUITriggerDef[] m_array = new OpenUITriggerDef[47];

        /// <summary>
        /// 要素を削除されたときに行う処理
        /// </summary>
        /// <param name="o">削除対象の要素</param>
        public override void OnRemoveElement(OpenUITriggerDef o)
        {
            // The behaviour's enum value is the array slot, so it must lie between 0 and 46; any
            // other value throws IndexOutOfRangeException. Removing a def clears the slot even if
            // another def with the same behaviour had replaced it.
            m_array[(int)o.lockUI] = null;
        }

        /// <summary>
        /// 要素を追加されたときに行う処理
        /// </summary>
        /// <param name="o">追加対象の要素</param>
        public override void OnAddElement(OpenUITriggerDef o)
        {
            // A second def with the same lockUI overwrites the first, so Get finds only the last
            // one added.
            m_array[(int)o.lockUI] = o;
        }

        /// <summary>
        /// インスペクタからのインデックスで取得.
        /// </summary>
        /// <param name="index">インスペクタからの入力値</param>
        /// <returns>取得したOpenUITriggerDef</returns>
        public OpenUITriggerDef Get(GameUIElement.Behaviour index)
        {
            // Returns null when no def has been added for this behaviour.
            return m_array[(int)index];
        }
    }

    /// <summary>
    /// OpenUITriggerDefをまとめた拡張クラス.
    /// </summary>
    internal static class OpenUITriggerDefExtensions
    {
        /// <summary>
        /// PvPが実行できるデフ.
        /// </summary>
        private static SceneDef pvpScene;

        /// <summary>
        /// バトルハンマーの紹介をしているデフ.
        /// </summary>
        private static SceneDef pvpOpenScene;

        /// <summary>
        /// 攻撃ができるようになったシーン.
        /// </summary>
        private static SceneDef attackUnlockScene;

        /// <summary>
        /// 国内移動の仕方を教えているデフ.
        /// </summary>
        private static SceneDef travelInstructionScene;

        /// <summary>
        /// GUIを解放する条件となるMissionかどうか.
        /// </summary>
        /// <param name="mission">MissionDef</param>
        /// <returns>GUIを解放するMissionならtrue</returns>
        public static bool IsUnlockGUI(this MissionDef mission)
        {
            // Scans every OpenUITriggerDef in turn and returns true if any of them names this
            // mission as its unlock condition.
            return Def<OpenUITriggerDef>.GetAll().Any(x => x.missionId == mission);
        }

        /// <summary>
        /// 指定したUIのロックが解除されているか.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="behaviour">The behaviour.</param>
        /// <returns>解除されていればtrue.</returns>
        public static bool IsUnlockGUIElement(this UserModel user, GameUIElement.Behaviour behaviour)
        {
            // Behaviours that have no trigger def are never gated and always report unlocked.
            OpenUITriggerDef data = OpenUITriggerDef.Get(behaviour);
            if (data == null)
            {
                return true;
            }

            // Without a session, the method skips all checks and reports the element locked at the
            // end.
            if (user.session != null)
            {
                // チュートリアルをクリアしていない場合、解除させない
                if (!IsClearedTutorial(user, behaviour))
                {
                    return false;
                }

                // session.lockUIs lists the behaviours still locked for this user; a behaviour
                // that is not in it counts as unlocked.
                bool isRock = user.session.lockUIs.Contains(behaviour);

                // ロックされていないなら、バグでsessionのロックがされていない状態で
                // このメソッドが読み出されないようにしなきゃいけない
                // ここがfalseるとセーブデータで問題がおきる
                if (!isRock)
                {
                    return true;
                }

                MissionModel condition = null;
                if (data.missionId != null)
                {
                    // Leaves condition null if the user has no model for this mission.
                    user.missions.missionsAll.TryGetValue(data.missionId.id, out condition);
                }
                if (condition == null)
                {
                    // Either no mission is configured or the user has no model for it, so the
                    // element stays locked.
                    return false;
                }

                if (condition.completed)
                {
                    // Removing the behaviour from the lock list makes later calls return true at
                    // the isRock check without looking at the mission again. For example, with the
                    // behaviour locked and its mission completed, the first call removes it and
                    // returns true; the next call returns true one step earlier.
                    user.session.lockUIs.Remove(behaviour);
                    return true;
                }
            }

            // Reached when the mission is not yet completed or when there is no session.
            return false;
        }

        /// <summary>
        /// GUIElementのチュートリアルが終了しているか.
        /// </summary>
        /// <param name="user">ユーザモデル.</param>
        /// <param name="behaviour">GameUIElement.Behaviour.</param>
        /// <returns>チュートリアルが終了しているか.</returns>
        private static bool IsClearedTutorial(UserModel user, GameUIElement.Behaviour behaviour)
        {
            // PVP開放していない場合、ボタンを解除させない
            if (behaviour == GameUIElement.Behaviour.BTN_PVP)
            {
                // Looked up by name once and then cached. If no scene has that name, the field
                // stays null and the search runs again on the next call.
                if (pvpScene == null)
                {
                    pvpScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_PVP_UNLOCK_INSTRUCTION");
                }

                // Once the PvP unlock instruction scene is finished, the PvP button passes this
                // check straight away.
                if (pvpScene != null && pvpScene.IsFinish(user))
                {
                    return true;
                }

                if (pvpOpenScene == null)
                {
                    pvpOpenScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_OPEN_PVP_INSTRUCTION");
                }

                // Otherwise the PvP button fails this check while the open-PvP scene exists, is
                // unfinished and is not the scene the tutorial controller is running. While that
                // scene is running, the button passes.
                if (pvpOpenScene != null && !pvpOpenScene.IsFinish(user))
                {
                    if (!SingletonBehaviour<TutorialController>.Instance.IsCurrentScene(pvpOpenScene))
                    {
                        return false;
                    }
                }
            }

            // 国外移動チュートリアルをやっていない場合、ボタンを解除させない
            if (behaviour == GameUIElement.Behaviour.BTN_MAP)
            {
                if (travelInstructionScene == null)
                {
                    travelInstructionScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_TRAVEL_INSTRUCTION");
                }

                // The map button follows the same pattern: it fails only while the travel scene
                // exists, is unfinished and is not the current tutorial scene.
                if (travelInstructionScene != null && !travelInstructionScene.IsFinish(user) && !SingletonBehaviour<TutorialController>.Instance.IsCurrentScene(travelInstructionScene))
                {
                    return false;
                }
            }

            // Behaviours with no tutorial rule, and gated buttons that passed their checks, count
            // as cleared.
            return true;
        }
    }
}
