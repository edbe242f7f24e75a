/*
 * Stand-in for Unity Ads: ready once initialized; Show counts a shown video, and a rewarded video
 * shown with options is answered as watched to the end.
 */
using System;

namespace UnityEngine.Advertisements {

    public enum ShowResult {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static int videosShown;

        internal static void reset() {
            isInitialized = false;
            videosShown = 0;
        }

        public static void Initialize(string gameId, bool testMode) {
            isInitialized = true;
        }

        public static bool IsReady() {
            return isInitialized;
        }

        public static bool IsReady(string placementId) {
            return isInitialized;
        }

        public static void Show() {
            videosShown++;
        }

        public static void Show(string placementId, ShowOptions showOptions) {
            videosShown++;
            if (showOptions != null && showOptions.resultCallback != null) {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}
