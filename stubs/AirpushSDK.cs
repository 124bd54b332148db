// Stand-in for the ad SDK: no ad server is here; it holds at most one cached video ad, and a shown
// ad closes at once, as if its viewer closed it. It reports to the AdListenerManager on its object.
using System;
using UnityEngine;

namespace AirpushSDK
{
	public class AdListenerManager : MonoBehaviour
	{
		public Action OnAdStarted, OnAdDestroyed, OnAdCashed;
		public Action<string> OnErrorOccurred;
	}

	public class CallAdManager : MonoBehaviour
	{
		bool cached;

		AdListenerManager Listener => GetComponent<AdListenerManager>();

		public void call_Vast3D()
		{
			if (cached)
			{
				Listener.OnErrorOccurred?.Invoke("ErrorType: INTEGRATION, Message: vast3d ad available in cache, request ignored.");
				return;
			}
			cached = true;
			Listener.OnAdCashed?.Invoke();
		}

		public void call_ShowCachedAd()
		{
			if (!cached)
			{
				Listener.OnErrorOccurred?.Invoke("vast3d:INTEGRATION:Video ad is not available in cache");
				return;
			}
			cached = false;
			Listener.OnAdStarted?.Invoke();
			Listener.OnAdDestroyed?.Invoke();
		}
	}
}
