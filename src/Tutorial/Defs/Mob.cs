/*
 * Tutorial instructions about mobs, built on MobInstruction's lookup. The MobDef comes from m_mob,
 * and the live Mob is the first entry in MobController.I.mobs with that def. Spawning and removing
 * happen in Execute. The waiting instructions work inside Wait: they subscribe to
 * MobController.I.OnEvent and yield 0 until an event for their def sets a local flag. The
 * tap-reward instruction subscribes in Execute and removes its own handler after the first
 * matching tap.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Views;

namespace President.Tutorial.Defs
{

    public class MobInstruction : TutorialInstruction
    {
        [SerializableField("mobId"), Optional]
        protected Def<MobDef>.Ref m_mob;

        /// <summary>
        /// Null when no mob id is set, since m_mob is Optional.
        /// </summary>
        public MobDef def
        {
            get
            {
                return m_mob == null ? null : m_mob.Value;
            }
        }

        /// <summary>
        /// Re-evaluated on every access, so it is null until a mob with this def exists and may
        /// change between reads. When several mobs share the def, the first in the list wins.
        /// </summary>
        public Mob mob
        {
            get
            {
                return MobController.I.mobs.FirstOrDefault(x => x.def == def);
            }
        }

        public override void Execute(TutorialController controller){}
    }

    [SubClass(TutorialInstructionType.ADD_MOB)]
    [Describe("モブ/モブ出現")]
    public class AddMobInstruction : MobInstruction
    {
        [SerializableField("start")]
        private BuildingMatcher m_matcher;

        [SerializableField("animate", "メッセージをアニメーションさせる")]
        private bool m_animate;

        public override void Execute(TutorialController controller)
        {
            // The spawn point is the first grid building whose model matches. If none matches, the
            // first grid building is used instead.
            var building = GridFacade.Instance.buildings.FirstOrDefault(y => m_matcher.Match(y.buildingModel));
            if (building == null) {

                building = GridFacade.Instance.buildings.First();
            }


            // A one-element list holding this instruction's def is passed, with null as the third
            // argument.
            MobController.I.AddMob(new List<MobDef> { def }, building.buildingModel, null);
        }

        public override IEnumerator Wait()
        {
            // With animate false the coroutine ends immediately.
            if (m_animate)
            {
                if (mob == null)
                {
                    yield return 0;
                }

                // Only Animation components whose own GameObject is active are played. Inactive
                // ones under the message are left alone.
                if (mob.mobMessage != null)
                {
                    foreach (var anim in mob.mobMessage.GetComponentsInChildren<UnityEngine.Animation>())
                    {
                        if (anim.gameObject.activeSelf)
                        {
                            anim.Play();
                        }
                    }
                }
            }
        }
    }

    [SubClass(TutorialInstructionType.REMOVE_MOB)]
    [Describe("モブ/モブ削除")]
    public class RemoveMobInstruction : MobInstruction
    {
        [SerializableField("deleteAll", "全てのモブを消す")]
        private bool m_deleteAll;

        public override void Execute(TutorialController controller)
        {
            // deleteAll takes precedence: every mob is removed and the mob id is not consulted.
            if (m_deleteAll){
                MobController.I.RemoveAllMob();
                return;
            }

            // Without deleteAll, only the first mob with this def is removed, and nothing happens
            // if none exists.
            if (mob != null)
            {
                MobController.I.RemoveMob(mob, false);
            }
        }
    }

    [SubClass(TutorialInstructionType.MOB_TAP_REWARD_EFFECT)]
    [Describe("モブ/タップされたらBP獲得演出を出すように設定")]
    public class MobTapRewardEffectInstruction : MobInstruction
    {

        [SerializableField("count")]
        private int m_count;

        public override void Execute(TutorialController controller)
        {
            // モブをタップしたら演出を出す
            var user = Session.current.user;
            // The position is captured at Execute time. The battle-point shot therefore starts
            // where the mob stood then, while the star effect uses the mob's transform at tap
            // time.
            var pos = mob.transform.position;
            Action<MobController.MobEvent> handler = null;
            // The handler variable is declared before it is assigned so the lambda can unsubscribe
            // itself. It reacts only to a TAP on a mob of this def, so the effects fire once.
            handler = (MobController.MobEvent e) => {
                if (e.mob.def == this.def && (e.type == MobController.MobEvent.Type.TAP)) {
                    ExpStarController.I.AddBattlePointStar(mob.transform, Vector3.zero, 1);
                    CollectCoinEffect.I.ShotBattlePoint(pos, m_count, false);
                    MobController.I.OnEvent -= handler;
                }
            };
            MobController.I.OnEvent += handler;
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_OPEN_MOB_BALLOON)]
    [Describe("待機/モブのタップを待つ（その間モブにズーム）")]
    public class WaitForMobBalloon : MobInstruction
    {
        [SerializableField("offsetX")]
        private int m_x;

        [SerializableField("offsetY")]
        private int m_y;

        /// <summary>
        /// One second by default. It is used both for the camera move/zoom tween and as the first
        /// window in which a matching event ends the wait early.
        /// </summary>
        [SerializableField("duration")]
        private float m_duration = 1.0f;

        [SerializableField("zoom")]
        private float m_zoom = 200.0f;

        public override IEnumerator Wait()
        {
            // Polls until a mob with this def exists, so a mob that appears after this instruction
            // starts is still found.
            while (mob == null)
            {
                yield return 0;
            }

            var pos = mob.transform.position;
            var camera = GridCamera.Instance;
            // The target is the mob position plus the integer offsets. For example, a mob at (10,
            // 4) with offsetX 2 and offsetY -1 targets (12, 3), eased with easeInOutQuad.
            camera.MoveTo(new Vector2(pos.x + m_x, pos.y + m_y), m_duration, new TweeningContext.Method(Methods.easeInOutQuad));
            camera.ZoomTo(m_zoom, m_duration);

            var finished = false;
            Action<MobController.MobEvent> handler = (MobController.MobEvent e) =>
            {
                if (e.mob.def == this.def){
                    // Either opening the balloon or a tap on this def's mob counts as done.
                    if (e.type == MobController.MobEvent.Type.OPEN_BALLOON ||
                        e.type == MobController.MobEvent.Type.TAP){
                        finished = true;
                    }
                }
            };

            MobController.I.OnEvent += handler;

            var startAt = Time.time;
            // For the first duration seconds the tween runs uninterrupted and the mob is not
            // followed.
            while (Time.time - startAt < m_duration)
            {
                if (finished){
                    yield break;
                }
                yield return 0;
            }

            // After the tween, the camera is re-aimed each step at the mob's current position plus
            // the offsets until the event arrives.
            while (!finished)
            {
                if (mob != null)
                {
                    pos = mob.transform.position;
                    camera.MoveTo(new Vector2(pos.x + m_x, pos.y + m_y));
                }
                yield return 0;
            }

            MobController.I.OnEvent -= handler;
        }
    }

    [SubClass(TutorialInstructionType.WAIT_FOR_CLOSE_MOB_BALLOON)]
    [Describe("待機/モブのバルーンが閉じるのを待つ")]
    public class WaitForCloseMobBalloon : MobInstruction
    {
        public override IEnumerator Wait()
        {
            var finished = false;
            Action<MobController.MobEvent> handler = (MobController.MobEvent e) =>
            {
                // Only CLOSE_BALLOON for this def ends the wait. The handler is attached when Wait
                // starts, so a balloon closed earlier is not seen.
                if (e.mob.def == this.def && e.type == MobController.MobEvent.Type.CLOSE_BALLOON)
                {
                    finished = true;
                }
            };

            MobController.I.OnEvent += handler;

            while (!finished)
            {
                yield return 0;
            }

            MobController.I.OnEvent -= handler;
        }
    }

}
