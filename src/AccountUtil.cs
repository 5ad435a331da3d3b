/*
 * Wraps the native game-service sign-in and auth-info requests behind callback queues. Setup
 * subscribes to the NativeReceiver sign-in and auth-info events, stores the prefs model and may
 * start a sign-in at once. SignIn and DeriveAuthInfo each keep at most one native request in
 * flight. Callers that arrive meanwhile are queued, and the matching Handle method drains that
 * queue with the single result. SignOut fails any waiting sign-in callbacks and resets the flags,
 * and the static helpers name the service and device by platform.
 */
namespace President {
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine;
    using President.Models;

    public class AccountUtil
    {
        private static readonly Logger logger = new Logger("account");

        /// <summary>
        /// Assigned in Setup and written by HandleSignIn and SignOut, so Setup must run before any
        /// sign-in result or sign-out.
        /// </summary>
        private PlayerPrefsModel m_prefs;

        private bool m_connected = false;
        /// <summary>
        /// True from the native sign-in request until HandleSignIn or SignOut clears it; while
        /// true, further SignIn calls only queue.
        /// </summary>
        private bool m_connecting = false;
        private bool m_deriving = false;

        /// <summary>
        /// Callers waiting on the in-flight sign-in; entries may be null, which SafeInvoke skips
        /// when the queue is drained.
        /// </summary>
        private Queue<Action<bool>> m_connectCallbacks = new Queue<Action<bool>>();
        private Queue<Action<CTuple<bool, AuthInfo>>> m_derivings = new Queue<Action<CTuple<bool, AuthInfo>>>();

        public bool isConnecting { get { return m_connecting; } }
        public bool isConnected { get { return m_connected; } }

        public void Setup(PlayerPrefsModel prefs)
        {   
            // Each call to Setup adds one more subscription to each of these events.
            SingletonBehaviour<NativeReceiver>.Instance.OnSignin += HandleSignIn;
            SingletonBehaviour<NativeReceiver>.Instance.OnDeriveAuthInfo += HandleDeriveAuthInfo;
            
            m_prefs = prefs;

            // A null or empty token takes this path whatever isConnectedToGameService holds.
            if (string.IsNullOrEmpty(prefs.token)) {
                // まだ一度もサーバに接続していないのでサインインする
                SignIn();
                return;
            }

            if (prefs.isConnectedToGameService) {
                // 前回接続していた場合は
                // サインインをここで行う
                SignIn();
            }
        }

        /// <summary>
        /// ログインする
        /// </summary>
        public void SignIn(Action<bool> callback = null)
        {
            // Already connected: the caller gets true at once and no native call is made; a null
            // callback is fine because SafeInvoke checks it.
            if (m_connected) {
                // 成功しているので無視
                callback.SafeInvoke(true);
                return;
            }
            else if (m_connecting) {
                // 接続中は完了時に知らせる
                m_connectCallbacks.Enqueue(callback);
                return;
            }
            else {
                // 接続中
                m_connecting = true;
                // Queued before the native call, so the callback is already waiting whenever
                // HandleSignIn fires.
                m_connectCallbacks.Enqueue(callback);

                // 認証サービスへの接続
                Native.Instance.authAchievementService();
            }
        }

        /// <summary>
        /// ログアウトする
        /// </summary>
        public void SignOut()
        {
            // 未接続に
            m_prefs.isConnectedToGameService = false;
            
            // サインインイベントで失敗を投げる
            while (m_connectCallbacks.Count > 0) {
                // Each waiting caller gets false; the persisted flag was cleared first, so a later
                // Setup with a saved token will not sign in on its own.
                m_connectCallbacks.Dequeue().SafeInvoke(false);
            }

            m_connecting = false;
            m_connected = false;

            Native.Instance.unauthAchievementService();
        }

        /// <summary>
        /// サービスのユーザ識別子を返す（Google Play GameService / GameCenter）
        /// </summary>
        public string GetUserIdentifier()
        {
            return Native.Instance.getServiceUserIdentifier();
        }

        /// <summary>
        /// サービスのユーザのハッシュキーを返す（Google Play GameService / GameCenter）
        /// </summary>
        public string GetUserKey()
        {
            return Native.Instance.getServiceUserKey();
        }

        /// <summary>
        /// 認証サービスから認証情報を取り出す
        /// </summary>
        public void DeriveAuthInfo(Action<CTuple<bool, AuthInfo>> callback)
        {
            // Without a live connection the caller gets (false, null) straight away and no native
            // request is made.
            if (!m_connected) {
                // 接続していないので失敗
                callback(CTuple.Create(false, (AuthInfo)null));
                return;
            }

            if (m_deriving) {
                // 取得処理中は完了時に知らせる
                m_derivings.Enqueue(callback);
                return;
            }

            // 取得中
            m_deriving = true;
            // Queued before the request, as in SignIn, so the single HandleDeriveAuthInfo call
            // answers it along with any later waiters.
            m_derivings.Enqueue(callback);
            
            // 認証情報取得
            Native.Instance.deriveAuthInfo();
        }

        /// <summary>
        /// 認証情報を取得できたときのコールバック
        /// </summary>
        private void HandleDeriveAuthInfo(AuthInfo info)
        {
            m_deriving = false;

            // Success is judged only by whether info is non-null: a null payload gives (false,
            // null) to every queued caller, and all of them receive the same tuple instance.
            var tuple = CTuple.Create(info != null, info);
            while (m_derivings.Count > 0) {
                m_derivings.Dequeue().SafeInvoke(tuple);
            }
        }

        /// <summary>
        /// サインインイベントのコールバック
        /// </summary>
        /// <param name="result"></param>
        private void HandleSignIn(bool result)
        {
            // The result goes both to memory and to the persisted prefs, so a failed sign-in also
            // stops Setup from signing in on the next launch when a token exists.
            m_connecting = false;
            m_connected = result;
            m_prefs.isConnectedToGameService = result;

            while (m_connectCallbacks.Count > 0) {
                m_connectCallbacks.Dequeue().SafeInvoke(result);
            }
        }

        /// <summary>
        /// GameCenterかどうか
        /// </summary>
        public static bool IsGameCenter()
        {
            // Only IPhonePlayer counts as GameCenter/iOS here and in the two helpers below; every
            // other platform, the editor included, reports GooglePlay/Android.
            return (Application.platform == RuntimePlatform.IPhonePlayer);
        }

        public static string GetAuthServiceName()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? "GameCenter" : "GooglePlay";
        }

        public static string GetAuthDeviceName()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
        }

        /// <summary>
        /// Payload handed to HandleDeriveAuthInfo; every field is marked Optional and mapped by its
        /// SerializableField name.
        /// </summary>
        public class AuthInfo
        {
            [Optional]
            [SerializableField("accountName")]
            public string accountName;
            [Optional]
            [SerializableField("key")]
            public string key;
            [Optional]
            [SerializableField("platformKey")]
            public string platformKey;
            [Optional]
            [SerializableField("url")]
            public string url;
            [Optional]
            [SerializableField("isFacebook")]
            public bool isFacebook;
        }
    }
}
