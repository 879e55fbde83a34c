// Stand-in for the Appodeal ad service SDK: remembers the ad types it was started with, shows
// banners and interstitials as log lines, and plays a rewarded video at once to its listener.
using UnityEngine;

namespace AppodealAds.Unity.Common {
	public interface IRewardedVideoAdListener {
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed();
	}
}

namespace AppodealAds.Unity.Api {
	using AppodealAds.Unity.Common;

	public static class Appodeal {
		public const int INTERSTITIAL = 1;
		public const int BANNER = 2;
		public const int BANNER_BOTTOM = 4;
		public const int BANNER_TOP = 8;
		public const int REWARDED_VIDEO = 16;

		static int types;
		static IRewardedVideoAdListener listener;

		public static void initialize(string appKey, int adTypes) { types |= adTypes; }
		public static bool isLoaded(int adType) { return (types & adType) != 0; }
		public static bool isPrecache(int adType) { return isLoaded(adType); }

		public static bool show(int adType) {
			if (adType == BANNER_TOP || adType == BANNER_BOTTOM) return Banner(adType, "shown");
			if (!isLoaded(adType)) return false;
			if (adType == INTERSTITIAL) {
				Debug.Log("interstitial shown");
			} else if (adType == REWARDED_VIDEO) {
				Debug.Log("rewarded video shown");
				if (listener != null) {
					listener.onRewardedVideoShown();
					listener.onRewardedVideoFinished(1, "hint");
					listener.onRewardedVideoClosed();
				}
			}
			return true;
		}

		public static void hide(int adType) { Banner(adType, "hidden"); }

		static bool Banner(int adType, string state) {
			if (!isLoaded(BANNER)) return false;
			Debug.Log("banner " + state + ": " + (adType == BANNER_TOP ? "top" : "bottom"));
			return true;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener l) { listener = l; }
		public static void disableNetwork(string network) { }
		public static void disableLocationPermissionCheck() { }
		public static void disableWriteExternalStoragePermissionCheck() { }
		public static void setTesting(bool test) { }
	}
}
