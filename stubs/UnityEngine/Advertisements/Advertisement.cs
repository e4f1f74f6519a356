// Stand-in for Unity Ads 1.x (UnityEngine.Advertisements): supported and ready once initialised; a shown ad reports itself finished in the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool _initialized;

        internal static void Reset()
        {
            _initialized = false;
            allowPrecache = false;
        }

        public static bool isSupported { get { return true; } }

        public static bool allowPrecache { get; set; }

        /// <summary>
        /// The appId and testMode arguments are ignored here. Ads are ready at once, whereas Unity
        /// Ads becomes ready only after it has fetched ads.
        /// </summary>
        public static void Initialize(string appId, bool testMode)
        {
            _initialized = true;
        }

        public static bool isReady(string zoneId = null)
        {
            return _initialized;
        }

        public static bool IsReady()
        {
            return _initialized;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (!_initialized)
            {
                Debug.LogError("Advertisement.Show: Unity Ads is not initialized");
                return;
            }
            Debug.Log("Unity Ads: an ad is shown");
            Action<ShowResult> callback = options == null ? null : options.resultCallback;
            // This stub always reports Finished, whereas Unity Ads can also report Skipped or
            // Failed.
            EngineHost.Later(() =>
            {
                if (callback != null)
                {
                    callback(ShowResult.Finished);
                }
            });
        }
    }
}
