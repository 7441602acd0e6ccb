// Stand-in for Google Mobile Ads (GoogleMobileAds.Api), which can't be had here: an interstitial that loads at once
// and, when shown, prints one line instead of an ad.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd {
        string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { Console.WriteLine("Interstitial ad shown (" + adUnitId + ")"); }
        public void Destroy() { loaded = false; }
    }
}
