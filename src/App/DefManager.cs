/*
 * Loads the game's data tables (defs) by reflection over the list types that DefTypes reports,
 * each load running as a coroutine on the singleton instance. LoadFromWeb prepares a loader on the
 * main thread, runs its Load on the thread pool, then hands the result to the element type's
 * static methods. The initial _Load overload loads every def, tracks progress through a
 * DefLoadingContext and marks the manager initialised. The name-based overload loads a chosen
 * subset in two steps, first staging each def and then applying it. Both overloads wait on the
 * static isLoading flag, so passes started through them run one at a time.
 */
using MsgPack;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using BindingFlags = System.Reflection.BindingFlags;
using UnityEngine;

namespace President.App
{
    /// <summary>
    /// Def 로딩을 담당합니다.
    /// Def는 게임 진행시 사용할 데이터 테이블에 해당합니다.
    /// </summary>
    public class DefManager : SingletonBehaviour<DefManager>
    {
        /// <summary>
        /// FlattenHierarchy lets the reflective lookups below find public static Load, Unload,
        /// Prepare and similar methods even when a base class of the def type declares them.
        /// </summary>
        private static BindingFlags flags = BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static;
        private static bool m_isInitialized = false;
        /// <summary>
        /// Set only during the initial _Load and exposed as loadingContext. It is null at other
        /// times, so LoadFromWeb skips progress counting outside that pass.
        /// </summary>
        private static DefLoadingContext m_defLoadingContext = null;

        public static event Action<string, Exception> OnCatchException = delegate { };
      
        private static Logger logger = new Logger("def.manager");

        /// <summary>
        /// Counts thread-pool loads in flight. Only main-thread coroutines change it, and
        /// LoadFromWeb waits while it exceeds 3, which allows up to four concurrent loads.
        /// </summary>
        private static int threadQueueCount = 0;

        // properties 
        public static bool isInitialized
        {
            get
            {
                // Reports false during any load, including a reload that follows a successful
                // initialisation.
                return m_isInitialized && !isLoading;
            }
        }
        public static bool isLoading { get; private set; }

        public static IProgressable loadingContext
        {
            get { return m_defLoadingContext; }
        }

        /// <summary>
        /// 초기화되지 않은 상태로 표시합니다.
        /// </summary>
        public static void MarkUninitialize()
        {
            m_isInitialized = false;
        }

        /// <summary>
        /// 앱에 진입한 이후, Def 를 최초로 로드해 옵니다.
        /// </summary>
        public static void InitialLoad(System.Action onComplete)
        {
            DefManager.Instance.StartCoroutine(_Load(onComplete));
        }

        /// <summary>
        /// 필요에 따라 명시적으로 호출하는 Def 로드입니다.
        /// 필요 없거나, DefManager.Load 콜 사이트에서
        /// onComplete 를 처리할 수 있는 영역이라면
        /// InitialLoad로 통합하는 것을 검토해 주세요.
        /// </summary>
        public static void Load(System.Action onComplete)
        {
            DefManager.Instance.StartCoroutine(_Load(onComplete));
        }

        /// <summary>
        /// Returns def version.
        /// </summary>
        public int GetVersion()
        {
            return AssetVersionManager.Instance.GetVersionForDirectory("Def");
        }

        /// <summary>
        /// Reload
        /// </summary>
        public static void ReloadAll()
        {
            // Names come from DefTypes.GetTypes, and _Load matches them against the last segment
            // of each list type's element type name.
            string[] defNames = DefTypes.GetTypes().Select(x => GetTypeName(x)).ToArray();
            Load(defNames, () => { });
        }

        /// <summary>
        /// 앱 진입 이후에 한번씩 Def를 로드해 옵니다.
        /// </summary>
        private static IEnumerator _Load(System.Action onComplete, bool threading = true)
        {
            // A second request waits here, frame by frame, until the running pass clears
            // isLoading.
            while (isLoading)
            {
                yield return null;
            }
            isLoading = true;

            m_defLoadingContext = new DefLoadingContext();

            var defTypes = DefTypes.GetListTypes().ToArray();
            int loadingCount = defTypes.Length;

            // ToArray starts all the coroutines at once. Every exit branch of LoadFromWeb invokes
            // the callback, failures included, so loadingCount reaches zero even when a def
            // throws.
            var coroutines = defTypes
                .Select((x, i) => DefManager.Instance.StartCoroutine(LoadFromWeb(x, threading, delay: i, callback: () =>
                    {
                        loadingCount--;
                    })))
                .ToArray();

            while (loadingCount > 0)
            {
                yield return 0;
            }
            // State is reset before onComplete runs, so the callback already sees isInitialized as
            // true and can start another load.
            m_isInitialized = true;
            isLoading = false;
            m_defLoadingContext = null;
            onComplete();
        }

        public static void Load(string[] defNames, System.Action onComplete)
        {
            DefManager.Instance.StartCoroutine(_Load(defNames, onComplete));
        }

        public static IEnumerator _Load(string[] defNames, System.Action onComplete)
        {
            while (isLoading)
            {
                yield return null;
            }
            isLoading = true;
            // Combined delegates run in the order they were added, so the caller's onComplete
            // still sees isLoading as true, and the flag is cleared only afterwards.
            onComplete += () => { isLoading = false; };

            ValidationContext validator = null;

            if (UnityEngine.Application.isEditor)
            {
                validator = new ValidationContext();
                validator.Start();
            }

            // For example, a list type whose element type is X.Y.Item is selected when defNames
            // contains "Item".
            var loadTypes = from type in DefTypes.GetListTypes()
                            let elementType = type.GetGenericArguments()[0]
                            let name = GetTypeName(elementType)
                            where defNames.Contains(name)
                            select type;

            // These loads run with prepare set, so each def is staged through its static Prepare
            // instead of replacing live data. The coroutines start together and are awaited in
            // order.
            foreach (var coroutine in loadTypes
                .Select((x, i) => DefManager.Instance.StartCoroutine(LoadFromWeb(x, true, true, delay: i)))
                .ToArray())
            {
                yield return coroutine;
            }

            // Every selected def is staged before any LoadFromPrepared call, which keeps the
            // swap-in step together at the end.
            foreach (var t in loadTypes)
            {
                var elmType = t.GetGenericArguments()[0];
                var unload = elmType.GetMethod("LoadFromPrepared", flags);
                unload.Invoke(null, null);
            }

            if (validator != null)
            {
                validator.Finish();
            }

            GC.Collect();

            onComplete();
        }

