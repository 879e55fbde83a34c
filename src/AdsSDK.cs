/*
 * Keeps one persistent Appodeal ad manager alive across scenes, configured from inspector flags.
 * It shows and hides banners, interstitials and rewarded videos, and passes rewarded-video
 * completion on through an event. Awake keeps the first instance, sets up Appodeal and survives
 * scene loads, and Start can then show the banner. Interstitials can be delayed, and a flag blocks
 * overlapping delayed requests. Rewarded-video callbacks mute sound while a video plays. HideAds
 * turns banners and interstitials off and saves that choice through LoadSaveManager.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

// Main  script to initialize all the advertising modules

public class AdsSDK : MonoBehaviour, IRewardedVideoAdListener {
	/// <summary>
	/// Set by the first instance to run Awake; any later instance destroys itself before touching
	/// this.
	/// </summary>
	public static AdsSDK ads;

	[SerializeField]
	bool isTest = false;

	[SerializeField]
	bool isBanner;
	[SerializeField]
	bool isInitialBanner;
	[SerializeField]
	bool isInterstitial;
	[SerializeField]
	bool isRewerdedVideo;

	[SerializeField]
	string AppodealKeyAndroid = string.Empty;
	[SerializeField]
	string AppodealKeyIOS = string.Empty;

	[SerializeField]
	bool isAppodeal = true; //use platform Appodeal or not

	[SerializeField]
	BannerAlignment alignmentBanner = BannerAlignment.Top;

	//Delay for show interstitial ads
	public int minWinLoseInterstitial;
	public int maxWinLoseInterstitial;

	public int minRestartInterstitial;
	public int maxRestartInterstitial;

	/// <summary>
	/// True while a delayed ShowInterstitial is pending, so further ShowInterstitial(float) calls
	/// during the wait are ignored rather than stacking up.
	/// </summary>
	bool activeWaitInterstitial = false;

	public enum BannerAlignment { Top, Bottom };

	public delegate void RewardedVideoDelegate();

	/// <summary>
	/// Raised from onRewardedVideoFinished when the SDK reports a completed rewarded video;
	/// subscribers handle the reward.
	/// </summary>
	public event RewardedVideoDelegate onRewardedFinished;

	void Awake()
	{
		if (ads != null)
		{
			// A second instance is removed at once, so only the first one initializes the SDK and
			// handles ads.
			DestroyImmediate(gameObject);
			return;
		}
		ads = this;
		if (isAppodeal)
		{
			AppodealInit();
		}

		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (isInitialBanner)
		{
			ads.ShowBanner();
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void AppodealInit()
	{
		Appodeal.disableNetwork("startapp");
		Appodeal.disableNetwork("chartboost");
		Appodeal.disableNetwork("inmobi");
		Appodeal.disableNetwork("applovin");
		Appodeal.disableLocationPermissionCheck();
		Appodeal.disableWriteExternalStoragePermissionCheck();

		if (isTest)
		{
			Appodeal.setTesting(isTest);
		}

		// Builds a bitmask of the enabled ad types; for example, banner plus rewarded video gives
		// BANNER | REWARDED_VIDEO, and no flags leaves 0.
		int adTypes = 0;

		if (isBanner)
			adTypes = Appodeal.BANNER;

		if (isInterstitial)
		{
			if (adTypes == 0)
				adTypes = Appodeal.INTERSTITIAL;
			else 	
				adTypes |= Appodeal.INTERSTITIAL;
		}

		if (isRewerdedVideo)
		{
			if (adTypes == 0)
			adTypes = Appodeal.REWARDED_VIDEO;
			else
				adTypes |= Appodeal.REWARDED_VIDEO;

			// Registers this object so that the IRewardedVideoAdListener methods below receive the
			// SDK callbacks.
			Appodeal.setRewardedVideoCallbacks (this);
		}

		Appodeal.initialize(AppodealKeyAndroid, adTypes);

		// A stored hide-ads value of 1 turns banners and interstitials off right after
		// initialization.
		if (LoadSaveManager.GetInstance ().isHideAds == 1) {
			HideAds ();
		}

	}

	bool isAppodealBanner()
	{
		return isAppodeal && isBanner;
	}

	bool isAppodealInterstitial()
	{
		return isAppodeal && isInterstitial && Appodeal.isLoaded (Appodeal.INTERSTITIAL) || Appodeal.isPrecache(Appodeal.INTERSTITIAL);
	}

	public void ShowBanner()
	{
		if (isAppodeal)
		{
			if (isBanner)
			{
				// HideBanner uses the same alignment mapping, so the banner being hidden is the
				// one that was shown.
				switch (alignmentBanner)
				{
				case BannerAlignment.Top:
					Appodeal.show (Appodeal.BANNER_TOP);
					break;
				case BannerAlignment.Bottom:
					Appodeal.show (Appodeal.BANNER_BOTTOM);
					break;
				}
			}
		}
	}

	public void HideBanner()
	{
		if (isAppodeal)
		{
			if (isBanner)
			{
				switch (alignmentBanner)
				{
				case BannerAlignment.Top:
					Appodeal.hide (Appodeal.BANNER_TOP);
					break;
				case BannerAlignment.Bottom:
					Appodeal.hide (Appodeal.BANNER_BOTTOM);
					break;
				}
			}
		}
	}

	public void ShowInterstitial()
	{
		Debug.Log ("Show Interstitial");

		if (isAppodeal)
		{
			if (isInterstitial)
			{
				if (isAppodealInterstitial ())
				{
					Appodeal.show (Appodeal.INTERSTITIAL);
				}
			}
		}

		// Clearing the flag here, after the delayed call has run, lets a new delayed request be
		// scheduled.
		activeWaitInterstitial = false;
	}

	public void ShowInterstitial(float wait)
	{
		if (!activeWaitInterstitial) {
			activeWaitInterstitial = true;
			// Invoke finds the method by its name, so renaming the parameterless ShowInterstitial
			// would stop delayed interstitials without any compile error.
			Invoke ("ShowInterstitial", wait);
		}
	}

	public bool isAppodealRewardedVideo()
	{
		return isAppodeal && isRewerdedVideo && Appodeal.isLoaded (Appodeal.REWARDED_VIDEO);
	}
		
	public void ShowRewerdedVideo()
	{
		Debug.Log ("Show RewerdedVideo");
		// Registers the listener again before each show, so the callbacks below fire for this
		// video.
		Appodeal.setRewardedVideoCallbacks (this);
		LoadSaveManager.GetInstance().isTutorialHint = 1;
		Appodeal.show(Appodeal.REWARDED_VIDEO);
	}
		
		
	public void onRewardedVideoLoaded() {
		print("Video loaded");
	}
	public void onRewardedVideoFailedToLoad() {
		print("Video failed");
	}
	public void onRewardedVideoShown() {
		
		// Game audio stays muted until the SDK reports that the video closed or finished.
		SoundsController.controller.MuteMusic (true);
		SoundsController.controller.MuteSounds (true);

		print("Video shown");
	}

	public void onRewardedVideoClosed()
	{
		SoundsController.controller.MuteMusic (false);
		SoundsController.controller.MuteSounds (false);
		
		print("Video closed");
	}

	public void onRewardedVideoFinished(int amount, string name) {
		
		print("onRewardedVideoFinished");

		if (onRewardedFinished != null) {
			onRewardedFinished ();
		}

		SoundsController.controller.MuteMusic (false);
		SoundsController.controller.MuteSounds (false);
	}

	public void HideAds()
	{
		HideBanner ();
		// With these flags cleared, later ShowBanner and ShowInterstitial calls do nothing, but
		// rewarded video stays available.
		isBanner = false;
		isInterstitial = false;
		LoadSaveManager.GetInstance ().isHideAds = 1;
	}


}
