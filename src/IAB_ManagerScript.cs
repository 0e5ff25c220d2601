/*
 * Connects in-app cash purchases to an Android Java activity. On Android, Start fetches the
 * current Unity activity. RequestBuyingCash passes a shop entry's index, product id and price to
 * that activity. IncreaseCash receives the index back as a string, credits that entry's cash
 * count, saves, and reports the purchase and the cash gain to analytics.
 */
using UnityEngine;

public class IAB_ManagerScript : MonoBehaviour {
	/// <summary>
	/// Stays null off Android, so both uses below sit behind IsAndroid.
	/// </summary>
	private AndroidJavaObject androidJavaObject;
	// Use this for initialization
	void Start () {

		//android 활성화
		if (GameConfig.IsAndroid()) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			androidJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
    }

	public void RequestBuyingCash(int nShopInfosIdx) {
		ShopInfo shopInfo = ResManager.GetShopInfo(nShopInfosIdx);

		Debug.Log("RequestBuyingCash for ShopInfosIdx : " + nShopInfosIdx + "IAB_ID : " + shopInfo.IAB_ID);

		if (GameConfig.IsAndroid()) {

			androidJavaObject.Call("requestBuyingCash", nShopInfosIdx, shopInfo.IAB_ID, shopInfo.CashPrice);
		}

	}
	/// <summary>
	/// Convert.ToInt32 throws on non-numeric text; the parsed index picks the ShopInfo whose
	/// CashCount is credited.
	/// </summary>
	public void IncreaseCash(string strShopInfosIdx)
	{
		int nReceiveShopInfoIdx = System.Convert.ToInt32(strShopInfosIdx);

		Debug.Log("Increase Cash Called with " + nReceiveShopInfoIdx);
		ShopInfo shopInfo = ResManager.GetShopInfo(nReceiveShopInfoIdx);
		ResManager.userData.UserCash += shopInfo.CashCount;
		ResManager.WriteSaveData();
		
		Toast.Analytics.GameAnalytics.tracePurchase(shopInfo.IAB_ID, shopInfo.CashPrice, 0.01f, "USD", ResManager.userData.UserLevel);
		
		Toast.Analytics.GameAnalytics.traceMoneyAcquisition("IAP","0",shopInfo.CashCount,ResManager.userData.UserLevel);
		Debug.Log(shopInfo.IAB_ID + " USD" + shopInfo.CashPrice);
	}
}
