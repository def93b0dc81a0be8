// Stand-in of the ad service: always ready, as the service is in its test mode, and shows nothing.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => System.Console.WriteLine("Advertisement: interstitial shown");
    }
}
