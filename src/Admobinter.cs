using UnityEngine;
using GoogleMobileAds.Api;

public class Admobinter : MonoBehaviour
{
  InterstitialAd interstitial;
  // Use this for initialization
  void Start()
  {
    // Loading begins when the scene starts so the ad can be ready by the time AdmobClick is
    // called.
    RequestInterstitial();
    ShowBannerAd();
  }
private void RequestInterstitial()
  {
    string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    //Create an interstitial.
    interstitial = new InterstitialAd(adUnitId);
    // Create empty ad request
    AdRequest request = new AdRequest.Builder().Build();
    // Load interstitial with the request.
    interstitial.LoadAd(request);
  }
void ShowBannerAd()
  {
    string adId = "YOUR_BANNER_AD_UNIT_ID";
    AdRequest adRequest = new AdRequest.Builder().Build();
    //Create a 320x50 banner at the top of screen.
    BannerView bannerView = new BannerView(adId, AdSize.Banner, AdPosition.Top);
    // load the banner with the request.
    bannerView.LoadAd(adRequest);
  }
/// <summary>
/// Does nothing until the ad has finished loading. It must not be called before Start has run,
/// because interstitial is still null then.
/// </summary>
public void AdmobClick()
  {
    //Check to see Whether the interstitial is loaded or not
    if (interstitial.IsLoaded())
    {
      // show the interstitial
      interstitial.Show();
      RequestInterstitial();
      
           Debug.Log("SHOW AD XXX");
    }
  } }
