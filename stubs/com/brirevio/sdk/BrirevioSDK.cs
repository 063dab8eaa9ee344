// Stand-in for the publisher's ads SDK: there is no ad network here. Ads count as enabled, a request
// is logged, and a rewarded video tells its listener it loaded and completed.
using UnityEngine;

namespace com.brirevio.sdk
{
	public class BrirevioSDK
	{
		static BrirevioSDK instance;

		public static BrirevioSDK GetInstance()
		{
			if (instance == null)
			{
				instance = new BrirevioSDK();
			}
			return instance;
		}

		public bool IsAdsEnabled()
		{
			return true;
		}

		public void InterstitialAd()
		{
			Debug.Log("SDK: interstitial ad");
		}

		public void RewardedVideoAd(IAdsListener listener)
		{
			Debug.Log("SDK: rewarded video ad");
			listener.onAdsLoad();
			listener.onComplete();
		}

		public bool ShouldUseSDKExit()
		{
			return true;
		}

		public void Exit()
		{
			Debug.Log("SDK: exit");
		}
	}
}
