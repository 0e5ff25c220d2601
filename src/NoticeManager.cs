/*
 * Drives the shared notice popup. Callers pick a message with SetNoticeLabel, open the "Notice"
 * panel, and choose yes/no or single-OK buttons with NoticePopUpType. The chosen type is kept in
 * the static g_nNoticeCode, which the yes button later passes to AfterClick to run the matching
 * action. The static object references are set in Awake, so the static methods need an instance to
 * have woken first.
 */
using UnityEngine;

public class NoticeManager : MonoBehaviour {
	
	public enum NoticeType
	{
		GoShop_Gold,
		GoShop_Cash,
		NoCash,
		NoHaveCharacterPlay,
		RateApp,
		Quit
	}
	
	public static GameObject g_objYesNo;
	public static GameObject g_objConfirm;
	/// <summary>
	/// Holds the last type given to SetNoticeLabel, and this value decides what the yes button
	/// does.
	/// </summary>
	public static NoticeType g_nNoticeCode; 
	
	public static GameObject	g_uiNoticeLabel;
	
	void Awake () {
		g_objYesNo 			= GameObject.Find("Container_Switch1_YesOrNo");
		g_objConfirm 		= GameObject.Find("Container_Switch1_OK");
		g_uiNoticeLabel		= GameObject.Find("Label_DynamicText_Notice_Message");
	}

	/// <summary>
	/// Reapplying the stored type every frame keeps the label's localization key in step with
	/// g_nNoticeCode.
	/// </summary>
	void Update(){ SetNoticeLabel(g_nNoticeCode);}

	/// <summary>
	/// No버튼을 눌렀을 때, UI를 닫아주는 함수
	/// </summary>
	
	public void NoticeNoClick()
	{
		GUIManager.CloseRootPanel("Notice");
	}
	
	public void NoticeYesClick()
	{
		AfterClick( g_nNoticeCode );
	}
	
	public void NoticeConfirmClick()
	{
		GUIManager.CloseRootPanel("Notice");
	}
	
	public void NoticeExitClick()
	{
		GUIManager.CloseRootPanel("Notice");
	}
	
			/// <summary>
			/// 공지의 라벨을 설정해주는 함수
			/// </summary>
			/// <param name="nt">Nt.</param>
			public static void SetNoticeLabel(NoticeType nt)
			{
				g_nNoticeCode = nt;
				// Only GoShop_Gold also writes the localized text directly; every other case sets
				// the UILocalize key alone.
				switch(nt)
				{
					case NoticeType.GoShop_Gold:
						g_uiNoticeLabel.GetComponent<UILocalize>().key = "Notice_GoShop_Gold";
						g_uiNoticeLabel.GetComponent<UILabel>().text = Localization.Localize("Notice_GoShop_Gold");
						break;
					case NoticeType.GoShop_Cash:
						g_uiNoticeLabel.GetComponent<UILocalize>().key = "Notice_GoShop_Cash";
						break;
					case NoticeType.NoCash:
						g_uiNoticeLabel.GetComponent<UILocalize>().key = "Notice_NoCash";
						break;
					case NoticeType.NoHaveCharacterPlay:
						g_uiNoticeLabel.GetComponent<UILocalize>().key = "Notice_NoHaveCharacterPlay";
						break;
					case NoticeType.Quit:
						g_uiNoticeLabel.GetComponent<UILocalize>().key = "Notice_Quit";
						break;
					case NoticeType.RateApp:
						g_uiNoticeLabel.GetComponent<UILocalize>().key = "Notice_GameReviewGuide";
						break;
				}
			}
		
			/// <summary>
			/// 팝업의 버튼타입을 설정해주는 함수
			/// </summary>
			/// <param name="bIsYesNo">If set to <c>true</c> b is yes no.</param>
			public static void NoticePopUpType(bool bIsYesNo)
			{
				// True shows the yes/no container and hides the OK one, and false does the
				// reverse, so exactly one of the two is active.
				if(bIsYesNo)
				{
					g_objYesNo.SetActive(true);
					g_objConfirm.SetActive(false);
				}
				else
				{
					g_objYesNo.SetActive(false);
					g_objConfirm.SetActive(true);
				}
			}

			/// <summary>
			/// 각 공지타입에 대한 오케이 버튼을 눌렀을 때의 동작을 정의해주는 함수
			/// </summary>
			/// <param name="nt">Nt.</param>
			public static void AfterClick(NoticeType nt)
			{
				switch(nt)
				{
					case NoticeType.GoShop_Gold:
						GUIManager.OpenRootPanel("Shop");
						// DontRequireReceiver keeps SendMessage from logging an error when no
						// component on ShopManager has the method.
						GameObject.Find("ShopManager").SendMessage("GoldShopMenuClick",SendMessageOptions.DontRequireReceiver);
						GUIManager.CloseRootPanel("Notice");
					break;
					case NoticeType.GoShop_Cash:
						GUIManager.OpenRootPanel("Shop");
						// The cash case also closes SelectCostume, the panel that raises this
						// notice when a costume costs more cash than the user has.
						GUIManager.CloseRootPanel("SelectCostume");
						GameObject.Find("ShopManager").SendMessage("CashShopMenuClick",SendMessageOptions.DontRequireReceiver);
						GUIManager.CloseRootPanel("Notice");
					break;
					case NoticeType.NoHaveCharacterPlay:
						// The price is the current character's ReqGold. With enough gold, costume
						// 0 is marked owned, the gold is taken and the save is written before
						// closing. For example, 300 gold with a ReqGold of 200 leaves 100.
						if(ResManager.userData.UserGold >= ResManager.GetCharInfo(ResManager.userData.UsingCharId).ReqGold)
						{
							ResManager.userData.SetOwnCostume(ResManager.userData.UsingCharId , 0 , true);
							ResManager.userData.UserGold -= ResManager.GetCharInfo(ResManager.userData.UsingCharId).ReqGold;
							ResManager.WriteSaveData();
							GameObject.Find("NoticeManager").GetComponent<NoticeManager>().NoticeExitClick();
						}
						else
						{
							// Without enough gold the same popup is reused: the message switches
							// to the gold-shop notice and the stored code changes with it, so a
							// second yes goes to the gold shop.
							SetNoticeLabel(NoticeType.GoShop_Gold);
							NoticePopUpType(true);
						}
					break;
					case NoticeType.RateApp:
						// LastRateAppGamePlayCnt is set to -1 and saved before the market page
						// opens, so the value persists.
						ResManager.userData.LastRateAppGamePlayCnt = -1;
						ResManager.WriteSaveData();
						GUIManager.CloseRootPanel("Notice");
						Application.OpenURL(GameConfig.GetMarketURL());
						break;
					case NoticeType.Quit:
						// NoCash has no case in this switch, so a yes click on that notice does
						// nothing.
						Application.Quit();
						break;
				}
			}
	}
