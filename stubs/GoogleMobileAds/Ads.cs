// Stand-in for the Google Mobile Ads plug-in's BannerView, InterstitialAd, AdRequest and AdSize.
// There is no ad network: each request, show or destroy prints one line. AdPosition is the
// plug-in's own enum in src/, which this assembly cannot see, so the banner takes it as an Enum.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
        public override string ToString() => "SmartBanner";
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string line;
        public BannerView(string adUnitId, AdSize adSize, Enum position) { line = $"Ad: banner {adUnitId} {adSize} {position}"; }
        public void LoadAd(AdRequest request) => Console.WriteLine(line + " requested");
        public void Destroy() => Console.WriteLine(line + " destroyed");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Console.WriteLine($"Ad: interstitial {adUnitId} requested");
        public void Show() => Console.WriteLine($"Ad: interstitial {adUnitId} shown");
    }
}
