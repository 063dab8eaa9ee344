// Stand-in for the ads SDK's listener: holds the two callbacks a rewarded video calls.
using System;

namespace com.brirevio.sdk
{
	public class IAdsListener
	{
		public readonly Action onAdsLoad;
		public readonly Action onComplete;

		public IAdsListener(Action onAdsLoad, Action onComplete)
		{
			this.onAdsLoad = onAdsLoad;
			this.onComplete = onComplete;
		}
	}
}
