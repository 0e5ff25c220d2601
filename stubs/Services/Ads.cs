// Stand-ins for the AdBuddiz and Unity Ads services and the Tapjoy offer wall: no ad is ever
// ready and nothing is shown; each call is written to the log.
using UnityEngine;

public static class AdBuddizBinding
{
	public static void SetAndroidPublisherKey(string strKey)
	{
		Engine.LogServiceCall("AdBuddiz.SetAndroidPublisherKey");
	}

	public static void CacheAds()
	{
		Engine.LogServiceCall("AdBuddiz.CacheAds");
	}

	public static void ShowAd()
	{
		Engine.LogServiceCall("AdBuddiz.ShowAd (no ad ready)");
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string strGameId, bool bTestMode)
		{
			Engine.LogServiceCall("Advertisement.Initialize");
		}

		public static bool isReady()
		{
			return false;
		}

		public static void Show()
		{
			Engine.LogServiceCall("Advertisement.Show");
		}
	}
}

public class TapjoyManager : MonoBehaviour
{
	public void ShowOfferWall()
	{
		Engine.LogServiceCall("Tapjoy.ShowOfferWall");
	}
}
