/*
 * Base classes for game actions that move through prepare, execute, finish and sync steps.
 * ActionBase gives each action a generated hash and a creation time. It also tracks a Status that
 * starts at INITIALIZED and is set to SUCCEEDED or FAILED by Success, SuccessSync or FailSync,
 * each of which raises OnCompleteSync. Finish raises OnComplete through NotifyFinish.
 * WaitForComplete runs a coroutine on the ActionSender singleton that yields until the status
 * leaves INITIALIZED. ActionBase<T> wraps overridable Impl hooks for a context of type T and
 * records which steps have run.
 */
namespace President {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections;
    using UnityEngine;
    using President;
    using President.Models;

    public class ActionBase
    {
        protected static Logger logger = new Logger("action");
        
        /// <summary>
        /// ハッシュ値
        /// </summary>
        [SerializableField("actionHash"), Optional]
        protected string m_hash;

        /// <summary>
        /// 作成時刻
        /// </summary>
        private DateTime m_createdAt;

        /// <summary>
        /// 現在のステータス
        /// </summary>
        private Status m_state;
        
        /// <summary>
        /// 同期処理終了時に呼ばれるコールバック
        /// </summary>
        private Action<ActionBase> m_onCompleteSync;

        /// <summary>
        /// 非同期処理終了時に呼ばれるコールバック
        /// </summary>
        private Action<ActionBase> m_onComplete;

        public event Action<ActionBase> OnComplete
        {
            add { m_onComplete += value; }
            remove { m_onComplete -= value; }
        }

        /// <summary>
        /// A handler added after the status has left INITIALIZED is invoked at once, so late
        /// subscribers still hear of completion; it also stays subscribed and runs again on any
        /// later Success or FailSync.
        /// </summary>
        public event Action<ActionBase> OnCompleteSync{
            add { 
                m_onCompleteSync += value; 
                
                if (m_state != Status.INITIALIZED) {
                    value.Invoke(this);
                }
            }
            remove { m_onCompleteSync -= value; }
        }

        public string hash { get { return m_hash; } }
        public DateTime createdAt { get { return m_createdAt; } }

        public enum Event{
            WaitForCompletePrepare = 0,
            WaitForCompleteExecute
        }

        public ActionBase() 
        {
            // The hash, serialized under the key actionHash, is generated here from the default
            // HashGenerator for every new action.
            m_hash = HashGenerator.defaultGenerator.Generate();
            m_createdAt = DateTime.Now;
            
            // 同期処理コールバックは初期値
            m_onCompleteSync = x =>
            {
            };
        }

        private static readonly object lockRoot = new object();

        /// <summary>
        /// Weak references let registration not keep actions alive; access is guarded by lockRoot.
        /// </summary>
        private static List<WeakReference<ActionBase>> s_actions = new List<WeakReference<ActionBase>>();

        /// <summary>
        /// 実行前チェック
        /// </summary>
        public bool isRemoteAction { get; set; }

        /// <summary>
        /// 準備が完了したかどうか
        /// </summary>
        public bool prepared { get; protected set; }

        /// <summary>
        /// 実行が完了したかどうか
        /// </summary>
        public bool executed { get; protected set; }

        /// <summary>
        /// 処理が完了がてきたかどうか
        /// </summary>
        public bool finished { get; protected set; }

        /// <summary>
        /// 同期処理が完了したかどうか
        /// </summary>
        public bool synced { get; protected set; }

        /// <summary>
        /// 成功したかどうか
        /// </summary>
        public bool succeeded { get { return m_state == Status.SUCCEEDED; } }

        /// <summary>
        /// 失敗したかどうか
        /// </summary>
        public bool failed { get { return m_state == Status.FAILED; } }
        
        /// <summary>
        /// 現在のステータス
        /// </summary>
        public Status state { get { return m_state; } }
        
        /// <summary>
        /// 必要なバージョン
        /// </summary>
        public int requiredVersion
        {
            // Read from a VersionAttribute on the concrete type; a type without one requires
            // version 1.
            get
            {
                var attr = GetType().GetAttribute<VersionAttribute>();
                if (attr != null) {
                    return attr.number;
                }   
                else {
                    return 1;
                }
            }
        }

        ~ActionBase()
        {
        }

        public static void Add(ActionBase action)
        {
            lock(lockRoot) {
                s_actions.Add(new WeakReference<ActionBase>(action));
            }
        }

        public static void Remove(ActionBase action)
        {
            lock(lockRoot) {
                // Rebuilds the list keeping only live entries whose target is not this action, so
                // each call also drops collected actions.
                s_actions = s_actions.Where(x => {

                    return (x.IsAlive && x.Target != action);
                }).ToList();
            }
        }

        public static void Dump()
        {
            Debug.Log("dump actions");
            lock(lockRoot) {
                // Logs every action that is still alive, using its ToString.
                foreach(var action in s_actions.Where(x => x.IsAlive)) {
                    Debug.Log(string.Format("{0}", action.Target));
                }
            }
        }

