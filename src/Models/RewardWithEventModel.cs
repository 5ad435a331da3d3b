/*
 * Pairs a reward list with a list of event targets. Each target is a TargetData subclass, chosen
 * by the string type key through SuperClass and SubClass attributes that map to EventTriggerType
 * values. NoneTargetData's Invoke does nothing. Each of the five capture targets emits its own
 * UserModel event type and passes itself as the argument. The first, amount and evolution targets
 * carry a target id and an event id, while the genre-complete and all-complete targets carry a
 * file name and their own rewards.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
    public class RewardWithEventModel
    {
        [SerializableField("reward")]
        protected List<Reward> m_rewards;

        [SerializableField("events")]
        protected List<TargetData> m_events;

        public RewardWithEventModel()
        {
        }

        public List<Reward> rewards { get { return m_rewards; } }
        public List<TargetData> events { get { return m_events; } }
    }

    /// <summary>
    /// 報酬ターゲット
    /// </summary>
    [SuperClass(typeof(EventTriggerType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class TargetData
    {
        protected TargetData() { }
        /// <summary>
        /// No default body: each subclass decides what happens for the given user.
        /// </summary>
        public abstract void Invoke(UserModel user);
    }

    /// <summary>
    /// 報酬ターゲット：無し
    /// </summary>
    [SubClass(EventTriggerType.NONE)]
    public class NoneTargetData : TargetData
    {
        public NoneTargetData() { }
        public override void Invoke(UserModel user) { }
    }

    /// <summary>
    /// 報酬ターゲット：指定ジャンル初獲得
    /// </summary>
    [SubClass(EventTriggerType.CAPTURE_FIRST)]
    public class CaptureFirstTargetData : TargetData
    {
        [SerializableField("targetId")]
        protected int m_targetId = 1;

        [SerializableField("captureEventId")][TemporaryOptional]
        protected int m_eventId = 1;

        public CaptureFirstTargetData() { }
        public int targetId { get { return m_targetId; } }
        public int eventId { get { return m_eventId; } }
        public override void Invoke(UserModel user)
        {
            // Passes this object as the event argument, so the receiver can read targetId and
            // eventId from it.
            user.Emit(UserModel.EventType.CAPTURE_FIRST, this);
        }
    }

    /// <summary>
    /// 報酬ターゲット：指定ジャンルの指定数捕獲
    /// </summary>
    [SubClass(EventTriggerType.CAPTURE_AMOUNT)]
    public class CaptureAmountTargetData : TargetData
    {
        [SerializableField("targetId")]
        protected int m_targetId = new int();

        [SerializableField("captureEventId")][TemporaryOptional]
        protected int m_eventId = 1;

        public CaptureAmountTargetData() { }
        public int targetId { get { return m_targetId; } }
        public int eventId { get { return m_eventId; } }
        public override void Invoke(UserModel user)
        {
            // Emits CAPTURE_AMOUNT with this object, giving access to its targetId and eventId.
            user.Emit(UserModel.EventType.CAPTURE_AMOUNT, this);
        }
    }

    /// <summary>
    /// 報酬ターゲット：指定ジャンルの最終進化捕獲
    /// </summary>
    [SubClass(EventTriggerType.CAPTURE_EVOLUTION)]
    public class CaptureEvolutionTargetData : TargetData
    {
        [SerializableField("targetId")]
        protected int m_targetId = new int();

        [SerializableField("captureEventId"), TemporaryOptional]
        protected int m_eventId = 1;

        public CaptureEvolutionTargetData() { }
        public int targetId { get { return m_targetId; } }
        public int eventId { get { return m_eventId; } }
        public override void Invoke(UserModel user)
        {
            // Emits CAPTURE_EVOLUTION with this object as the argument.
            user.Emit(UserModel.EventType.CAPTURE_EVOLUTION, this);
        }
    }

    /// <summary>
    /// 報酬ターゲット：指定ジャンルコンプリート
    /// </summary>
    [SubClass(EventTriggerType.CAPTURE_GENRE_COMPLETE)]
    public class CaptureGenreCompleteTargetData : TargetData
    {
        [SerializableField("fileName")]
        protected string m_fileName;

        [SerializableField("reward")]
        protected List<Reward> m_rewards;

        public CaptureGenreCompleteTargetData() { }
        public string fileName { get { return m_fileName; } }
        public List<Reward> rewards { get { return m_rewards; } }
        public override void Invoke(UserModel user)
        {
            // Emits with this object so the receiver can read fileName and rewards from it.
            user.Emit(UserModel.EventType.CAPTURE_GENRE_COMPLETE, this);
        }
    }

    /// <summary>
    /// 報酬ターゲット：全ジャンルコンプリート
    /// </summary>
    [SubClass(EventTriggerType.CAPTURE_ALL_COMPLETE)]
    public class CaptureAllCompleteTargetData : TargetData
    {
        [SerializableField("fileName")]
        protected string m_fileName;

        [SerializableField("reward")]
        protected List<Reward> m_rewards;

        public CaptureAllCompleteTargetData() { }
        public string fileName { get { return m_fileName; } }
        public List<Reward> rewards { get { return m_rewards; } }
        public override void Invoke(UserModel user)
        {
            // Emits CAPTURE_ALL_COMPLETE, carrying fileName and rewards in this object.
            user.Emit(UserModel.EventType.CAPTURE_ALL_COMPLETE, this);
        }
    }
}
