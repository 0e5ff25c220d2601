/*
 * Runs the lobby screen. Awake and Start store scene objects in static fields, fill the gold,
 * cash, level, stat and booster labels from ResManager.userData, and Update refreshes several of
 * them every frame. Popups open and close through OpenRootPanel and CloseRootPanel, which other
 * scripts can call without an instance because the panel references are static. Booster buttons
 * deduct or refund gold, copy the choice into the saved BoosterVal flags and save at once, and the
 * next Start refunds any flag still set. A static first-entry flag chooses between Google Play
 * login and score submission, and whether a tutorial prompt may be offered.
 */
using UnityEngine;
using System.Collections;
using System;
using ex2D.Details;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Slider bounds for the stat bars. The divisors 550 and 650 in InitCharStatLabel equal max
	/// minus min for HP (900 − 350) and speed (1400 − 750).
	/// </summary>
	private const float m_nMaxHP 		= 900f;
	private const float m_nMaxSpeed 	= 1400f;
	private const float m_nMaxPower 	= 5f;
	private const float m_nMaxItemEffect 	= 20f;
	private const float m_nMinHP 		= 350f;
	private const float m_nMinSpeed 	= 750f;
	private const float m_nMinPower 	= 0f;
	private const float m_nMinItemEffect 	= 0f;

	private static GameObject m_objProgressbarHP;
	private static GameObject m_objProgressbarPower;
	private static GameObject m_objProgressbarBuff;
	private static GameObject m_objProgressbarSpeed;
	private static GameObject m_objBestScore;
	
	/// <summary>
	/// Static so that static methods and other managers can reach the popups without a GUIManager
	/// instance. Awake fills them.
	/// </summary>
	public static GameObject p_pnNotice;
	public static GameObject p_pnSetting;
	public static GameObject p_pnShop;
	public static GameObject p_pnLevelUp;
	public static GameObject p_pnSelectCostume;
	public static GameObject p_pnMain;
	public static GameObject p_pnGooglePlay;
	public static GameObject p_pnLanguageChange;
	
	public static GameObject p_pnTutorial_BoosterUse;
	public static GameObject p_pnTutorial_Costume;
	public static GameObject p_pnTutorial_Free;
	public static GameObject p_pnTutorial_LevelUp;
	public static GameObject p_pnTutorial_StateInfo;
	
	/// <summary>
	/// These instance references are never assigned in this class, so they must already be set on
	/// the component before Start calls DisableAllBooster.
	/// </summary>
	public GameObject p_wdNonOwnCostume;
	public GameObject p_wdOwnCostume;
	public GameObject p_wdStartDiveOff;
	public GameObject p_wdStartDiveOn;
	public GameObject p_wdPowerUpOff;
	public GameObject p_wdPowerUpOn;
	public GameObject p_wdHPUpOff;
	public GameObject p_wdHPUpOn;
	public GameObject p_wdShieldOff;
	public GameObject p_wdShieldOn;
	
	public GameObject objBuyingCharacterEffect;
	public Transform objBuyingCharacterEffectTransform;
	
	public static GameObject notSelectBooster;
	public static GameObject SelectBooster;
	public static GameObject g_goMsgSp;
	
	public static UILabel 	   wdCashLabel;
	public static UILabel 	   wdGoldLabel;

	public static UILabel 	   wdUserLevel;
	/// <summary>
	/// Index order is HP, Speed, Power, ItemDuration, matching the lookups in Start and the writes
	/// in InitCharStatLabel.
	/// </summary>
	public static UILabel[] wdCharStat = new UILabel[4];
	public static UILabel wdBoosterName, wdBoosterDesc;
	
	/// <summary>
	/// The index equals the booster id passed to GetBoosterInfo: 0 PowerUp, 1 StartDive, 2 Shield,
	/// 3 HPUp.
	/// </summary>
	public static UILabel[] wdBoosterPrice = new UILabel[4];
	public static UILabel wdCharPrice;
	
	public static UISprite spriteCharName;

	public static exSpriteAnimation charAnimation;
	
	/// <summary>
	/// These are session toggles for the four booster buttons. The saved counterpart is
	/// userData.BoosterVal, which uses the same index map, and Start resets all four to false.
	/// </summary>
	public static bool m_isStartDiveCheck;
	public static bool m_isPowerUpCheck;
	public static bool m_isHPUpCheck;
	public static bool m_isShieldCheck;
	
	/// <summary>
	/// Starts at −1, so the first charAnimationPlay call always starts a clip.
	/// </summary>
	private int m_charId = -1;
	private int m_cosId = -1;
	
	public static CharInfo charInfos;
	
	public static EscapeManager escapeManager;
	GameObject objAniPanel;
	exSprite tempExSprite;
	
	TutorialManager tm;

	/// <summary>
	/// Static, so it keeps its value across scene loads. It is true only for the first Start of the
	/// process and is cleared at the end of Start.
	/// </summary>
	private static bool g_bFirstGUIMan = true;
	/// <summary>
	/// 100 is the value before any SetBoosterLabel call, and SetBoosterLabelAgain treats anything
	/// above 99 as "no booster shown".
	/// </summary>
	private static byte m_byLastBoosterType = 100;

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Loads data in Awake, so ResManager.userData is ready before any Start in the scene reads
		// it.
		ResManager.ReadData();
		
		// GameObject.Find returns only active objects, so these panels must be active when the
		// scene loads. Start hides them through CloseAllRootPanel only after these references are
		// held.
		p_pnNotice = GameObject.Find("Panel_PopUpWindow_Notice");
		p_pnSetting = GameObject.Find("Panel_PopUpWindow_Setting");
		p_pnShop = GameObject.Find("Panel_PopUpWindow_Shop");
		p_pnLevelUp = GameObject.Find("Panel_PopUpWindow_LevelUp");
		p_pnSelectCostume = GameObject.Find("Panel_PopUpWindow_SelectCostume");
		p_pnMain = GameObject.Find("Panel_Main");
		p_pnGooglePlay = GameObject.Find("Panel_PopUpWindow_GooglePlayMenu");
		p_pnLanguageChange = GameObject.Find("Panel_PopUpWindow_Setting_LanguageChange");
		
		p_pnTutorial_BoosterUse = GameObject.Find("Panel_Tutorial_BoosterUseGuide");
		p_pnTutorial_Costume = GameObject.Find("Panel_Tutorial_CostumeGuide");
		p_pnTutorial_Free = GameObject.Find("Panel_Tutorial_FreeGuide");
		p_pnTutorial_LevelUp = GameObject.Find("Panel_Tutorial_LevelUpGuide");
		p_pnTutorial_StateInfo = GameObject.Find("Panel_Tutorial_StateInfoGuide");
	}
	
	
	void Start () {
		// The click handlers read tm.lastType to close a matching tutorial, so tm must exist
		// before any button press.
		tm = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		objAniPanel = GameObject.Find("Sprite_Animation_MainPanel_Character");
		tempExSprite = objAniPanel.GetComponent<exSprite>();
		
		UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		
		AdBuddizBinding.SetAndroidPublisherKey("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds();
		
		// Integer Random.Range excludes its max, so the first roll passes for 3501 of 10000 values
		// (about 35%). The second, independent roll runs only when the first fails or the device
		// is not Android. It passes for 5001 of 10000 values and also needs an ad ready, so on
		// Android with an ad ready about 0.35 + 0.65 × 0.50 ≈ 67.5% of loads show an ad.
		if( UnityEngine.Random.Range(0, 10000) <= 3500 && GameConfig.IsAndroid())
		{
			AdBuddizBinding.ShowAd();
		}
		else if( UnityEngine.Random.Range(0, 10000) <= 5000 && GameConfig.IsAndroid() && UnityEngine.Advertisements.Advertisement.isReady() )
		{
			UnityEngine.Advertisements.Advertisement.Show();
		}
		
		// Each lobby load starts with every booster off. UnusualCloseCheckBooster later clears the
		// saved flags and refunds their gold, so the buttons and the gold balance agree.
		m_isStartDiveCheck 	= false;
		m_isPowerUpCheck 	= false;	
		m_isHPUpCheck 		= false;
		m_isShieldCheck 	= false;
		
		escapeManager = GameObject.Find("EscapeManager").GetComponent<EscapeManager>();
		
		charAnimation = GameObject.Find("Sprite_Animation_MainPanel_Character").GetComponent<exSpriteAnimation>();
		
		g_goMsgSp = GameObject.Find("GameObject_SpawnPoint_ChangeLabel");
		
		notSelectBooster= GameObject.Find("Container_Switch1_NoSelectBooster");
		SelectBooster	= GameObject.Find("Container_Switch1_SelectBooster");
		
		spriteCharName  = GameObject.Find("Sprite_Text_CharacterName").GetComponent<UISprite>();
		
		m_objProgressbarHP 		= GameObject.Find("Container_ProgressBar_CharacterInfo_HP");
		m_objProgressbarPower 	= GameObject.Find("Container_ProgressBar_CharacterInfo_Power");
		m_objProgressbarBuff 	= GameObject.Find("Container_ProgressBar_CharacterInfo_ItemEffect");
		m_objProgressbarSpeed 	= GameObject.Find("Container_ProgressBar_CharacterInfo_Speed");
		m_objBestScore			= GameObject.Find("Label_DynamicText_BestScore");
		
		wdCashLabel 		= GameObject.Find("Label_DynamicText_Price_Cash").GetComponent<UILabel>();
		wdGoldLabel 		= GameObject.Find("Label_DynamicText_Price_Gold").GetComponent<UILabel>();
		
		wdUserLevel = GameObject.Find("Label_DyamicText_Level").GetComponent<UILabel>();
		
		wdCharStat[0] = GameObject.Find("Label_DynamicText_Value_HP").GetComponent<UILabel>();
		wdCharStat[1] = GameObject.Find("Label_DynamicText_Value_Speed").GetComponent<UILabel>();
		wdCharStat[2] = GameObject.Find("Label_DynamicText_Value_Power").GetComponent<UILabel>();
		wdCharStat[3] = GameObject.Find("Label_DynamicText_Value_ItemDuration").GetComponent<UILabel>();

		wdBoosterName = GameObject.Find("Label_DynamicText_BoosterName").GetComponent<UILabel>();
		wdBoosterDesc = GameObject.Find("Label_DynamicText_BoosterDescription").GetComponent<UILabel>();
		
		wdCharPrice = GameObject.Find("Label_DynamicText_Character_Price").GetComponent<UILabel>();			//Buying Character
		wdBoosterPrice[0] = GameObject.Find("Container_Button_Booster_PowerUp").transform.FindChild("Label_DynamicText_Price").GetComponent<UILabel>();	//Bosters
		wdBoosterPrice[1] = GameObject.Find("Container_Button_Booster_StartDive").transform.FindChild("Label_DynamicText_Price").GetComponent<UILabel>();
		wdBoosterPrice[2] = GameObject.Find("Container_Button_Booster_Shield").transform.FindChild("Label_DynamicText_Price").GetComponent<UILabel>();
		wdBoosterPrice[3] = GameObject.Find("Container_Button_Booster_HPUp").transform.FindChild("Label_DynamicText_Price").GetComponent<UILabel>();
		
		// Must be set before InitCharStatLabel, which dereferences charInfos.
		charInfos = ResManager.GetCharInfo(ResManager.userData.UsingCharId);
		
		InitGoldCashLabel();
		
		InitCharStatLabel();
		
		// Shows booster 0's name and description by default, and sets m_byLastBoosterType to 0.
		SetBoosterLabel( 0 );
		
		InitLevelLabel();
		
		
		//Check
		CharacterBoughtCheck();
		
		InitBoosterInfo();
		ShopManager.SetShopLabel();
		
		// Applies the saved BGM setting to the AudioSource on this object.
		if( ResManager.userData.PlayBGMSound == false )
		{
			PlayBGM(false);
		}
		else
		{
			PlayBGM(true);
		}
		
		
		// SelectCostumeManager keeps its own charInfos, so it is set separately here before the
		// costume list is built.
		SelectCostumeManager.charInfos = ResManager.GetCharInfo(ResManager.userData.UsingCharId);
		SelectCostumeManager.InitCostume();
		SelectCostumeManager.SetCostumeInfoLabel();
		
		GameObject objGamePlayGameManager = GameObject.Find("GooglePlayGame_Manager");
			
		// On the first lobby entry of the process the game logs in. On later entries, such as a
		// return from Scene_Game, it submits the saved high score instead.
		if(objGamePlayGameManager != null)
		{
			GooglePlayGame_Manager gm = objGamePlayGameManager.GetComponent<GooglePlayGame_Manager>();
					
			if(gm == null)
				Debug.Log("gm is null");

			// First Login
			if(g_bFirstGUIMan)
			{	
				gm.Login();
			}
			else // Game playing
			{
				
				gm.SubmitScore(ResManager.userData.HighScore);
			}
		}
		
		// Reserved Clear
		AchievementMan.SubmitReserved();
		

		
		// Unusual close check booster is on / add gold
		UnusualCloseCheckBooster();
		
		// Runs after the refund and resets only the visuals: all four buttons show their off
		// state.
		DisableAllBooster();
		
		// Hides every popup now that Awake has captured the references.
		CloseAllRootPanel();
		// tutorial
		{
			// The first entry of the process offers no tutorial.
			if( g_bFirstGUIMan ) // first
			{
			}
			else
			{
				Debug.Log("Not First Enter");
				
				SaveDataForm data = ResManager.userData;
				
				// This else-if chain opens at most one prompt per lobby entry, the first that
				// matches in this order. Each branch sets its shown flag so the prompt never
				// repeats.
				if( data.GamePlayCnt >= 1 && data.IsBoosterUseGuideShown == false ) // boosters
				{
					Debug.Log("Boosters");
					tm.OpenTutorial(TutorialManager.Tutorial_Type.Boosters);
					ResManager.userData.IsBoosterUseGuideShown = true;
				}
				else if(data.HighScore >= 8000 && data.LastRateAppGamePlayCnt == 0 ) // rate app
				{
					// Shown once. LastRateAppGamePlayCnt moves from 0 to 1, which blocks this
					// branch afterwards.
					Debug.Log("RateApp");
					NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.RateApp);
					OpenRootPanel("Notice");
					NoticeManager.NoticePopUpType(true);
					ResManager.userData.LastRateAppGamePlayCnt = 1;	
				}
				else if(!data.IsLevelUpGuideShown && data.GamePlayCnt >= 3 && data.UserLevel == 1 && data.UserGold >= 500) // level up
				{
					Debug.Log("LevelUp");
					tm.OpenTutorial(TutorialManager.Tutorial_Type.LevelUp);
					ResManager.userData.IsLevelUpGuideShown = true;
				}
				else if(!data.IsFreeGuideShown && (data.GamePlayCnt >= 4 && data.UserCash < 5 || data.GamePlayCnt >= 7)) // free
				{
					// && binds tighter than ||, so the condition is (GamePlayCnt ≥ 4 and UserCash
					// < 5) or GamePlayCnt ≥ 7. For example, 5 plays with 3 cash qualifies, but 5
					// plays with 10 cash does not.
					Debug.Log("Free");
					tm.OpenTutorial(TutorialManager.Tutorial_Type.Free);
					ResManager.userData.IsFreeGuideShown = true;
				}
				else if(!data.IsCostumeGuideShown) // costume
				{
					// The costume guide stays pending until 7 plays or 10 cash, and it is reached
					// only when no earlier branch fired.
					if(data.GamePlayCnt >= 7 || data.UserCash >= 10)
					{
						Debug.Log("Costume");
						tm.OpenTutorial(TutorialManager.Tutorial_Type.Costume);
						ResManager.userData.IsCostumeGuideShown = true;
					}
				}
				
				// Saves even when no branch changed a flag.
				ResManager.WriteSaveData();
			}
			
			// From here on, every Start in this process takes the not-first path.
			g_bFirstGUIMan = false; // checking object

		}
		
	}
	
	 private void Update() 
	 {	 		
		// Rebuilds the labels from save data every frame. Changes that other managers make to
		// gold, level, character or costume therefore appear without an explicit refresh call.
		charInfos = ResManager.GetCharInfo(ResManager.userData.UsingCharId);

		InitLevelLabel();
		InitCharStatLabel();
		InitGoldCashLabel();
		CharacterBoughtCheck();
		
		m_objBestScore.GetComponent<UILabel>().text = ResManager.Int2String( ResManager.userData.HighScore );
		

	 }
	
	//paneltype ( Notice, Setting, Shop, LevelUp, SelectCostume )
	public static void OpenRootPanel( string panelType )
	{
		// An unknown panelType leaves every panel untouched but still broadcasts OnLocalize. Each
		// known panel is activated and registered with escapeManager, and Shop and SelectCostume
		// refresh their content first.
		switch(panelType)
		{
		case "Notice":
			p_pnNotice.SetActive(true);
			escapeManager.AddUIObj( p_pnNotice.gameObject );
			break;
		case "Setting":
			p_pnSetting.SetActive(true);
			escapeManager.AddUIObj( p_pnSetting.gameObject );
			break;
		case "Shop":
			p_pnShop.SetActive(true);
			ShopManager.SetShopLabel();
			
			escapeManager.AddUIObj( p_pnShop.gameObject );
			break;
		case "LevelUp":
			p_pnLevelUp.SetActive(true);
			escapeManager.AddUIObj( p_pnLevelUp.gameObject );
			break;
		case "SelectCostume":
			p_pnSelectCostume.SetActive(true);
			SelectCostumeManager.InitCostume();
			SelectCostumeManager.SetCostumeInfoLabel();
			SelectCostumeManager.SetCostumeAnimation();
			escapeManager.AddUIObj( p_pnSelectCostume.gameObject );

			break;
		case "GooglePlay":
			p_pnGooglePlay.SetActive(true);
			escapeManager.AddUIObj ( p_pnGooglePlay.gameObject );
			break;
		case "LanguageChange":
			p_pnLanguageChange.SetActive(true);
			escapeManager.AddUIObj ( p_pnLanguageChange.gameObject );
			break;
		case "TutorialBoosterUse":
			p_pnTutorial_BoosterUse.SetActive(true);
			escapeManager.AddUIObj ( p_pnTutorial_BoosterUse );
			break;
		case "TutorialCostume":
			p_pnTutorial_Costume.SetActive(true);
			escapeManager.AddUIObj ( p_pnTutorial_Costume );
			break;
		case "TutorialFree":
			p_pnTutorial_Free.SetActive(true);
			escapeManager.AddUIObj ( p_pnTutorial_Free );
			break;
		case "TutorialLevelUp":
			p_pnTutorial_LevelUp.SetActive(true);
			escapeManager.AddUIObj ( p_pnTutorial_LevelUp );
			break;
		case "TutorialStateInfo":
			p_pnTutorial_StateInfo.SetActive(true);
			escapeManager.AddUIObj ( p_pnTutorial_StateInfo );
			break;
		}
		// Broadcasts after activation, so labels on the newly active panel receive OnLocalize and
		// pick up the current language.
		NGUITools.Broadcast("OnLocalize",Localization.instance);
	}
	
	public static void CloseRootPanel( string panelType )
	{
		// Closing only deactivates the panel and does not call escapeManager. LevelUp also
		// refreshes the level label, and SelectCostume restarts the idle animation for the chosen
		// costume.
		switch(panelType)
		{
		case "Notice":
			p_pnNotice.SetActive(false);
			break;
		case "Setting":
			p_pnSetting.SetActive(false);
			break;
		case "Shop":
			p_pnShop.SetActive(false);
			break;
		case "LevelUp":
			InitLevelLabel();
			p_pnLevelUp.SetActive(false);
			break;
		case "SelectCostume":
			p_pnSelectCostume.SetActive(false);
			CharIdleAnimation();
			break;
		case "GooglePlay":
			p_pnGooglePlay.SetActive(false);
			break;
		case "LanguageChange":
			p_pnLanguageChange.SetActive(false);
			break;
		case "TutorialBoosterUse":
			p_pnTutorial_BoosterUse.SetActive(false);
			break;
		case "TutorialCostume":
			p_pnTutorial_Costume.SetActive(false);
			break;
		case "TutorialFree":
			p_pnTutorial_Free.SetActive(false);
			break;
		case "TutorialLevelUp":
			p_pnTutorial_LevelUp.SetActive(false);
			break;
		case "TutorialStateInfo":
			p_pnTutorial_StateInfo.SetActive(false);
			break;
		}
		
	}
	
	// 부스터 설정 처리
	public void StartDiveClick()
	{
		// Pressing any booster button dismisses the booster tutorial if it was the last one
		// opened.
		if(tm.lastType == TutorialManager.Tutorial_Type.Boosters)
		{
			tm.CloseTutorial();
		}
		
		// Boster off에서 on으로 눌림
		if(m_isStartDiveCheck == false)
		{
			// 돈 차감
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(1).ReqBoosterGold)
			{
				// Switching on: swap the visuals, set the toggle, deduct the price, play the gold
				// change with a negative amount, persist BoosterVal[1], and save.
				p_wdStartDiveOff.SetActive(false);
				p_wdStartDiveOn.SetActive(true);
				m_isStartDiveCheck = true;
				ResManager.userData.UserGold -= ResManager.GetBoosterInfo(1).ReqBoosterGold;

				g_goMsgSp.SendMessage("PlayGoldChangeProcess", -ResManager.GetBoosterInfo(1).ReqBoosterGold);

				// 선택버튼 체크
				ResManager.userData.BoosterVal[1] = true;
				
				ResManager.WriteSaveData();
			}
			else
			{
				// NoticeManager 공지 설정
				NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Gold);
				// Notice Enter
				OpenRootPanel("Notice");
				NoticeManager.NoticePopUpType(true);
			}
		}
		else // off로 눌림
		{
			// When switching off, the method returns with nothing changed if gold still covers the
			// price and the saved flag is already false. Otherwise it refunds the price, restores
			// the off visual and clears the flag.
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(1).ReqBoosterGold && ResManager.userData.BoosterVal[1] == false)
				return;
			
			p_wdStartDiveOn.SetActive(false);
			p_wdStartDiveOff.SetActive(true);
			m_isStartDiveCheck = false;
			ResManager.userData.UserGold += ResManager.GetBoosterInfo(1).ReqBoosterGold;

			g_goMsgSp.SendMessage("PlayGoldChangeProcess", ResManager.GetBoosterInfo(1).ReqBoosterGold);

			// 선택버튼   체크
			ResManager.userData.BoosterVal[1] = false;
			
			ResManager.WriteSaveData();
		}
		
		// Shows this booster's text. The selected or not-selected container depends on all four
		// toggles, not just this one.
		SetBoosterLabel( 1 );
	}
	
	public void PowerUpClick()
	{
		// Same flow as StartDiveClick, using booster index 0.
		if(tm.lastType == TutorialManager.Tutorial_Type.Boosters)
		{
			tm.CloseTutorial();
		}
		
		// Boster off에서 on으로 눌림
		if(m_isPowerUpCheck == false)
		{
			// 돈 차감
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(0).ReqBoosterGold)
			{
				p_wdPowerUpOff.SetActive(false);
				p_wdPowerUpOn.SetActive(true);
				m_isPowerUpCheck = true;
				// The same price is refunded on switching off or in UnusualCloseCheckBooster, so
				// deduction and refund always use GetBoosterInfo(0).ReqBoosterGold.
				ResManager.userData.UserGold -= ResManager.GetBoosterInfo(0).ReqBoosterGold;

				g_goMsgSp.SendMessage("PlayGoldChangeProcess", -ResManager.GetBoosterInfo(0).ReqBoosterGold);

				// 선택버튼 체크
				ResManager.userData.BoosterVal[0] = true;
				
				ResManager.WriteSaveData();
			}
			else
			{
				// NoticeManager 공지 설정
				NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Gold);
				// Notice Enter
				OpenRootPanel("Notice");
				NoticeManager.NoticePopUpType(true);
			}
		}
		else // off로 눌림
		{
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(0).ReqBoosterGold && ResManager.userData.BoosterVal[0] == false	)
				return;
			
			p_wdPowerUpOn.SetActive(false);
			p_wdPowerUpOff.SetActive(true);
			m_isPowerUpCheck = false;
			ResManager.userData.UserGold += ResManager.GetBoosterInfo(0).ReqBoosterGold;

			g_goMsgSp.SendMessage("PlayGoldChangeProcess", ResManager.GetBoosterInfo(0).ReqBoosterGold);

			// 선택버튼   체크
			ResManager.userData.BoosterVal[0] = false;
			
			ResManager.WriteSaveData();
		}
		
		SetBoosterLabel( 0 );
	}
	
	public void HpUpClick()
	{
		// Same flow as StartDiveClick, using booster index 3.
		if(tm.lastType == TutorialManager.Tutorial_Type.Boosters)
		{
			tm.CloseTutorial();
		}
		
		// Boster off에서 on으로 눌림
		if(m_isHPUpCheck == false)
		{
			// 돈 차감
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(3).ReqBoosterGold)
			{
				p_wdHPUpOff.SetActive(false);
				p_wdHPUpOn.SetActive(true);
				m_isHPUpCheck = true;
				ResManager.userData.UserGold -= ResManager.GetBoosterInfo(3).ReqBoosterGold;

				g_goMsgSp.SendMessage("PlayGoldChangeProcess", -ResManager.GetBoosterInfo(3).ReqBoosterGold);

				// 선택버튼 체크
				ResManager.userData.BoosterVal[3] = true;
				
				ResManager.WriteSaveData();
			}
			else
			{
				// NoticeManager 공지 설정
				NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Gold);
				// Notice Enter
				OpenRootPanel("Notice");
				NoticeManager.NoticePopUpType(true);
			}
		}
		else // off로 눌림
		{
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(3).ReqBoosterGold && ResManager.userData.BoosterVal[3] == false)
				return;
			
			p_wdHPUpOn.SetActive(false);
			p_wdHPUpOff.SetActive(true);
			m_isHPUpCheck = false;
			ResManager.userData.UserGold += ResManager.GetBoosterInfo(3).ReqBoosterGold;

			g_goMsgSp.SendMessage("PlayGoldChangeProcess", ResManager.GetBoosterInfo(3).ReqBoosterGold);

			// 선택버튼   체크
			ResManager.userData.BoosterVal[3] = false;
			
			ResManager.WriteSaveData();
		}
		
		SetBoosterLabel( 3 );
	}
	
	public void ShieldClick()
	{
		// Same flow as StartDiveClick, using booster index 2.
		if(tm.lastType == TutorialManager.Tutorial_Type.Boosters)
		{
			tm.CloseTutorial();
		}
		
		// Boster off에서 on으로 눌림
		if(m_isShieldCheck == false)
		{
			// 돈 차감
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(2).ReqBoosterGold)
			{
				p_wdShieldOff.SetActive(false);
				p_wdShieldOn.SetActive(true);
				m_isShieldCheck = true;
				ResManager.userData.UserGold -= ResManager.GetBoosterInfo(2).ReqBoosterGold;

				g_goMsgSp.SendMessage("PlayGoldChangeProcess", -ResManager.GetBoosterInfo(2).ReqBoosterGold);

				// 선택버튼 체크
				ResManager.userData.BoosterVal[2] = true;
				
				ResManager.WriteSaveData();
			}
			else
			{
				// NoticeManager 공지 설정
				NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Gold);
				// Notice Enter
				OpenRootPanel("Notice");
				NoticeManager.NoticePopUpType(true);
			}
		}
		else // off로 눌림
		{
			if(ResManager.userData.UserGold >= ResManager.GetBoosterInfo(2).ReqBoosterGold && ResManager.userData.BoosterVal[2] == false)
				return;
			
			p_wdShieldOn.SetActive(false);
			p_wdShieldOff.SetActive(true);
			m_isShieldCheck = false;
			ResManager.userData.UserGold += ResManager.GetBoosterInfo(2).ReqBoosterGold;

			g_goMsgSp.SendMessage("PlayGoldChangeProcess", ResManager.GetBoosterInfo(2).ReqBoosterGold);

			// 선택버튼   체크
			ResManager.userData.BoosterVal[2] = false;
			
			ResManager.WriteSaveData();
		}
		
		SetBoosterLabel( 2 );
	}
	
	
	void DisableAllBooster()
	{	
		// Changes only the widgets. It touches neither the toggles, the saved flags nor gold.
		p_wdStartDiveOn.SetActive(false);
		p_wdStartDiveOff.SetActive(true);
		p_wdHPUpOn.SetActive(false);
		p_wdHPUpOff.SetActive(true);
		p_wdPowerUpOn.SetActive(false);
		p_wdPowerUpOff.SetActive(true);
		p_wdShieldOn.SetActive(false);
		p_wdShieldOff.SetActive(true);		
	}
	
	public void UnusualCloseCheckBooster()
	{
		// A BoosterVal flag still true at lobby load had its price deducted when it was switched
		// on, so the price is refunded and the flag cleared. For example, a 300-gold booster left
		// on turns 1000 gold into 1300. The loop assumes four boosters and saves once after it.
		for(int i = 0; i < 4; i++ )
		{
			bool isOn = ResManager.userData.BoosterVal[i];
			if( isOn == true )
			{
				ResManager.userData.BoosterVal[i] = false;
				ResManager.userData.UserGold += ResManager.GetBoosterInfo(i).ReqBoosterGold;
			}
		}
		ResManager.WriteSaveData();
	}
	
	public void EnterGoldShop()
	{
		OpenRootPanel("Shop");
		// DontRequireReceiver keeps a missing handler from raising an error, but the ShopManager
		// object itself must exist for Find.
		GameObject.Find("ShopManager").SendMessage("GoldShopMenuClick", SendMessageOptions.DontRequireReceiver);
	}
	
	public void EnterCashShop()
	{
		OpenRootPanel("Shop");
		GameObject.Find("ShopManager").SendMessage("CashShopMenuClick", SendMessageOptions.DontRequireReceiver);
		
	}
	
	public void EnterLevelUpPopUp()
	{
		if(tm.lastType == TutorialManager.Tutorial_Type.LevelUp)
		{
			tm.CloseTutorial();
		}
		
		OpenRootPanel("LevelUp");
	}
	
	public void EnterGooglePlayGame()
	{
		OpenRootPanel("GooglePlay");
	}
	
	public void EnterSelectCostumePopUp()
	{
		if(tm.lastType == TutorialManager.Tutorial_Type.Costume)
		{
			tm.CloseTutorial();
		}
		
		// Owning costume 0 counts as owning the character. An owned character opens the costume
		// popup directly.
		if(ResManager.userData.GetOwnCostume(ResManager.userData.UsingCharId, 0) == true) // if owned character, select costume popup Enter
		{
			OpenRootPanel("SelectCostume");
		}
		else // else : 골드 충분한지 체크하고 보유 설정 or Enter Shop
		{
			// Buying uses charInfos, which Update and CharacterBoughtCheck keep pointing at the
			// current character. It grants costume 0, deducts ReqGold, selects costume 0 and saves
			// before spawning the effect.
			if(ResManager.userData.UserGold >= charInfos.ReqGold)
			{
				ResManager.userData.SetOwnCostume(ResManager.userData.UsingCharId, 0, true);
				ResManager.userData.UserGold -= charInfos.ReqGold;
				
				// 의상
				ResManager.userData.UsingCosIds[ResManager.userData.UsingCharId] = 0;
				ResManager.WriteSaveData();
				// Effect 하나 더 추가
				
				GameObject effect = Instantiate(objBuyingCharacterEffect) as GameObject;
				// The effect is placed under the given transform at its origin, scaled 1.2 × 1.2
				// in x and y.
				effect.transform.parent = objBuyingCharacterEffectTransform;
				effect.transform.localScale = new Vector3(1.2f,1.2f,1.0f);
				effect.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			}
			else
			{
				// NoticeManager 공지 설정
				NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Gold);
				// Notice Enter
				OpenRootPanel("Notice");
				NoticeManager.NoticePopUpType(true);
			}
		}
	}
	
	public void EnterSettingPopUp()
	{
		OpenRootPanel("Setting");
	}
	
	public void CharacterChangeRight()
	{
		// Hides the character while switching. charAnimationPlay shows it again after the
		// end-of-frame wait.
		charAnimation.Stop();
		objAniPanel.SetActive(false);
		
		// Wraps forward: with numberOfChar 5, id 4 becomes 5, which resets to 0.
		ResManager.userData.UsingCharId++;
		if( ResManager.userData.UsingCharId >= ResManager.numberOfChar )
			ResManager.userData.UsingCharId = 0;
		
		// Updates the buy or owned widgets and the price for the new character before the
		// animation starts.
		CharacterBoughtCheck();

		CharIdleAnimation();
		ResManager.WriteSaveData();
	}
	
	public void CharacterChangeLeft()
	{
		charAnimation.Stop();
		objAniPanel.SetActive(false);
		// Wraps backward: with numberOfChar 5, id 0 becomes 4. The cast narrows the int expression
		// back to the byte id.
		if( ResManager.userData.UsingCharId == 0 )
			ResManager.userData.UsingCharId = (byte)(ResManager.numberOfChar - 1);
		else 
			ResManager.userData.UsingCharId--;
		
		CharacterBoughtCheck();

		CharIdleAnimation();
		ResManager.WriteSaveData();
	}
	
	public void GameStart()
	{
		// Playing requires owning the selected costume of the selected character. Otherwise a
		// notice opens and the scene is not loaded.
		if((ResManager.userData.GetOwnCostume(ResManager.userData.UsingCharId, ResManager.userData.GetUsingCosId()) == false)) // isCostumeExisted = false
		{
			// NoticeManager 공지 설정
			NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.NoHaveCharacterPlay);
			// Notice Enter
			OpenRootPanel("Notice");
			NoticeManager.NoticePopUpType(true);
			
			return;
		}
		
		// GamePlayCnt feeds the tutorial thresholds in Start, and it is saved before the scene
		// changes.
		ResManager.userData.GamePlayCnt++;
		ResManager.WriteSaveData();
		
		Application.LoadLevel("Scene_Game");
	}
	
	public void FreeGoldMenuEnter()
	{
		Debug.Log("FreeGoldMenuEnter");

		if(tm.lastType == TutorialManager.Tutorial_Type.Free)
		{
			tm.CloseTutorial();
		}
		
		GameObject.Find("TapjoyManager").GetComponent<TapjoyManager>().ShowOfferWall();
	}
		
	void CharacterBoughtCheck()
	{
		// Refreshes charInfos for the current id. The price widget appears only while costume 0 is
		// not owned.
		charInfos = ResManager.GetCharInfo(ResManager.userData.UsingCharId);
		
		if(ResManager.userData.GetOwnCostume(ResManager.userData.UsingCharId, 0) == false)
		{
			p_wdNonOwnCostume.SetActive(true);
			p_wdOwnCostume.SetActive(false);
			
			wdCharPrice.text = ResManager.Int2String(charInfos.ReqGold);
		}
		else
		{
			p_wdNonOwnCostume.SetActive(false);
			p_wdOwnCostume.SetActive(true);
		}
	}
	
	void CloseAllRootPanel()
	{
		// Closing "SelectCostume" also calls CharIdleAnimation, which is how the first Start gets
		// the lobby character animating.
		CloseRootPanel("Notice");
		CloseRootPanel("Setting");
		CloseRootPanel("Shop");
		CloseRootPanel("LevelUp");
		CloseRootPanel("SelectCostume");
		CloseRootPanel("GooglePlay");
		CloseRootPanel("LanguageChange");
		
		CloseRootPanel("TutorialBoosterUse");
		CloseRootPanel("TutorialCostume");
		CloseRootPanel("TutorialFaceBookLogin");
		CloseRootPanel("TutorialFree");
		CloseRootPanel("TutorialLevelUp");
		CloseRootPanel("TutorialStateInfo");
	}
	
	public static void InitGoldCashLabel()
	{
		wdGoldLabel.text = ResManager.Int2String(ResManager.userData.UserGold);
		wdCashLabel.text = ResManager.Int2String(ResManager.userData.UserCash);
	}
	
	public void InitBoosterInfo()
	{
		for(int i = 0; i < ResManager.numberOfBooster; i++ )
		{
			// Writes each booster's price into its label. wdBoosterPrice has four slots, indexed
			// the same way as GetBoosterInfo.
			wdBoosterPrice[i].text = ResManager.Int2String(ResManager.GetBoosterInfo(i).ReqBoosterGold);
		}
	}
	
	public static void InitCharStatLabel()
	{
		// LevelInfo is indexed by UserLevel − 1, so level 1 reads entry 0, and UserLevel must be
		// at least 1 here.
		float statuHP = charInfos.MaxHP + charInfos.LevelInfo[ResManager.userData.UserLevel - 1].IncMaxHP;
		float statuSpeed = charInfos.VelMove + charInfos.LevelInfo[ResManager.userData.UserLevel - 1].IncVelMove ;
		float statuPower = charInfos.BaseAttackPower +  charInfos.LevelInfo[ResManager.userData.UserLevel - 1].IncPower;
		float statuDuration = charInfos.LevelInfo[ResManager.userData.UserLevel - 1].IncSuperDiveDistance;

		int cosId = ResManager.userData.GetUsingCosId();
		
		// When the costume adds to a stat, the label reads "base + bonus", for example "600 + 50".
		// Otherwise it shows the base alone.
		if(charInfos.CosInfo[cosId].IncMaxHP == 0)	wdCharStat[0].text = statuHP.ToString();
		else wdCharStat[0].text = statuHP.ToString() + " + " + charInfos.CosInfo[cosId].IncMaxHP.ToString();
		
		if(charInfos.CosInfo[cosId].IncVelMove == 0.0f)	wdCharStat[1].text = statuSpeed.ToString();
		else wdCharStat[1].text = statuSpeed.ToString() +  " + " + charInfos.CosInfo[cosId].IncVelMove.ToString();
		
		// The bonus label shows the costume's IncSuperDiveDistance when it is not zero.
		if(charInfos.CosInfo[cosId].IncSuperDiveDistance == 0)	wdCharStat[3].text = statuDuration.ToString();
		else wdCharStat[3].text = statuDuration.ToString() + " + " + charInfos.CosInfo[cosId].IncSuperDiveDistance.ToString();
		
		// Raw power is banded into a 1–4 display value. For example, 105 and 110 give 2 because
		// the tests are strictly greater, 111 gives 3, and 219 gives 4.
		if(statuPower > 218f)
		{
			wdCharStat[2].text = "4";
			statuPower = 4f;
		}
		else if(statuPower > 110f)
		{
			wdCharStat[2].text = "3";
			statuPower = 3f;
		}
		else if(statuPower > 99f)
		{
			wdCharStat[2].text = "2";
			statuPower = 2f;
		}
		else
		{
			wdCharStat[2].text = "1";
			statuPower = 1f;
		}

		// The sliders include the costume bonus. HP 600 + 25 maps to (625 − 350) / 550 = 0.5,
		// speed 1075 to (1075 − 750) / 650 = 0.5, power band 2 to 2 / 5 = 0.4, and duration 5 to 5
		// / 20 = 0.25.
		m_objProgressbarHP.GetComponent<UISlider>().value = ( statuHP + charInfos.CosInfo[cosId].IncMaxHP - m_nMinHP )/550f;
		m_objProgressbarPower.GetComponent<UISlider>().value = statuPower /m_nMaxPower;
		m_objProgressbarSpeed.GetComponent<UISlider>().value = ( statuSpeed + charInfos.CosInfo[cosId].IncVelMove- m_nMinSpeed )/650f;
		m_objProgressbarBuff.GetComponent<UISlider>().value = ( statuDuration + charInfos.CosInfo[cosId].IncSuperDiveDistance )/m_nMaxItemEffect;
		
		SetCharNameLabel();
	}

	public static void InitLevelLabel()
	{
		wdUserLevel.text = ResManager.userData.UserLevel.ToString();
	}
	
	public static void SetBoosterLabel( byte byBoosterType )
	{
		// Remembered so that SetBoosterLabelAgain can redraw the same booster later.
		m_byLastBoosterType = byBoosterType;

		// The selected container shows only while at least one of the four toggles is on.
		if(m_isStartDiveCheck == false && m_isPowerUpCheck == false && m_isHPUpCheck == false && m_isShieldCheck == false )
		{
			notSelectBooster.SetActive(true);
			SelectBooster.SetActive(false);
		}
		else
		{
			notSelectBooster.SetActive(false);
			SelectBooster.SetActive(true);
		}
		

		// BoosterName and BoosterDesc are localization keys, and the visible text is their lookup
		// in the current language.
		wdBoosterName.text = Localization.instance.Get( ResManager.GetBoosterInfo(byBoosterType).BoosterName );
		wdBoosterDesc.text = Localization.instance.Get( ResManager.GetBoosterInfo(byBoosterType).BoosterDesc );
		
	}

	public static void SetBoosterLabelAgain()
	{
		// Re-runs SetBoosterLabel with the stored type so the text is fetched again. If no type
		// has been stored yet (100), it shows only the not-selected container.
		if( m_byLastBoosterType > 99 )
		{
			SelectBooster.SetActive(false);
			notSelectBooster.SetActive(true);
		}
		else
		{
			SetBoosterLabel( m_byLastBoosterType );
		}
	}
	
	#region Locallize 관련 함수
	public void KeyValueSetting()
	{
	}
		
	
	public static void SetCharNameLabel()
	{
		// The localized string is used as a sprite name, looked up with keys such as
		// "CharacterName_2". MakePixelPerfect then resizes the sprite to its source size.
		spriteCharName.spriteName = Localization.Localize("CharacterName_" + ResManager.userData.UsingCharId);
		spriteCharName.MakePixelPerfect();
	}
	
	#endregion
	
	public static void CharIdleAnimation()
	{
		// Static callers have no instance to run a coroutine, so this finds the object named
		// "GUIManager" and starts it there.
		GameObject.Find("GUIManager").GetComponent<GUIManager>().StartCharAnimationPlay();
	}	
	
	public void PlayBGM( bool bPlay )
	{
		if( bPlay == true )
		{
			GetComponent<AudioSource>().Play();
		}
		else
		{
			GetComponent<AudioSource>().Stop();
		}
	}
	public void StartCharAnimationPlay()
	{
		StartCoroutine("charAnimationPlay");
	}
	
	IEnumerator charAnimationPlay()
	{
		int charId = ResManager.userData.UsingCharId;
		int cosId = ResManager.userData.GetUsingCosId();

		// Restarts the clip only when the character or costume changed. For example, charId 2 with
		// cosId 1 plays "Char21_Idle_HD".
		if(charId != m_charId || cosId != m_cosId)
		{	
			charAnimation.Play( "Char" + charId + "" + cosId + "_Idle" + "_HD" );
			m_charId = charId;
			m_cosId = cosId;
		}
		// Shows the character again only after the end-of-frame wait.
		yield return new WaitForEndOfFrame();
		objAniPanel.SetActive(true);
	}
	
	public void LogTTT()
	{
		Debug.Log("qqqqqq");
		
	}
	
		
}
