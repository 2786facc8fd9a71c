/*
 * Downloads textures keyed by string id and caches them in static dictionaries, and also offers
 * plain URL downloads to memory or to a file. Ids queued with AddToLoad are drained one at a time
 * from Update. The in-flight flag blocks a new start, the main queue goes before the retry queue,
 * and retries wait MinRetryInterval seconds after the last failure. A queued id that keeps failing
 * is dropped after MaxNumTrying attempts. LoadFor skips the queues and starts at once.
 * OnLoadedOrClean fires after every stored texture and every Clean so that views can refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using PrinoNo.AssFramework.Core.Modules;
using PrinoNo.CoreLib.Patterns.Singleton;
using PrinoNo.CoreLib.Utils.UnityBased;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;
using PrinoNo.LoadingsLib.Utils;

namespace CyveVik.Core.Modules.Loadings
{
    public class LoadingsModule : BaseMonoModule<LoadingsModule>
    {
        public const string UserPrefix = "u";
        public const string ChatPrefix = "c";
        public const string EventPrefix = "e";

        public const string TempPrefix = "t";
        
        /// <summary>
        /// Starts with an empty handler so Invoke works even with no subscribers.
        /// </summary>
        public static event Action OnLoadedOrClean = () => { };

        private static readonly Dictionary<string, Texture2D> TextureById = new Dictionary<string, Texture2D>();
        private static readonly Dictionary<string, string> UrlById = new Dictionary<string, string>();
        /// <summary>
        /// Counts failures of queued loads per id. The entry is removed once the limit is reached.
        /// </summary>
        private static readonly Dictionary<string, int> NumTryingById = new Dictionary<string, int>();

        private readonly List<string> _idsToLoad = new List<string>();
        private readonly List<string> _idsToRetryLoad = new List<string>();

        /// <summary>
        /// Seconds, compared against Time.time.
        /// </summary>
        private const float MinRetryInterval = 2;
        private const int MaxNumTrying = 3;
        /// <summary>
        /// True from the start of a queued load until its callback. LoadFor does not touch it, so a
        /// direct load can run alongside a queued one.
        /// </summary>
        private bool _isLoadingNow;
        private float _lastFailTime;

        /// <summary>
        /// Starts a download at once, outside the queues and the retry counting. Both callbacks are
        /// invoked without a null check, so callers must pass non-null actions.
        /// </summary>
        public static void LoadFor(string id, string url, Action onSuccess, Action onFail)
        {
            Instance.LoadForImpl(id, url, onSuccess, onFail);
        }

        /// <summary>
        /// Removes the id from both queues and from the URL and texture caches, but leaves its
        /// failure count. A download already running for the id still stores its texture when it
        /// finishes.
        /// </summary>
        public static void Clean(string id)
        {
            Instance._idsToLoad.Remove(id);
            Instance._idsToRetryLoad.Remove(id);
            UrlById.Remove(id);
            TextureById.Remove(id);
            OnLoadedOrClean.Invoke();
        }

        /// <summary>
        /// Returns null until a texture for the id has loaded.
        /// </summary>
        public static Texture2D GetBy(string id)
        {
            if (!TextureById.ContainsKey(id))
            {
                return null;
            }

            return TextureById[id];
        }

        public static string GetUrlBy(string id)
        {
            if (!UrlById.ContainsKey(id))
            {
                return string.Empty;
            }

            return UrlById[id];
        }

        /// <summary>
        /// Always records the URL, even for an id whose texture is cached. A cached id is not
        /// queued again, so a new URL for it takes effect only after Clean. An id already in the
        /// main queue is not added twice.
        /// </summary>
        public static void AddToLoad(string id, string url)
        {
            UrlById[id] = url;
            if (TextureById.ContainsKey(id))
            {
                return;
            }

            if (!Instance._idsToLoad.Contains(id))
            {
                Instance._idsToLoad.Add(id);
            }
        }

        /// <summary>
        /// Buffers the whole response in memory and hands the DownloadHandler to onSuccess.
        /// </summary>
        public static void Load(string url, Action<float> onProgress, Action<DownloadHandler> onSuccess, Action onFail)
        {
            Instance.StartCoroutine(LoadCoroutine(url, false, string.Empty, onProgress, onSuccess, null, onFail));
        }

        /// <summary>
        /// Streams the response to path and hands that path to onSuccess.
        /// </summary>
        public static void LoadFile(string url, string path, Action<float> onProgress, Action<string> onSuccess, Action onFail)
        {
            Instance.StartCoroutine(LoadCoroutine(url, true, path, onProgress, null, onSuccess, onFail));
        }

        private void Update()
        {
            LoadIfNeed();
        }

        /// <summary>
        /// Starts at most one queued load per frame, and none while one is running.
        /// </summary>
        private void LoadIfNeed()
        {
            if (_isLoadingNow)
            {
                return;
            }

            if (_idsToLoad.Count > 0)
            {
                TryLoad(_idsToLoad);
            }
            else
            {
                if (_idsToRetryLoad.Count > 0)
                {
                    // For example, a failure at time 10.0 means the next retry starts on the first
                    // frame where Time.time is past 12.0.
                    if (Time.time > _lastFailTime + MinRetryInterval)
                    {
                        TryLoad(_idsToRetryLoad);
                    }
                }
            }
        }

        private void TryLoad(IList<string> ids)
        {
            string id = ids.RemoveAndGet(0);
            var url = UrlById[id];
            _isLoadingNow = true;
            // Success only clears the flag. A failure count left by earlier attempts stays, so a
            // later failure of the same id goes on counting from it.
            LoadForImpl(id, url, () =>
                {
                    _isLoadingNow = false;
                },
                () =>
                {
                    HandleLoadingFail(id);
                });
        }

        /// <summary>
        /// The library callback's null texture is treated as failure. On success any texture
        /// already cached for the id is replaced in the dictionary.
        /// </summary>
        private void LoadForImpl(string id, string url, Action onSuccess, Action onFail)
        {
            UrlById[id] = url;
            LoadingsUtil.LoadTexture(this, string.Empty, url, (t) =>
            {
                if (t != null)
                {
                    TextureById[id] = t;
                    OnLoadedOrClean.Invoke();
                    onSuccess.Invoke();
                }
                else
                {
                    onFail.Invoke();
                }
            });
        }

        /// <summary>
        /// Counting starts from the stored count, or the int default of 0 for a new id. With
        /// MaxNumTrying 3, the first failure gives 1 and the second gives 2, and both requeue the
        /// id. The third gives 3, which drops the id and its count, so an id is tried three times
        /// in all.
        /// </summary>
        private void HandleLoadingFail(string id)
        {
            _lastFailTime = Time.time;
            _isLoadingNow = false;
            var numTryings = CollectionsUtil.GetOrAddDefault(id, NumTryingById);
            numTryings++;
            if (numTryings < MaxNumTrying)
            {
                NumTryingById[id] = numTryings;
                _idsToRetryLoad.Add(id);
            }
            else
            {
                NumTryingById.Remove(id);
            }
        }

        /// <summary>
        /// Reports progress as 0 at the start, then the request's downloadProgress each frame while
        /// it is pending, then 1 at the end, even when the request failed.
        /// </summary>
        private static IEnumerator LoadCoroutine(string url, bool useFile, string path, Action<float> onProgress, Action<DownloadHandler> onSuccessData, Action<string> onSuccessFile, Action onFail)
        {
            onProgress?.Invoke(0);

            var request = UnityWebRequest.Get(url);
            request.downloadHandler = useFile ? (DownloadHandler) new DownloadHandlerFile(path) : new DownloadHandlerBuffer();
            request.SendWebRequest();

            while (!request.isDone)
            {
                onProgress?.Invoke(request.downloadProgress);
                yield return null;
            }

            onProgress?.Invoke(1);
            HandleRequestFinished(useFile, path, onSuccessData, onSuccessFile, onFail, request);
        }

        private static void HandleRequestFinished(bool useFile, string path, Action<DownloadHandler> onSuccessData, Action<string> onSuccessFile, Action onFail,
            UnityWebRequest request)
        {
            // Any UnityWebRequest result other than Success (connection, protocol or data
            // processing error) calls onFail.
            if (request.result == UnityWebRequest.Result.Success)
            {
                if (useFile)
                {
                    onSuccessFile?.Invoke(path);
                }
                else
                {
                    onSuccessData?.Invoke(request.downloadHandler);
                }
            }
            else
            {
                onFail?.Invoke();
            }
        }
    }
}
