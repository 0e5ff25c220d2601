/*
 * Fills the login-reward gold and cash labels of the panel shown without a Facebook connection,
 * taking the values from ResManager constants when the panel starts. The exit click closes that
 * panel, and the connect click only writes a log line.
 */
using UnityEngine;

public class NoFBConnectManager : MonoBehaviour {

	public static UILabel wLoginRewardGold;
	public static UILabel wLoginRewardCash;
	
	void Start () {
		wLoginRewardGold = GameObject.Find ("Label_DynamicText_LoginReward_GoldPrice_NoFBConn").GetComponent<UILabel>();
		wLoginRewardCash = GameObject.Find ("Label_DynamicText_LoginReward_CashPrice_NoFBConn").GetComponent<UILabel>();
		SetLoginRewardLabel();
	}
	
	public void FBNonConnectExitClick()
	{
		GUIManager.CloseRootPanel("TryFBConnect");
	}
	
	public void TryFBConnectClick()
	{
		Debug.Log("call TryFBConnect");
	}
	
	/// <summary>
	/// This is static but reads the labels that Start stores, so it works only after Start has run.
	/// </summary>
	public static void SetLoginRewardLabel()
	{
		wLoginRewardGold.text	= ResManager.LOGINREWARDGOLD.ToString();
		wLoginRewardCash.text	= ResManager.LOGINREWARDCASH.ToString();
	}
}
