// Stand-in for Unity Ads: no ad network; an interstitial is ready once initialized, and showing one
// prints a line.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Console.WriteLine("Ads: initialized for game " + gameId + ", interstitial requested");
        }

        public static bool IsReady() { return initialized; }

        public static void Show() { Console.WriteLine("Ads: interstitial shown"); }
    }
}
