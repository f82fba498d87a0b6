/*
 * Internal contracts shared by the ad clients. A listener raises ad lifecycle events. The banner
 * and interstitial client interfaces each create, load and destroy an ad. A purchase listener
 * carries the purchase callbacks. Each client's Create method takes the ad unit id before LoadAd
 * receives a request.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IAdListener
    {
        void FireAdLoaded();
        void FireAdFailedToLoad(string message);
        void FireAdOpened();
        void FireAdClosing();
        void FireAdClosed();
        void FireAdLeftApplication();
    }

    internal interface IGoogleMobileAdsBannerClient
    {
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
        void LoadAd(AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }

    internal interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);
        void LoadAd(AdRequest request);
        bool IsLoaded();
        void ShowInterstitial();
        void DestroyInterstitial();
        /// <summary>
        /// Takes the purchase listener together with the handler's Android public key, so both
        /// parts of IInAppPurchaseHandler reach the interstitial client.
        /// </summary>
        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
    }

    /// <summary>
    /// Its two methods have the same signatures as OnInAppPurchaseFinished and IsValidPurchase on
    /// the public IInAppPurchaseHandler.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool FireIsValidPurchase(string sku);
    }
}
