// Stand-in for the AdMob SDK (no ad service here): an ad is marked loaded, and printed when shown.

namespace GoogleMobileAds.Api;

public class AdRequest
{
    public class Builder
    {
        public AdRequest Build() => new AdRequest();
    }
}

public enum AdSize { Banner }

public enum AdPosition { Top }

public class InterstitialAd
{
    string adUnitId;
    bool loaded;

    public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
    public void LoadAd(AdRequest request) { loaded = true; }
    public bool IsLoaded() => loaded;
    public void Show() { loaded = false; Console.WriteLine("InterstitialAd.Show " + adUnitId); }
}

public class BannerView
{
    string settings;

    public BannerView(string adUnitId, AdSize size, AdPosition position) { settings = adUnitId + " " + size + " " + position; }
    public void LoadAd(AdRequest request) { Console.WriteLine("BannerView.LoadAd " + settings); }
}