        /// <summary>
        /// Def를 로드합니다.
        /// </summary>
        /// <param name="type">Def list type</param>
        public static IEnumerator LoadFromWeb(Type type, bool threading = true, bool prepare = false, bool dontUseCache = false, int delay = 0, Action callback = null)
        {
            // The type is expected to be a generic list whose first type argument is the def
            // element type. That type's short name is used for logging and error reporting.
            var elementType = type.GetGenericArguments()[0];
            var name = GetTypeName(elementType);
            Debug.Log(name);

            object obj = null;
            Exception exception = null;
            
            if (m_defLoadingContext != null)
                m_defLoadingContext.loadingCount++;

            var loading = true;
            var loader = DefTypes.LoadDef(elementType);

            // Preparation runs on the main thread and advances one step per frame; dontUseCache
            // switches it to PrepareForValidate.
            var prep = dontUseCache
                ? loader.PrepareForValidate()
                : loader.Prepare();
            
            while (prep.MoveNext())
            {
                yield return 0;
            }

            while (threadQueueCount > 3)
                yield return null;
            threadQueueCount++;
            loading = true;
            // loader.Load runs on a worker thread. Its result or failure comes back through the
            // captured obj, exception and loading locals, which the coroutine polls each frame.
            ThreadPoolWrapper.QueueUserWorkItem((state) =>
            {
                try
                {
                    obj = loader.Load();

                    var list = obj as IList;
                    if (list.Count == 0)
                    {
                        Debug.LogWarning(string.Format("empty def: {0}", type));
                    }
                    
                    if (m_defLoadingContext != null)
                        m_defLoadingContext.completeCount++;
                }
                catch (Exception e)
                {
                    
                    ExceptionDebugger.DetectUnsupportedException(e);
                    exception = e;
                    
                }
                finally
                {
                    loading = false;
                }
            });

            while (loading)
            {
                yield return null;
            }
            threadQueueCount--;
            
            // On failure, subscribers receive the def name and the exception. With prepare set,
            // the data is only staged. Otherwise the element type's current data is unloaded
            // before the new list is loaded.
            if (exception != null)
            {
                OnCatchException(name, exception);
                callback.SafeInvoke();
                yield break;
            }
            else if (prepare)
            {
                var method = elementType.GetMethod("Prepare", flags);
                method.Invoke(null, new[] { obj });
                callback.SafeInvoke();
                yield break;
            }
            else
            {
                var unload = elementType.GetMethod("Unload", flags);
                unload.Invoke(null, null);
                var method = elementType.GetMethod("Load", flags);
                method.Invoke(null, new[] { obj });
                callback.SafeInvoke();
                yield break;
            }
        }
        
        /// <summary>
        /// Unload Def
        /// </summary>
        public static void Unload()
        {
            foreach (var type in DefTypes.GetListTypes())
            {
                var elementType = type.GetGenericArguments()[0];
                // Each def element type's static Unload is called through reflection; Reload below
                // does the same with Reload.
                var unload = elementType.GetMethod("Unload", flags);
                unload.Invoke(null, null);
            }
        }

        public static void Reload()
        {
            foreach (var type in DefTypes.GetListTypes())
            {
                var elementType = type.GetGenericArguments()[0];
                var reload = elementType.GetMethod("Reload", flags);
                reload.Invoke(null, null);
            }
        }

        private static object LoadFromMsgPack(Type t, byte[] bytes)
        {
            var obj = ObjSerializer.Deserialize(t, new DeserializationRoot(MsgPack.MsgPack.Deserialize(bytes)));
            return obj;
        }

        private static object LoadFromJSON(Type t, string str)
        {
            return Serializer.jsonSerializer.Deserialize(t, str);
        }

        private static string GetTypeName(Type t)
        {
            // Keeps the text after the last dot, so a type printed as "A.B.Item" yields "Item".
            return t.ToString().Split('.').Last();
        }

        private static string ByteArrayToString(byte[] ba)
        {
            // Writes two lowercase hex digits per byte, so {0x0A, 0xFF} becomes "0aff".
            var hex = new StringBuilder(ba.Length * 2);
            foreach (var b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        private static bool BytesEquals(byte[] a, byte[] b)
        {
            // Differing lengths return false at once; otherwise the first mismatching byte returns
            // false.
            if (a.Length != b.Length)
                return false;
            else
            {
                for (int i = 0; i < a.Length; i++)
                {
                    if (a[i] != b[i])
                        return false;
                }
            }

            return true;
        }
    }

    class DefLoadingContext : IProgressable
    {
        public int completeCount = 0;
        public int loadingCount = 0;

        float IProgressable.value
        {
            get
            {
                return progress;
            }
        }

        public float progress
        {
            get
            {
                // Gives the fraction of started loads that have finished, e.g. 6 of 8 gives 0.75.
                // When nothing has started, both counts are 0 and the float division gives NaN.
                return (float)this.completeCount / (float)this.loadingCount;
            }
        }
    }
}
