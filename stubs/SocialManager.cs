// Stand-in for the game's ad service (banner and interstitial ads): ads are not rebuilt, each request is logged.
using UnityEngine;

public class SocialManager {
	public static readonly SocialManager Instance = new();

	public void ShowBanner() => Debug.Log("ads ShowBanner");
	public void HideBanner() => Debug.Log("ads HideBanner");
	public void ShowInterstitialAds() => Debug.Log("ads ShowInterstitialAds");
	public void RequestInterstitial() => Debug.Log("ads RequestInterstitial");
}