        /// <summary>
        /// 成功：同期用
        /// </summary>
        public virtual void Success()
        {
            // m_onCompleteSync starts as an empty delegate in the constructor, so it can be called
            // here without a null check.
            m_state = Status.SUCCEEDED;
            m_onCompleteSync(this);
        }

        /// <summary>
        /// 成功：同期用
        /// </summary>
        public virtual void SuccessSync()
        {
            m_state = Status.SUCCEEDED;
            m_onCompleteSync(this);
        }
        
        /// <summary>
        /// 同期処理による失敗
        /// </summary>
        public virtual void FailSync()
        {
            m_state = Status.FAILED;
            m_onCompleteSync(this);
        }

        /// <summary>
        /// アクションが終了するまで待つコルーチンを取得
        /// </summary>
        public Coroutine WaitForComplete()
        {
            // Hosted on the ActionSender singleton, so the wait is tied to that object's lifetime
            // rather than the caller's.
            return SingletonBehaviour<ActionSender>.Instance.StartCoroutine(_WaitForComplete());
        }
        
        /// <summary>
        /// 終了通知
        /// </summary>
        protected void NotifyFinish()
        {
            // m_onComplete has no initial handler, so it may be null, hence SafeInvoke.
            m_onComplete.SafeInvoke(this);
        }
        
        private IEnumerator _WaitForComplete()
        {
            // Polls once per frame until a Success or Fail method changes the status; an action
            // that never completes keeps this coroutine running.
            while(m_state == Status.INITIALIZED) {
                yield return 0;
            }
        }
        
        /// <summary>
        /// アクションのステータス
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// INITIALIZED is the default value of m_state, so a new action counts as not completed
            /// until one of the Success or Fail methods runs.
            /// </summary>
            INITIALIZED,
            SUCCEEDED,
            FAILED,
        };
    }

    // Actionは余計なロジックを持たないようにしたほうが完成度があがる
    public class ActionBase<T> : ActionBase
    {
        /// <summary>
        /// コンテキストを参照するこのアクションを実行する実行体
        /// </summary>
        protected Executor<T> m_executor;

        public T self { get; set; }
        public virtual T executingContext { get; set; }

        /// <summary>
        /// エクゼキュータを設定
        /// </summary>
        public void SetExecutor(Executor<T> executor)
        {
            m_executor = executor;
        }

        /// <summary>
        /// 実行の準備ステップ前の実行する処理（Prepareの直前に呼ばれる）
        /// 
        /// trueを返すと実行が中止される
        /// </summary>
        public virtual bool PrepareImpl(T context)
        {
            return true;
        }

        /// <summary>
        /// 処理の実行 (Execute10と等価）
        /// 
        /// 時間のかかる処理もここで呼ばれる。
        /// 
        /// true: 成功
        /// false: 終了していない場合は何度でも呼ばれる
        /// </summary>
        public virtual bool ExecuteImpl(T context)
        {   
            return false;
        }

        /// <summary>
        /// 終了処理 (Execute10と等価）
        /// 
        /// 時間のかかる処理もここで呼ばれる。
        /// 
        /// true: 成功
        /// false: 終了していない場合は何度でも呼ばれる
        /// </summary>
        public virtual bool FinishImpl(T context)
        {   
            return true;
        }

        /// <summary>
        /// 同期終了処理
        /// </summary>
        public virtual void SyncImpl(T context)
        {
        }

        /// <summary>
        /// アクションの実行時に呼び出される
        /// 具象によって作成
        /// </summary>
        /// <param name="context"></param>
        public virtual IEnumerable<Event> Visualize(T context)
        {
            yield break;
        }
        
        /// <summary>
        /// 準備
        /// </summary>
        public virtual bool Prepare(T context)
        {
            // The flag is set before the hook runs, so it records that Prepare was called, not
            // what the hook returned.
            prepared = true;
            return PrepareImpl(context);
        }

        /// <summary>
        /// 演出に必要な処理実行
        /// </summary>
        public virtual bool Execute(T context)
        {
            // executed turns true on the first call even when ExecuteImpl returns false and
            // Execute is called again.
            executed = true;
            return ExecuteImpl(context);
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public virtual bool Finish(T context)
        {
            // NotifyFinish fires after FinishImpl whatever it returns, so OnComplete is raised on
            // every Finish call, including ones that return false.
            finished = true;
            bool ret = FinishImpl(context);
            NotifyFinish();
            return ret;
        }

        /// <summary>
        /// 遅延処理
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public virtual bool Sync(T context)
        {
            // Only the first Sync runs SyncImpl; later calls log an error and skip it, and every
            // call returns true.
            bool isAlreadySynced = synced;

            synced = true;
            
            if (!isAlreadySynced) {
                // 同期中なので、
                SyncImpl(context);

            } else {
                // 強制中断した場合以外は、同期後に再度同期はある得ないので、
                // エラー出力する
                logger.Error("already synced action: {0}", this);
            }

            return true;
        }
    }
}
