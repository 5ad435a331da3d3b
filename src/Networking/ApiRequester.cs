/*
 * Sends game API calls through a named request queue and turns the replies into typed responses.
 * Request bumps a context counter that tags the request's log lines. Debug settings can then fail
 * the call at random or delay it. _Request serializes the Api on a worker thread, encrypts it into
 * a form field, queues the POST and passes the reply text to TryParseResponse. TryParseResponse
 * decrypts, uncompresses, checks the X-SIGNATURE header and deserializes, all off the main thread.
 * A reply that deserializes updates the authorized clock, OnReceiveResponse listeners and the
 * asset version index before the caller's callback runs, and real failures are also raised on
 * OnError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using System.Runtime.InteropServices;
using Debug = UnityEngine.Debug;

namespace President.Networking
{
    public class ApiRequester : SingletonBehaviour<ApiRequester>
    {
        //
        // Static Section
        //

        static Logger logger = new Logger("networking.api");

        //
        // Instance Section
        //
        [Range(0, 1)]
        [SerializeField]
        private float m_errorRate;

        /// <summary>
        /// Incremented once per Request call and passed down as that request's context, which
        /// prefixes its log lines and is handed to the queue.
        /// </summary>
        int m_context;
        RequestQueue m_queue;

        string m_cityRegion = null;
        bool m_freezeTime = false;

        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check; it fires for every
        /// reply that deserializes, including replies that carry a server error.
        /// </summary>
        public event Action<ApiResponse> OnReceiveResponse = delegate { };
        /// <summary>
        /// Raised through SafeInvoke for transport, parameter-building, deserialization and server
        /// errors; the simulated errors in _RequestWeak never reach it.
        /// </summary>
        public Action<Error> OnError;

        /// <summary>
        /// When non-null, only Api types listed here may move the authorized clock; null lets every
        /// type through.
        /// </summary>
        private Type[] m_timeAdjustMask = null;

		public ApiRequester()
		{
			m_queue = new RequestQueue("API");
		}

        public string cityRegion {
            get { return m_cityRegion; }
            set { m_cityRegion = value; }
        }

        public bool freezeTime
        {
            get { return m_freezeTime; }
            set { m_freezeTime = value; }
        }

        public bool isWorking
        {
            get
            {
                return m_queue.isWorking;
            }
        }

        public string session
        {
            get;
            set;
        }

        /// <summary>
        /// Api types marked with UseDefaultKeyAttribute always use the default network hash;
        /// otherwise the key comes from the player prefs model, and the default hash is used when
        /// that key is null or empty.
        /// </summary>
        public string GetEncryptionKey(Api api)
		{
			object attr = api.GetType().GetAttribute<UseDefaultKeyAttribute>();
			if (attr != null) {
				return Cipher.DEFAULT_NETWORKHASH;
			}
            var key = String.Empty;

            if (String.IsNullOrEmpty (key)) {
                key = SingletonBehaviour<President.App.Main>.Instance.playerPrefsModel.key;
            }

            if(key == null || key.Length == 0) return Cipher.DEFAULT_NETWORKHASH;

            return key;
		}

		/// <summary>
		/// Used as the second decryption key in TryParseResponse, so a reply encrypted with the
		/// default hash still parses when the player key does not fit.
		/// </summary>
		public string GetDefaultEncryptionKey(Api api)
		{
			return Cipher.DEFAULT_NETWORKHASH;
		}

        /// <summary>
        /// Convenience overload for callers that do not need the WWW object.
        /// </summary>
        public YieldInstruction Request<T>(Api api, Action<Error, T> callback)
        {
            return Request<T>(api, (e, t, w) => { callback(e, t); });
        }

        /// <summary>
        /// Returns the started coroutine so callers can yield on it until the request has finished.
        /// </summary>
        public YieldInstruction Request<T>(Api api, Action<Error, T, WWW> callback)
        {
            ++m_context;
            return StartCoroutine(_RequestWeak(api, callback, m_context));
        }

        private IEnumerator _RequestWeak<T>(Api api, Action<Error, T, WWW> callback, int context)
        {
            // With networkErrorRate 0.25, about one call in four fails at once with SimulatedError
            // and never touches the queue.
            if (UnityEngine.Random.Range(0, 1.0f) < PresidentDebugCommands.networkErrorRate) {
                callback(Error.SimulatedError, default(T), null);
            } else {
                // The delay is networkDelay scaled by a random factor between 0.5 and 1.5; for
                // networkDelay 2 it lands between 1 and 3.
                yield return StartCoroutine(_Request<T>(api, callback, context, PresidentDebugCommands.networkDelay * UnityEngine.Random.Range(0.5f, 1.5f)));
            }
        }

        /// <summary>
        /// Skipped while freezeTime is set, or when a mask is active and this Api type is not in
        /// it; forceAdjustTime picks ForceSetAuthorizedTime over SetAuthorizedTime.
        /// </summary>
        void AdjustTime(Api api, DateTime time)
        {
            if (freezeTime)
            {
                return;
            }
            if (m_timeAdjustMask != null && Array.IndexOf(m_timeAdjustMask, api.GetType()) == -1)
            {
                return;
            }

            if (api.forceAdjustTime) {
                TimeProvider.defaultProvider.ForceSetAuthorizedTime(time);
            } else {
                TimeProvider.defaultProvider.SetAuthorizedTime(time);
            }
        }

        void UpdateAssetIndex(List<AssetVersionInfo> versionInfoList)
        {
            AssetVersionManager.Instance.UpdateAssetVersionInfo(versionInfoList);
        }

        private void CreateRequestParams(Api api, Action<byte[]> callback)
        {
            StartCoroutine(_CreateRequestParams(api, callback));
        }

        /// <summary>
        /// The final callback runs on a pool thread and receives null when serialization or form
        /// encoding fails, or when the Api has no POST params; _Request tells these cases apart
        /// with HasPostParams.
        /// </summary>
        private IEnumerator _CreateRequestParams(Api api, Action<byte[]> callback)
        {
            bool isDone = false;
            var form = new WWWForm();

            byte[] serialized = null;
            // The finally block sets isDone even when serialization throws, so the wait loop below
            // always ends, with serialized left null on failure.
            ThreadPoolWrapper.QueueUserWorkItem((state) => {
                try {
                    serialized = Serializer.Serialize(api);
                } catch (Exception e) {
                    e.DetectUnsupportedException();
                } finally {
                    isDone = true;
                }
            });
            while (!isDone)
            {
                yield return 0;
            }

            if (serialized == null) {
                callback(null);
                yield break;
            }

            var encrypted = Encrypt(api, serialized);

            // With dontEncrypt the data field holds the Api as JSON plus a debug field; otherwise
            // it holds the encrypted serialized bytes.
            if (Credentials.Instance.dontEncrypt) {
                form.AddField("data", Serializer.jsonSerializer.Serialize(api));
                form.AddField("debug", "dontEncrypt");
            } else {
                form.AddField("data", encrypted);
            }

            ThreadPoolWrapper.QueueUserWorkItem((state) => {
                byte[] requestParams = null;
                try {
                    requestParams = api.HasPostParams() ? form.data : null;
                } catch (Exception e) {
                    e.DetectUnsupportedException();
                } finally {
                    // Invoked in finally so that a failed form encoding still reports null,
                    // instead of leaving _Request polling forever.
                    callback(requestParams);
                }
            });
        }

        /// <summary>
        /// The coroutine ends only after isDone has been set by the queue callback or the parse
        /// callback.
        /// </summary>
        IEnumerator _Request<T>(Api api, Action<Error, T, WWW> callback, int context, float delay)
        {
			if (api is IHasDummyResponse) {
				callback(Error.None, (T)(api as IHasDummyResponse).GetDummyResponse(), null);
                yield break;
			}

            // This local logger shadows the static one and prefixes each line with this request's
            // context number.
            var logger = ApiRequester.logger.Prefix(context);

            // In the editor, every POST parameter is written to the network log as a key:value
            // line before sending.
            if (UnityEngine.Application.isEditor) {
                var log = string.Empty;
                var postParams = api.GetPostParams();
                foreach (var key in postParams.Keys)
                {
                    log += string.Format("{0}:{1}\n", key, postParams[key]);
                }

                NetworkLogManager.RequestLog(api.GetURL(), log);
            }

            Error error = null;
            WWW www = null;
            bool isDone = false;
            byte[] requestParams = null;
            bool isCreateParamsDone = false;
            CreateRequestParams(api, (x) =>
            {
                requestParams = x;
                isCreateParamsDone = true;
            });

            while (!isCreateParamsDone)
            {
                yield return 0;
            }

            // Null params count as a failure only when the Api expects a POST body, which covers
            // serialization and form-encoding failures.
            if (requestParams == null && api.HasPostParams())
            {
                OnError.SafeInvoke<Error>(Error.Unknown);
                callback(Error.Unknown, default(T), null);
                yield break;
            }

            m_queue.Request(api.GetURL(), requestParams, (e, w) => {
                www = w;
                error = e;
                if (error != null && error.hasError) {
                    OnError.SafeInvoke<Error>(error);
                    callback(error, default(T), null);
                    isDone = true;
                    return;
                }

                var text = www.text;
                StartCoroutine(TryParseResponse<T>(api, text, www.responseHeaders, context, (response, ex) =>
                {
                    isDone = true;
                    // A null response means decryption, the signature check or deserialization
                    // failed, so the exception is wrapped as a deserialize error.
                    if (response == null)
                    {
                        var parseException = Error.CreateFailedToDeserialize(ex);
                        logger.Error("{0}, {1}", parseException, api);
                        OnError.SafeInvoke<Error>(parseException);
                        callback(parseException, default(T), null);
                        return;
                    }
                    else if (response.error.hasError)
                    {
                        // Server-side errors are logged and raised but do not stop processing:
                        // time, listeners and asset versions are still updated, and the caller
                        // gets the error alongside the payload.
                        logger.Error("{0}, {1}", response.error, api);
                        OnError.SafeInvoke<Error>(response.error);
                    }


                    if (response != null)
                    {
                        AdjustTime(api, response.time);
                        OnReceiveResponse(response);
                        UpdateAssetIndex(response.assetVersion);
                    }
                    else
                    {
                        callback(Error.Unknown, default(T), null);
                        return;
                    }
                    // This is the only path that hands the caller the WWW; every error path passes
                    // null.
                    callback(response.error, response.response, www);
                }));
                }, delay, context);

            while (!isDone)
            {
                yield return 0;
            }            
        }

        /// <summary>
        /// Throws when the X-SIGNATURE header is missing or Cipher.verify rejects it for the
        /// uncompressed bytes; TryParseResponse catches the throw and moves on to the next key.
        /// </summary>
        void ValidateSignature(byte[] uncompressed, Dictionary<string, string> responseHeader)
        {
            if(responseHeader.ContainsKey("X-SIGNATURE") == false)
            {
                throw new Exception("X-signature does not exist in response header.");
            }

            string signature = responseHeader["X-SIGNATURE"];
            bool hasVerified = Cipher.verify(uncompressed, signature);
            if (hasVerified == false)
            {
                throw new Exception("failed to verify signature.");
            }        
        }

        string Encrypt(Api api, byte[] bytes)
        {           
            return Cipher.EncryptRJ128ByteToString(GetEncryptionKey(api), Cipher.DEFAULT_IV_128, bytes);
        }

        byte[] DecryptAndUncompress(Api api, string text, string key)
        {
            var bytes = Cipher.DecryptRJ128Byte(key, Cipher.DEFAULT_IV_128, text);
            return GzUncompressByte(bytes);            
        }

        /// <summary>
        /// Decodes on a pool thread and reports either (response, null) or (null, exception) from
        /// the coroutine once the worker has finished.
        /// </summary>
        IEnumerator TryParseResponse<T>(Api api, string text, Dictionary<string,string> responseHeader, int context, Action<ApiResponse<T>, Exception> callback)
        {
            Exception exception = null;
            bool finished = false;
            ApiResponse<T> ret = null;
            bool dontEncrypt = Credentials.Instance.dontEncrypt;
            byte[] uncompressed = null;
            // Both keys are resolved here, before the worker starts.
            string key = GetEncryptionKey(api);
            string secondaryKey = GetDefaultEncryptionKey(api);

            // Parsing waits, checked once per frame, for as long as the Api's waitSignal is true.
            while (api.waitSignal)
            {
                yield return 0;
            }
            ThreadPoolWrapper.QueueUserWorkItem((state) => {
                try {
                    if (dontEncrypt) {
                        ret = Serializer.jsonSerializer.Deserialize<ApiResponse<T>>(text);
                        uncompressed = null;
                    } else {
                        Exception lastException = null;
                        // The player key is tried first, then the default hash, and the null
                        // sentinel ends the loop by throwing the first failure. If the player key
                        // fails the signature check and the default hash passes, ret comes from
                        // the second pass; if both fail, the player-key exception is thrown.
                        string[] keyList = { key, secondaryKey, null };
                        foreach (var k in keyList) {
                            if (k == null) {
                                throw lastException == null ? new InvalidOperationException("invaild reponse") : lastException;
                            }
                            try {
                                uncompressed = DecryptAndUncompress(api, text, k);
                                ValidateSignature(uncompressed, responseHeader);
                                ret = Serializer.Deserialize<ApiResponse<T>>(uncompressed);
                                break;
                            } catch (Exception e) {
                                e.DetectUnsupportedException();
                                if (lastException == null) {
                                    lastException = e;
                                }
                            }
                        }
                    }
                } catch (Exception e) {
                    // Any failure leaves ret null and records the exception for the callback.
                    e.DetectUnsupportedException();
                    ret = null;
                    exception = e;
                } finally {
                    finished = true;
                }
            });
            while (!finished)
            {
                yield return 0;
            }
            if (exception != null)
            {
              logger.Prefix(context).Error("exception: {0}", exception);
            }
            callback(ret, exception);
        }

        /// <summary>
        /// Public static wrapper over FastZlib.Uncompress, used after decryption.
        /// </summary>
        public static byte[] GzUncompressByte(byte[] gzEncrypted)
        {
            var bytes = FastZlib.Uncompress(gzEncrypted);

            return bytes;
        }

        /// <summary>
        /// Calling this with no types leaves an empty mask, which blocks all time adjustment,
        /// whereas ClearTimeAdjustMask allows all of it.
        /// </summary>
        public void SetTimeAdjustMask(params Type[] apis)
        {
            m_timeAdjustMask = apis;
        }

        public void ClearTimeAdjustMask()
        {
            m_timeAdjustMask = null;
        }
    }

    /// <summary>
    /// Typed reply envelope: the shared ApiResponse fields plus the payload stored under the
    /// response key, which is marked Optional.
    /// </summary>
    public class ApiResponse<T> : ApiResponse
    {
        [SerializableField("response"), Optional]
        protected T m_response;

        public ApiResponse() {}

        /// <summary>
        /// Builds a response in code; the version is stored as an XorInt.
        /// </summary>
        public ApiResponse(T response, Error error, DateTime time, int version, List<AssetVersionInfo> assetVersion)
        {
            this.m_response = response;
            this.m_error = error;
            this.m_time = time;
            this.m_version = (XorInt)version;
            this.m_assetVersion = assetVersion;
        }

        public T response
        {
            get { return m_response; }
        }
    }

    /// <summary>
    /// Fields shared by every reply, filled by the serializer from the named keys; numeric values
    /// are held as XorInt and converted to int by the getters.
    /// </summary>
    public abstract class ApiResponse
    {
        /// <summary>
        /// Defaults to Error.None, so a reply without an error key counts as having no error.
        /// </summary>
        [SerializableField("error"), Optional]
        protected Error m_error = Error.None;

        [SerializableField("actions"), Optional]
        public List<PresidentAction> am;

        /// <summary>
        /// Unlike most fields here, time and version are not marked Optional.
        /// </summary>
        [SerializableField("time")]
        protected DateTime m_time;

        [SerializableField("version")]
        protected XorInt m_version;

        [SerializableField("assetVersion"), Optional]
        protected List<AssetVersionInfo> m_assetVersion;

        /// <summary>
        /// currentGold, dpRank and vipPoint stay -1 when their key is missing, while dp stays 0.
        /// </summary>
        [SerializableField("currentGold"), Optional]
        protected XorInt m_currentGold = (XorInt)(-1);

        [SerializableField("dpRank"), Optional]
        protected XorInt m_currentDpRank = (XorInt)(-1);

        [SerializableField("dp"), Optional]
        protected XorInt m_currentDp = (XorInt)0;

        [SerializableField("vipPoint"), Optional]
        protected XorInt m_currentVipPoint = (XorInt)(-1);

        protected ApiResponse() { }

        public Error error
        {
            get { return m_error; }
        }

        public List<President.Models.PresidentAction> actionListModel
        {
            get { return am; }
        }

        public DateTime time
        {
            get { return m_time; }
        }

        public int version
        {
            get { return (int)m_version; }
        }

        public List<AssetVersionInfo> assetVersion
        {
            get { return m_assetVersion; }
        }

        public int currentGold
        {
            get { return (int)m_currentGold; }
        }

        public int currentDpRank
        {
            get { return (int)m_currentDpRank; }
        }

        public int currentDp
        {
            get { return (int)m_currentDp; }
        }

        public int currentVipPoint
        {
            get { return (int)m_currentVipPoint; }
        }
    }
}
