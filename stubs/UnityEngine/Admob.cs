/*
 * Stand-in for the AdMob plug-in: no ad is fetched; the banner's state is kept for the host to
 * print.
 */
namespace admob {

    public class AdSize {
        public static AdSize Banner { get; } = new AdSize();
    }

    public class AdPosition {
        public const int TOP_RIGHT = 3;
    }

    public class Admob {
        private static Admob instance;
        public bool initialized;
        public bool bannerShown;

        internal static void reset() {
            instance = null;
        }

        public static Admob Instance() {
            if (instance == null) {
                instance = new Admob();
            }
            return instance;
        }

        public void initAdmob(string bannerID, string fullID) {
            initialized = true;
        }

        public void showBannerRelative(AdSize size, int position, int marginY) {
            bannerShown = true;
        }

        public void removeBanner() {
            bannerShown = false;
        }
    }
}
