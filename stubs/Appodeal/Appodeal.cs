// Stand-in for the Appodeal ad SDK (not Appodeal's code; ads are a service that is not rebuilt here):
// an interstitial is "shown" by a printed line once that ad type is initialised.
using System;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 3;
        static int initialised;

        /// <summary>
        /// The app key is ignored here, unlike Appodeal, which identifies the app by it.
        /// </summary>
        public static void initialize(string appKey, int adTypes) => initialised |= adTypes;

        public static void show(int adTypes)
        {
            if ((initialised & adTypes) == adTypes)
            {
                Console.WriteLine("Ad: interstitial shown");
            }
        }
    }
}
