// Stand-in for the ad network behind ADUtil: no ad service, an ad "plays" at once and reports through the callbacks.
// No ad is ready until the host or a test says so.
using System;
using UnityEngine;

namespace com.selredor.utils
{
    public class ADUtil
    {
        public enum AD_TYPE
        {
            Video,
            FullScreen,
        }

        public enum AD_STYLE
        {
            AddEnergy,
            FunnyGame,
            UnlockLevel,
            GetFreeRelive,
            PreReliveGameOver,
        }

        public static Action AdStartShowCallback;
        public static Action<AD_STYLE> AdShowSuccessCallback;
        public static Action<AD_STYLE, string> AdShowFailCallback;

        private static ADUtil _Instance;

        /// <summary>The style of the ad shown last.</summary>
        public AD_STYLE AdStyle;

        /// <summary>Readiness of each ad type, set by the host or a test.</summary>
        public bool IsVideoReady;
        public bool IsFullScreenReady;

        /// <summary>When set by the host or a test, every ad fails with this error.</summary>
        public string FailError;

        public static ADUtil Instance()
        {
            if (_Instance == null) _Instance = new ADUtil();
            return _Instance;
        }

        public bool IsAdReady(AD_TYPE type) => type == AD_TYPE.Video ? IsVideoReady : IsFullScreenReady;

        public void ShowVideoAD(AD_STYLE style) => Show(AD_TYPE.Video, style);

        public void ShowFullScreenAD(AD_STYLE style) => Show(AD_TYPE.FullScreen, style);

        private void Show(AD_TYPE type, AD_STYLE style)
        {
            AdStyle = style;
            AdStartShowCallback?.Invoke();
            Debug.Log("[ad] " + type + " ad played: " + style);
            if (FailError != null) AdShowFailCallback?.Invoke(style, FailError);
            else AdShowSuccessCallback?.Invoke(style);
        }
    }
}
