/*
 * Stand-in for the Facebook SDK: Init answers at once, ActivateApp does nothing, and ShareLink
 * posts nothing: it counts the shares and keeps the last link for the host to print, and answers
 * with a cancelled result.
 */
using System;

namespace Facebook.Unity {

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface IShareResult : IResult {
        string PostId { get; }
    }

    public static class FB {
        public static bool IsInitialized { get; private set; }
        public static Uri sharedLink;
        public static int shares;

        internal static void reset() {
            IsInitialized = false;
            sharedLink = null;
            shares = 0;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null) {
            IsInitialized = true;
            if (onInitComplete != null) {
                onInitComplete();
            }
        }

        public static void ActivateApp() {
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) {
            sharedLink = contentURL;
            shares++;
            if (callback != null) {
                callback(new CancelledShare());
            }
        }

        private class CancelledShare : IShareResult {
            public bool Cancelled { get { return true; } }
            public string Error { get { return null; } }
            public string PostId { get { return null; } }
        }
    }
}
