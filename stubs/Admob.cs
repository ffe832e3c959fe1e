// Stand-in for the banner ad service: it prints what it is asked and keeps whether a banner is
// shown and where.
using System;

namespace admob
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        private readonly string name;
        private AdSize(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public enum AdPosition { TOP_CENTER }

    public static class Admob
    {
        public static bool bannerShown { get; private set; }
        public static AdPosition bannerPosition { get; private set; }

        public static void showBanner(AdSize size, AdPosition position)
        {
            Console.WriteLine("showBanner " + size + " " + position);
            bannerShown = true;
            bannerPosition = position;
        }

        public static void hideBanner()
        {
            Console.WriteLine("hideBanner");
            bannerShown = false;
        }
    }
}
