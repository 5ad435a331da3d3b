/*
 * Collects actions that run in one transaction into a single list. Sync and success callbacks are
 * passed on to every contained action in list order. Combine appends in series and returns the
 * same instance, so repeated combining keeps building one block. IsCombinable allows at most 100
 * actions and otherwise leaves the decision to the last action in the list. When a
 * CompleteSceneAction is added, its scene reference is kept, and a later one replaces an earlier
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    /////////////////////////////////////////////////////
    // アクションの複合操作についての実装

    /// <summary>
    /// 同一トランザクションで実行するアクションをひとまとめにします。
    /// </summary>
    [PresidentAction(ActionType.Combined, "同一のトランザクションで実行されるアクションのブロック")]
    [MultiPlayAction(false)]
    public class CombinedAction : PresidentAction
    {   
        [SerializableField("actions")]
        protected List<PresidentAction> m_actions = new List<PresidentAction>();
        [Optional][SerializableField("sceneId", "チュートリアルの文脈でCombineされた場合にそのシーンのID")]
        Def<SceneDef>.Ref m_scene;
        /// <summary>
        /// Not serialized. It is set only by the one-action constructor, so an instance made with
        /// the parameterless constructor keeps the enum default, USER.
        /// </summary>
        PresidentAction.OwnerUserType m_ownerUserType;

        public List<PresidentAction> actions {
            get {
                return m_actions;
            }
        }

        public CombinedAction() { }
        /// <summary>
        /// The owner type is taken from the first action, and actions added later don't change it.
        /// </summary>
        public CombinedAction(PresidentAction action) {
            m_ownerUserType = action.ownerUserType;
            m_actions.Add(action);
            TryAttachScene(action);
        }

        public override PresidentAction.OwnerUserType ownerUserType {
            get {
                return m_ownerUserType;
            }
        }

        /** 直列に他のアクションを追加します*/
        public override PresidentAction Combine(PresidentAction other) {
            m_actions.Add(other);
            TryAttachScene(other);
            return this;
        }

        private static readonly int s_combineMax = 100;
        /// <summary>
        /// Needs at least one action, because Last() throws on an empty list. For example, with 99
        /// actions one more can still be combined, but at 100 combining is refused.
        /// </summary>
        public override bool IsCombinable(PresidentAction action) {
            return m_actions.Count < s_combineMax && m_actions.Last().IsCombinable(action);
        }

        public void TryAttachScene(PresidentAction action) {
            // Actions that aren't CompleteSceneAction leave m_scene unchanged.
            CompleteSceneAction scene = action as CompleteSceneAction;
            if (scene != null) {
                m_scene = scene.scene.Reference;
            }
        }

        public override void FailSync() { m_actions.ForEach(x => x.FailSync()); }
        public override void SuccessSync() { m_actions.ForEach(x => x.SuccessSync()); }
        public override void Success() { m_actions.ForEach(x => x.Success()); }

        public override float GetDelayTolerance() {
            // Gathers each contained action's tolerance and reduces the list with MinOrDefault.
            return m_actions.Select(x => x.GetDelayTolerance()).MinOrDefault(x => x);
        }

        /// <summary>
        /// 内包されるアクションを全て実行したことにします。
        /// </summary>
        public void FinishAll() {
            // Makes the same per-action Success call as Success().
            m_actions.ForEach(x => x.Success());
        }
    }
}
