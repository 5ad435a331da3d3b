/*
 * Finishes a building's construction or upgrade at once as a building skill. ExecuteImpl starts
 * the skill's cooldown and decides how the finish is shown. For a manageable user it emits a
 * SKILL_INVOKE context whose callbacks lock session actions, grid input and the UI, move the
 * camera to the target, and run SkillOperation only after the camera and removal delays. Otherwise
 * SkillOperation runs straight away. SkillOperation completes the promotion or construction, tells
 * missions, trackers and session events, and may run lottery event panel actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Defs;
using President.Models.Skills;

namespace President.Models
{
    [PresidentAction(ActionType.BuildingSkill_completeBuildingRandom)]
    [MultiPlayAction(false)]
    public class CompleteBuildingRandomAction : DoubleTargetAction<BuildingModel, BuildingModel>
    {
        public CompleteBuildingRandomAction() { }

        /// <summary>
        /// When the target is the skill building itself, the secondary target is stored as null.
        /// ExecuteImpl then sees an invalid secondary target and falls back to the primary
        /// building.
        /// </summary>
        public CompleteBuildingRandomAction(BuildingModel building, BuildingModel targetModel) : base(building, building == targetModel ? null : targetModel) { }
        
        /// <summary>
        /// Nothing is checked or paid up front, so preparation always succeeds.
        /// </summary>
        public override bool PrepareImpl(UserModel user) => true;

        public override bool ExecuteImpl(UserModel user)
        {
            var buildingModel = GetPrimaryValue(user.buildings);
            BuildingModel m_targetBuilding = null;
            
            if (secondaryTarget.isValid)
            {
                m_targetBuilding = GetSecondaryValue(user.buildings);
            }
            else
            {
                m_targetBuilding = buildingModel;
            }

            // The cast gives null if the def's active skill is not CompleteBuildingRandom. The
            // delayed callback reads its skillParam, so it needs this skill type.
            var activeSkill = buildingModel.def.activeSkill as CompleteBuildingRandom;
            
            var targetBuildings = new List<BuildingModel>();
            targetBuildings.Add(m_targetBuilding);

            // The cooldown starts when the action executes, not when the delayed animation ends.
            buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);
            
            // Wrapping the work in a delegate lets both branches below run the same operation,
            // either after the animation or at once.
            Action buildingModelOperation = () => SkillOperation(user, m_targetBuilding);

            var context = new SkillInvokeContext(
                buildingModel,
                targetBuildings,
                () =>
                {
                    // Grid input and UI input stay locked until the delayed callback unlocks them,
                    // so the player can't act on the grid during the camera move.
                    SingletonBehaviour<GridInput>.Instance.locker.Lock();
                    GameUI.Instance.LockInput();
                    
                    // First throws if no grid object shows a BuildingModel with the target's hash,
                    // so the target must already be on the grid.
                    var gridBuilding = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => x.buildingModel is BuildingModel && x.buildingModel.hash == m_targetBuilding.hash);

                    // cameraTime is in milliseconds. For example, 500 becomes a 0.5 second zoom
                    // and move.
                    SingletonBehaviour<GridCamera>.Instance.ZoomTo(240f, activeSkill.skillParam.cameraTime / 1000f);
                    SingletonBehaviour<GridCamera>.Instance.MoveTo(gridBuilding, activeSkill.skillParam.cameraTime / 1000f, Tweening.Methods.easeOutQuad);

                    // The operation waits for cameraTime plus removeTime. For example, 500 + 1500
                    // ms gives 2 seconds. It also releases the session action lock taken by the
                    // second callback.
                    UnityUtils.InvokeAfterSeconds(SingletonBehaviour<GridCamera>.Instance, (activeSkill.skillParam.cameraTime + activeSkill.skillParam.removeTime) / 1000f,
                        () =>
                        {
                            buildingModelOperation.Invoke();

                            SingletonBehaviour<GridInput>.Instance.locker.Unlock();
                            GameUI.Instance.UnlockInput();

                            Session.current.ActionUnlock();
                        });
                },
                () =>
                {
                    // インタラクションをロック
                    Session.current.ActionLock();
                }
            );

            if (IsManageable(user))
            {
                user.Emit(UserModel.EventType.SKILL_INVOKE, context);
            }
            else
            {
                buildingModelOperation.SafeInvoke();
            }

            return true;
        }

        /// <summary>
        /// Handles both states of the target: a building being promoted gets its promotion
        /// finished, and any other building gets its construction completed.
        /// </summary>
        private void SkillOperation(UserModel user, BuildingModel targetBuilding)
        {
            // 対象の建物が建築中/強化中の建物
            if (targetBuilding.isPromoting)
            {
                // A level-up promotion is finished on the building itself inside a Modify scope on
                // the collection. Trackers are told that no materials were used.
                if (targetBuilding.promotion is LevelUpPromotionModel)
                {
                    using (user.buildings.Modify(targetBuilding))
                    {
                        targetBuilding.PromotionComplete(user);
                    }

                    ManipulateDeck(() =>
                    {
                        foreach (var t in currentSession.trackers)
                        {
                            t.Promote(targetBuilding, Enumerable.Empty<BuildingModel>());
                        }
                    });
                }
                else
                {
                    // Other promotions are finished through the building collection, which returns
                    // the material buildings. Those materials are passed on to the trackers.
                    var materials = user.buildings.PromotionComplete(user, targetBuilding);

                    if (user.missions != null)
                    {
                        user.missions.PromoteBuilding(targetBuilding.def);
                    }

                    ManipulateDeck(() =>
                    {
                        foreach (var t in currentSession.trackers)
                        {
                            t.Promote(targetBuilding, materials);
                        }
                    });
                }

                if (user.session.events != null)
                {
                    user.session.events.PromoteBuilding(targetBuilding.buildingParam);
                }
            }
            // 建物を入れ変える（建築中/強化中の建物を作る）
            else
            {
                if (user.missions != null)
                {
                    user.missions.CompleteBuilding(targetBuilding.def);
                }
                user.buildings.Complete(user, targetBuilding);

                if (user.session.events != null)
                {
                    user.session.events.CompleteBuilding(targetBuilding.def);
                }
            }

            // Marks the session dirty after any change, whichever branch ran.
            currentSession.SetDirty();

            // Only when VersionContext reports compatibility with 100 and the user is manageable,
            // every action that LotteryEventPanel yields is executed for the user.
            if (VersionContext.IsCompatibleWith(100) && IsManageable(user))
            {
                foreach (var action in Session.current.LotteryEventPanel().NotNull())
                {
                    user.Execute(action);
                }
            }
        }
    }

    static class CompleteBuildingRandomActionExtensions
    {
        /// <summary>
        /// Despite the Get prefix, this builds and executes the action, then returns the action.
        /// </summary>
        public static CompleteBuildingRandomAction GetCompleteBuildingRandomActiveSkill(this IHasUserExecutor user, BuildingModel building, BuildingModel targetBuilding)
        {
            var action = new CompleteBuildingRandomAction(building, targetBuilding);
            user.Execute(action);
            return action;
        }
    }
}
