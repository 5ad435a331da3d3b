/*
 * Base for all game actions. It serializes the executing user id, session identifiers, an ordering
 * count, PvP messages, resource differences, a replay time and reservations. Prepare attaches
 * reservations for local actions only and records the coin and DP change. Execute runs under a
 * manual time provider built from the action's time, refreshing cached values around the base
 * execution after acquiring reservations. Finish runs FinishImpl, notifies, emits event messages
 * and always releases the locks taken through Lock. Collecting actions by the same user can be
 * merged into a CombinedAction. DP changes apply only outside multiplayer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Text;
using President.Grid;
using President.Networking;
using UnityEngine;

namespace President.Models
{
    [SuperClass(typeof(ActionType), "action", SuperClassAttribute.Type.STRING)]
    public class PresidentAction : ActionBase<UserModel>, IHasHash
    {
        /// <summary>
        /// The base class reports SELF, and CombinedAction takes its owner type from its first
        /// action.
        /// </summary>
        public enum OwnerUserType
        {
            USER,
            SELF,
        }

        [SerializableField("userId", "アクションを実行するユーザ(肩代わり)")]
        protected XorInt m_userId;
        
        /// <summary>
        /// どのセッションで起こったアクションか？を表す識別子。
        /// セッション間でのアクションのロールバックに使われる。
        /// </summary>
        [Optional][SerializableField("_sh", "セッションのid")]
        public string sessionHash;
        
        /// <summary>
        /// スリープしたセッションも考慮したセッションの識別子
        /// </summary>
        [SerializableField("_ssh", "スリープを考慮したセッションのハッシュ")][Optional]
        public string sleepSessionHash;

        /// <summary>
        /// セッション間でのアクションの順序を定義する
        /// </summary>
        [Optional][SerializableField("_ac", "アクションのカウント")]
        public int actionCount;
        
        /// <summary>
        /// メッセージ
        /// </summary>
        [Optional]
        [SerializableField("_messages", "PvPのイベントメッセージ")]
        [OverwriteField]
        protected string[] m_eventMessages;
        /// <summary>
        /// サウンドエフェクト
        /// </summary>
        [SerializableField("_se", "PvPのイベントメッセージに紐づくサウンド")][Optional]
        [OverwriteField]
        protected string m_eventSoundEffect;
        
        /// <summary>
        /// アクション(のPrepare)によるコインの増減分。メッセージング用の副作用的フィールドである。
        /// </summary>
        [SerializableField("diffCoin", "アクション(のPrepare)によって増減したコイン")]
        [Optional]
        protected int m_diffCoin;
        /// <summary>
        /// アクション(のPrepare)によるDPの増減分。メッセージング用の副作用的フィールドである。
        /// </summary>
        [Optional]
        [SerializableField("diffDevelopmentPoint", "アクション(のPrepare)によって増減したDP")]
        protected int m_diffDevelopmentPoint;

        /// <summary>
        /// アクションが起こった時間を管理する。
        /// </summary>
        [SerializableField("time", "アクションが再生されるべき時刻")]
        protected System.DateTime m_time;

        /// <summary>
        /// デシリアライズ用プロパティ
        /// </summary>
        [SerializableField("sequence")]
        [DontSerialize]
        [Optional]
        protected XorInt seqId;

        /// <summary>
        /// 予約情報
        /// </summary>
        [SerializableField("reserves", "このアクションが生成する予約データ")]
        [Optional]
        [OverwriteField]
        protected List<Reservation> m_reservations = new List<Reservation>();

        /// <summary>
        /// アクションのExecute中にLockプロパティをつけなければならないオブジェクトのマネージャ。
        /// </summary>
        LinkedList<ILockable> m_locks = new LinkedList<ILockable>();

        /// <summary>
        /// The time is fixed when the action is created, and Execute later runs under that same
        /// time.
        /// </summary>
        public PresidentAction()
        {
            m_time = TimeProvider.time;
        }
        
        public virtual OwnerUserType ownerUserType {
            get { return OwnerUserType.SELF; }
        }
        
        public int userId {
            get{ return (int)m_userId; }
			set{ m_userId = (XorInt)value; }
        }

        public override UserModel executingContext {
            // Looks the user up by id in the current session on every read. The setter keeps only
            // the id, so passing null throws.
            get { return Session.current.RetrieveUser((int)m_userId); }
            set { m_userId = (XorInt)value.id; }
        }

        public DateTime time { get { return m_time; } }

        public int sequenceId { get{ return (int)seqId; } }

        protected Session currentSession  { get { return Session.current; } }

        public override string ToString()
        {
            // Produces text like "TypeName#sequence.hash".
            return string.Format("{0}#{1}.{2}", GetType(), seqId, hash);
        }

        public bool IsManageable( UserModel user )
        {
            // An executor that opts out of user management makes every user unmanageable.
            // Otherwise only the action's own user or an NPC is manageable.
            if (m_executor != null && m_executor.DontManageUser()) return false;
            return user.id == self.id || user.isNpc;
        }

        protected virtual bool ShouldLock() {
            // With no executor nothing is ever locked.
            return m_executor != null && m_executor.ShouldLock(); 
        }

        /// <summary>
        /// アクションの送信を依頼する
        /// </summary>
        public override void SyncImpl( UserModel user ) {
            SingletonBehaviour<ActionSender>.Instance.RequestSend(this, user);
        }

        /// <summary>
        /// ロック可能なオブジェクトがロックされているか否か
        /// </summary>
        public bool IsLocked(ILockable lockable) { return lockable.IsLocked(); }

        /// <summary>
        /// ロック可能なオブジェクトをロックします
        /// </summary>
        protected void Lock<T>( IEnumerable<T> lockables ) where T : ILockable
        {
            if (lockables == null) return;
            foreach (var lockable in lockables){ Lock(lockable); }
        }

        /// <summary>
        /// Each lock taken is recorded in m_locks so UnlockAll can release it. When ShouldLock is
        /// false, the call does nothing.
        /// </summary>
        protected void Lock(ILockable lockable) {
            if (lockable == null) return;
            if (ShouldLock()) {
                lockable.Lock();
                m_locks.AddLast(lockable);
            } 
        }

        /// <summary>
        /// ロック可能なオブジェクトをアンロックします
        /// </summary>
        protected void Unlock(ILockable lockable) { 
            // Also depends on ShouldLock, so it does nothing when locking is off.
            if (ShouldLock()) { 
                m_locks.Remove(lockable);
                lockable.Unlock(); 
            }
        }
        /// <summary>
        /// 保持している全てのロックを解除します。
        /// </summary>
        protected void UnlockAll() { 
            // Releases locks in the order they were taken, then empties the list so they can't be
            // released twice.
            foreach(var lockable in m_locks){ lockable.Unlock(); }
            m_locks.Clear();
        }

        /// <summary>
        /// デバッグ用。
        /// </summary>
        public string Inspect() {
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0} (", GetType().ToString());
            // FlattenHierarchy affects only static members. Private fields declared in base
            // classes aren't returned, so they are missing from the output.
            foreach(var field in GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy)) {
                builder.AppendFormat("{0} = {1}, ", field.Name, field.GetValue(this));
            }
            builder.Append(")");
            return builder.ToString();
        }  
/// Prepare phase
//----------------------------------------

        /// <summary>
        /// 予約を生成する。
        /// アクションの実行前の段階で、その実際の結果（で、時刻がまだ来ていないがスコアなどに影響を与える部分）を事前に予約する
        /// ことによって、未来のスコア計算を待たずにスコアを加算することをUI上可能にする。
        /// </summary>
        public void AttachReservation(UserModel context)
        {
            // Remote actions skip this, so AttachReservationImpl runs only for actions created
            // locally.
            if (!isRemoteAction) { 
                AttachReservationImpl(context);
            }
        }

        public virtual void AttachReservationImpl(UserModel context){}

        protected void AddReservation(Reservation reservation) { m_reservations.Add(reservation); }
        
		public override bool Prepare( UserModel context )
		{
            // Snapshots are taken before reservations and the base Prepare, so both count toward
            // the difference. For example, coin going from 1000 to 940 stores m_diffCoin = -60.
            int prevCoin = context.coin;
            int prevDevelopmentPoint = context.developmentPoint;

            AttachReservation(context);
            var result = base.Prepare(context);

            m_diffCoin = context.coin - prevCoin;
            m_diffDevelopmentPoint = context.developmentPoint - prevDevelopmentPoint;

            return result;
		}

        public override bool Finish( UserModel context )
        {
            bool result = false;
            try {                
                // Set before FinishImpl, so the action counts as finished even if FinishImpl
                // throws.
                finished = true;

                result = FinishImpl(context);
                NotifyFinish();

                // Emits only when there is at least one message. The sound may be null.
                if (m_eventMessages != null && m_eventMessages.Length > 0) {
                    currentSession.user.Emit(UserModel.EventType.MULTI_EVENT_MESSAGE, new object[] { m_eventMessages, m_eventSoundEffect });
                }
            } finally {
                // Locks are released even when FinishImpl, the notification or the emit throws.
                UnlockAll();
            }
            return result;            
        }

/// Sync phase
//----------------------------------------

        public override void SuccessSync() { 
            // The base SuccessSync is skipped only for a MultiPlayExecutor that isn't also a
            // SocialActionExecutor.
            if (m_executor is MultiPlayExecutor && !(m_executor is SocialActionExecutor)) return;
            base.SuccessSync(); 
        }

/// Execute phase
//----------------------------------------

        public override bool Execute( UserModel context )
        {
            bool result = false;
            // Installs a ManualTimeProvider built from this action's time and the previous
            // default. The finally block unsets it even if execution throws.
            TimeProvider.SetDefaultProvider(new ManualTimeProvider(time, TimeProvider.defaultProvider));
            try {
                // CachedValueを絶対に更新する
                CachedValueManager.defaultManager.Update();

                // まずは予約を解決する
                AcquireReservations();

                // 元のアクションの実行
                result = base.Execute(context);
            } finally {
                // 再度CachedValueを更新
                CachedValueManager.defaultManager.Update();

                TimeProvider.UnsetDefaultProvider();
            }
            return result;
        }

        /// <summary>
        /// 実行するアクションに関連する予約を確定させる
        /// </summary>
        private void AcquireReservations() {
            // Runs before base.Execute, so reservations are settled before the action's own logic.
            foreach( var reservation in m_reservations) {
                Session.current.AcquireReservation(reservation);
            }
        }

        /// <summary>
        /// Get the delay of this action.
        /// </summary>
        /// <returns>The delay of UI tolerance.</returns>
        public virtual float GetDelayTolerance() { 
            // Collecting actions allow a 1-second UI delay, and all others allow 0.
            if (IsCollectingAction()) return 1f;
            return 0f;
        }


        /// <summary>
        /// Combine the specified other.
        /// </summary>
        /// <param name="other">Other.</param>
        public virtual PresidentAction Combine(PresidentAction other) {
            // This action goes first and other second. The combined block runs as the session's
            // current user and keeps this action's owner type.
            var action = new CombinedAction(this);
            action.Combine(other);
            action.executingContext = Session.current.user;
            return action;
        }

        /// <summary>
        /// Determines whether this action and the given action are combinable.
        /// </summary>
        public virtual bool IsCombinable(PresidentAction other) {
            // Both actions must be collecting and belong to the same userId. CombinedAction later
            // applies this same test to its last action.
            if (IsCollectingAction() && other.IsCollectingAction() && userId == other.userId) return true;
            return false;
        }

        /// <summary>
        /// Determines whether this action is collecting action or not.
        /// </summary>
        public virtual bool IsCollectingAction() { return false; }

        /// <summary>
        /// Invokes the given action, reporting unsupported exceptions.
        /// </summary>
        protected void ManipulateDeck(Action action) {
            try {
                action.Invoke();
            } catch(Exception e) { 
                // Any exception from the delegate goes to
                // ExceptionDebugger.DetectUnsupportedException, and this method doesn't rethrow
                // it.
                ExceptionDebugger.DetectUnsupportedException(e);
            }
        }

/// Development Point関係
//----------------------------------

        bool ShouldManipulateDevelopmentPoint() {
            // In multiplayer sessions both DP helpers do nothing.
            return !Session.current.isMulti;
        }

        /// <summary>
        /// ユーザのDPを増加する。
        /// </summary>
        protected void GainDevelopmentPoint(UserModel user, int point) {
            if (ShouldManipulateDevelopmentPoint()) { 
                user.developmentPoint += point; 
            }
        }
        /// <summary>
        /// ユーザのDPを減少する。
        /// </summary>
        protected void LoseDevelopmentPoint(UserModel user, int point) {
            if (ShouldManipulateDevelopmentPoint()) { 
                // No bounds check, so losing more DP than the user has leaves a negative value.
                user.developmentPoint -= point;
            }
        }

/// Equality
//-------------------------------------
		string IHasHash.hash { get { return hash; } }        
    }

    /// <summary>
    /// The concrete action registered for ActionType.None, with no behavior of its own.
    /// </summary>
    [SubClass(ActionType.None)]
    public class NoneAction : PresidentAction
    {
        public NoneAction() { }
    }
}
