/*
 * Downloads textures from the concatenated prefix and path with Unity web requests, running on
 * coroutines owned by the caller's MonoBehaviour. A batch load fetches its paths one after
 * another, adds each result to the caller's collection, and then signals completion once. Results
 * are delivered only through callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace PrinoNo.LoadingsLib.Utils
{
    public static class LoadingsUtil
    {
        public static void LoadTexture(MonoBehaviour coroutineHolder, string filePrefix, string path, Action<Texture2D> onComplete)
        {
            coroutineHolder.StartCoroutine(LoadTextureCoroutine(filePrefix, path, onComplete));
        }

        public static void LoadTextures(MonoBehaviour coroutineHolder, string filePrefix, IEnumerable<string> paths, ICollection<Texture2D> textures, Action onComplete)
        {
            coroutineHolder.StartCoroutine(LoadTexturesCoroutine(coroutineHolder, filePrefix, paths, textures, onComplete));
        }

        private static IEnumerator LoadTexturesCoroutine(MonoBehaviour coroutineHolder, string filePrefix, IEnumerable<string> paths, ICollection<Texture2D> textures, Action onComplete)
        {
            foreach (string path in paths)
            {
                // Waiting on each nested load keeps downloads sequential, so textures are added in
                // path order, including nulls for failed loads.
                yield return coroutineHolder.StartCoroutine(LoadTextureCoroutine(filePrefix, path, textures.Add));
            }
            // With no paths, this runs before LoadTextures returns.
            onComplete();
        }

        private static IEnumerator LoadTextureCoroutine(string filePrefix, string path, Action<Texture2D> onComplete)
        {
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(filePrefix + path);
            yield return request.SendWebRequest();
            // A network or HTTP failure yields null, and the callback still runs.
            Texture2D texture = request.isNetworkError || request.isHttpError ? null : DownloadHandlerTexture.GetContent(request);
            onComplete(texture);
        }
    }
}
