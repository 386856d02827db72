// Stand-in for Unity Ads (an ad service): every placement is ready, and showing one prints which.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool debugMode;
        public static bool IsReady(string placement) => true;
        public static void Show(string placement) => Console.WriteLine("Anuncio mostrado: " + placement);
    }
}
