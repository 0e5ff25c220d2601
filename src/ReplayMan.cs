/*
 * Runs the continue screen after the player dies. While Player.g_bIsDie is set, Update refreshes
 * the heart icons, the price and the countdown each frame, and closes the offer when the 10-second
 * timer runs out or no continues remain. ContinuePlay either opens the cash shop when cash is
 * short, or charges the price, uses up a continue, resets the timer and resumes the run. Both
 * resuming and exiting clear the four booster flags and the booster data.
 */
using UnityEngine;

public class ReplayMan : MonoBehaviour
{
	/***
	 *  m_objShopPanel         상점 팝업
	 **/
	GameObject m_objShopPanel;
	GameObject m_objTimeHeart;
	GameObject m_objRemainHeart1;
	GameObject m_objRemainHeart2;
	UILabel m_lblCostPrice;
	UILabel m_lblCountDown;
	
	/// <summary>
	/// Starts at 3; HaveShortageMoney prices the continues at 3, 5 and then 10 cash as this drops.
	/// </summary>
	int m_nRemainLife;
	int m_nReqMoney;
	float m_nRemainTime;
	
	bool charDie;
	// Use this for initialization
	void Start ()
	{
		m_nRemainLife = 3;
		m_nRemainTime = 10f;
		m_objShopPanel = GameObject.Find("Panel_PopUpWindow_Shop");
		m_objTimeHeart = GameObject.Find("Sprite_Image_CurrentHeart");
		m_objRemainHeart1 = GameObject.Find("Sprite_Image_RemainHeart1");
		m_objRemainHeart2 = GameObject.Find("Sprite_Image_RemainHeart2");
		m_lblCostPrice = GameObject.Find("Label_DynamicText_CostPrice").GetComponent<UILabel>();
		m_lblCountDown = GameObject.Find("Label_DynamicText_CountDown").GetComponent<UILabel>();
		// Found before being hidden, because GameObject.Find does not return inactive objects.
		m_objShopPanel.SetActive(false);
	}
	
	void Update()
	{
		charDie = Player.g_bIsDie;
		if(charDie == true)
		{
			
			SetHeartSprite();
			
			SetLabel();
			
			
			HaveShortageMoney();
			
			// Checked after SetLabel has already ticked the timer down this frame.
			if(m_nRemainTime < 0 || m_nRemainLife <= 0) ExitReplayPanel();
		}
	}
	
	void HaveShortageMoney()
	{
		switch(m_nRemainLife)
		{
			case 3: m_nReqMoney = 3; break;
			case 2: m_nReqMoney = 5; break;
			case 1: m_nReqMoney = 10; break;
			// For zero or fewer lives the previous price stays in m_nReqMoney.
			default: Debug.Log("ReplayMan(HaveShortageMoney) NeedDebug"); break;
		}
		
	}
	
	public void ContinuePlay()
	{
		int userCash = ResManager.userData.UserCash;
		

		// m_nReqMoney is the price set by the most recent Update.
		if(userCash < m_nReqMoney)	//comparing usercash to Require cash for replay
		{
			m_objShopPanel.SetActive(true);
			GameObject.Find("EscapeManager").GetComponent<EscapeManager>().AddUIObj(m_objShopPanel);
			GameObject.Find("ShopManager").SendMessage("CashShopMenuClick", SendMessageOptions.DontRequireReceiver);
			

		}
		else
		{
			ResManager.userData.UserCash -= m_nReqMoney;
			m_nRemainLife -= 1;
			m_nRemainTime = 10f;
			
			ResManager.WriteSaveData();
			Toast.Analytics.GameAnalytics.traceMoneyConsumption("ContinuePlay","0",m_nReqMoney,ResManager.userData.UserLevel);

			AchievementMan.ReserveUnlockAchievement(ResManager.ACName.CONTINUEPLAY);
			
			
			GameMan.SwitchPanelType("Replay",false);
			GameMan.SwitchPanelType("Game",true);
			// Clearing the flag stops Update from running the countdown.
			Player.g_bIsDie = false;
			GameMan.m_player.ReplayGame();
			for ( int i = 0 ; i < 4 ; i ++ ){
				ResManager.userData.BoosterVal[i] = false;
			}
			Data.Booster.Clear();

		}
	}
	
	public void ExitReplayPanel()
	{
		Debug.Log("ExitReplayPanel");

		GameMan.SwitchPanelType("Result",true);
		GameMan.SwitchPanelType("Replay",false);
		Player.g_bIsDie = false;

		for ( int i = 0 ; i < 4 ; i ++ )
		{
			ResManager.userData.BoosterVal[i] = false;
		}
		Data.Booster.Clear();
	}
	void SetLabel()
	{

		m_lblCostPrice.text = m_nReqMoney.ToString();
		m_lblCountDown.text = ((int)m_nRemainTime).ToString();
		// The fill goes from 0.9 at the 10-second start to 0 at 1 second, then below 0; for
		// example, 5.5 seconds gives (5.5 - 1) / 10 = 0.45.
		m_objTimeHeart.GetComponent<UISprite>().fillAmount = (m_nRemainTime-1)/10;
		
		// The countdown pauses while the shop popup is open.
		if( true == m_objShopPanel.activeInHierarchy)
		return;
		
		m_nRemainTime -= Time.deltaTime;
	}
	
	void SetHeartSprite()
	{
		switch(m_nRemainLife)
		{
			case 2:m_objRemainHeart2.SetActive(false); m_objRemainHeart1.SetActive(true); break;
			case 1:m_objRemainHeart2.SetActive(false); m_objRemainHeart1.SetActive(false); break;
			// The default case covers 3 lives and any other value, and shows both remaining
			// hearts.
			default:m_objRemainHeart2.SetActive(true); m_objRemainHeart1.SetActive(true); break;
		}
	}
}
