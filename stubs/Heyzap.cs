// Stand-in for the Heyzap ad SDK, which cannot be had here: each call prints one line, and a video is available
// after Fetch until it is shown.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int flags) => Console.WriteLine("Heyzap started (" + publisherId + ")");
    }

    public static class HZVideoAd
    {
        static bool fetched;

        public static void Fetch() { fetched = true; Console.WriteLine("Heyzap video fetched"); }

        public static bool IsAvailable() => fetched;

        public static void Show() { fetched = false; Console.WriteLine("Heyzap video shown"); }
    }

    public static class HZInterstitialAd
    {
        public static void Show() => Console.WriteLine("Heyzap interstitial shown");
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public string Position;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options) => Console.WriteLine("Heyzap banner shown at " + options.Position);

        public static void Hide() => Console.WriteLine("Heyzap banner hidden");
    }
}
