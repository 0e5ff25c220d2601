/*
 * Loads twelve shop entries and shows them in two tabs: the first six are gold packs bought with
 * cash, and the last six are cash packs bought through billing. When the object wakes, it writes
 * each pack's amount, price and bonus percentage into NGUI labels that it finds by name. Gold
 * buttons go through TryToBuyGold, which checks the player's cash, moves the balances, saves and
 * reports both sides of the trade to analytics. Cash buttons pass entry indexes 6 to 11 to the
 * billing manager found in Start. ShopSlotInit fills the shared static arrays, and it must run
 * before SetShopLabel reads them.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	public GameObject p_wdGoldShop;
	public GameObject p_wdCashShop;

	private GameObject m_objShopPanel;
	
	/// <summary>
	/// Found by object name in Start, so the cash buttons rely on Start having run first.
	/// </summary>
	private IAB_ManagerScript iabManagerScript;
	
	//상점 리스트를 가져옴 12개
	public static ShopInfo[] shopInfos = new ShopInfo[12];
	
	//상점 골드 6칸, 캐쉬 6칸의 UI레이블을 가져옴.
	public static UILabel[,] wGoldSlot = new UILabel[6,3];
	/// <summary>
	/// Both label grids have one row per slot; column 0 holds the bonus text, column 1 the price
	/// and column 2 the amount.
	/// </summary>
	public static UILabel[,] wCashSlot = new UILabel[6,3];
	
	/// <summary>
	/// Bonus badge containers, indexed like shopInfos: 0 to 5 for the gold slots and 6 to 11 for
	/// the matching cash slots.
	/// </summary>
	static GameObject[] ContainerBonus = new GameObject[12];
	
	void Awake() {
		// Shop entries come from ResManager, so its data is read first if it has not been loaded
		// yet.
		if(!ResManager.bReadData) {
			ResManager.ReadData();
		}
		
		m_objShopPanel = GameObject.Find("Panel_PopUpWindow_Shop");
		
		//상점창 열 때 슬롯 개수마다 레이블들을 초기화 해 준다.
		ShopSlotInit();
		
		//상점창 열 때 슬롯 개수마다 골드와 캐쉬의 개수와 가격을 표시해 준다.
		SetShopLabel();
	}

	// Use this for initialization
	void Start () {
		iabManagerScript=null;
		iabManagerScript = GameObject.Find("IAB_Manager").GetComponent<IAB_ManagerScript>();
		if(iabManagerScript == null) {
			Debug.Log("Iab Manager Script is null");
		}
	}
	
	public void ShopExitClick() {
		GUIManager.CloseRootPanel("Shop");
	}

	public void ShopCloseAtGame() {
		m_objShopPanel.SetActive(false);
	}
	
	//===========================================================================
	//구매 화면에서 활성화와 비활성화를 조절할 때 씀.
	public void CashShopMenuClick() {
		//캐쉬 상점은 활성화하고 골드 상점은 비활성화하는 것
		p_wdCashShop.SetActive(true);
		p_wdGoldShop.SetActive(false);
	}
	
	public void TryToBuyGold(int nGoldSlotIdx) {
		// For example, with 100 cash and a price of 30, gold rises by the pack's count and cash
		// drops to 70. With only 20 cash nothing changes and the no-cash notice opens instead.
		if(ResManager.userData.UserCash >= shopInfos[nGoldSlotIdx].GoldPrice) {
			ResManager.userData.UserGold += shopInfos[nGoldSlotIdx].GoldCount;
			ResManager.userData.UserCash -= shopInfos[nGoldSlotIdx].GoldPrice;
			// The new balances are written to the save before the header labels are refreshed.
			ResManager.WriteSaveData();
			GUIManager.InitGoldCashLabel();

			Toast.Analytics.GameAnalytics.traceMoneyConsumption("GoldBuy", "0", shopInfos[nGoldSlotIdx].GoldPrice, ResManager.userData.UserLevel);
			Toast.Analytics.GameAnalytics.traceMoneyAcquisition("GoldBuy", "1", shopInfos[nGoldSlotIdx].GoldCount, ResManager.userData.UserLevel);
		}
		else {
			NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.NoCash);
			GUIManager.OpenRootPanel("Notice");
			NoticeManager.NoticePopUpType(false);
		}
	}
	
	// 버튼 클릭 이벤트에서 호출할 함수
	public void GoldShopSlot1() {
		TryToBuyGold(0);
	}
	
	public void GoldShopSlot2() {
		TryToBuyGold(1);
	}
	
	public void GoldShopSlot3() {
		TryToBuyGold(2);
	}
	
	public void GoldShopSlot4() {
		TryToBuyGold(3);
	}
	
	
	public void GoldShopSlot5() {
		TryToBuyGold(4);
	}
	
	public void GoldShopSlot6() {
		TryToBuyGold(5);
	}
	
	public void GoldShopMenuClick() {
		//골드 상점은 활성화하고 캐쉬 상점은 비활성화하는 것.
		p_wdCashShop.SetActive(false);
		p_wdGoldShop.SetActive(true);
	}
	
	//캐쉬 버튼 클릭 이벤트에서 호출할 함수
	public void CashShopSlot1() {
		Debug.Log("ShopManagerCall CashShopSlot1");

		// Cash slot N maps to shop entry N+5, which is the 6 to 11 half of shopInfos.
		iabManagerScript.RequestBuyingCash(6);
	}
	
	public void CashShopSlot2() {
		Debug.Log("ShopManagerCall CashShopSlot2");
		iabManagerScript.RequestBuyingCash(7);
	}
	
	public void CashShopSlot3() {
		Debug.Log("ShopManagerCall CashShopSlot3");
		iabManagerScript.RequestBuyingCash(8);
	}
	
	public void CashShopSlot4() {
		Debug.Log("ShopManagerCall CashShopSlot4");
		iabManagerScript.RequestBuyingCash(9);
	}
	
	public void CashShopSlot5() {
		Debug.Log("ShopManagerCall CashShopSlot5");
		iabManagerScript.RequestBuyingCash(10);
	}
	
	public void CashShopSlot6() {
		Debug.Log("ShopManagerCall CashShopSlot6");
		iabManagerScript.RequestBuyingCash(11);
	}
	
	//상점의 현재 슬롯 상태들을 초기화 한다.
	public static void ShopSlotInit() {
		for(int nArray=0; nArray<12 ; nArray++) {
			// Entries 0 to 5 feed the gold slots and entries 6 to 11 feed the cash slots.
			shopInfos[nArray] = ResManager.GetShopInfo(nArray);
		}
		
		for(int nSlot=0 ; nSlot<6 ; nSlot++) {
			// Label objects carry a 1-based suffix, so slot index 0 looks up the objects whose
			// names end in _1.
			wGoldSlot[nSlot,0] = GameObject.Find("Label_DynamicText_Value_Gold_"+(nSlot+1)).GetComponent<UILabel>();
			wGoldSlot[nSlot,1] = GameObject.Find("Label_DynamicText_Price_Gold_"+(nSlot+1)).GetComponent<UILabel>();
			wGoldSlot[nSlot,2] = GameObject.Find("Label_DynamicText_Count_Gold_"+(nSlot+1)).GetComponent<UILabel>();
			
			wCashSlot[nSlot,0] = GameObject.Find("Label_DynamicText_Value_Cash_"+(nSlot+1)).GetComponent<UILabel>();
			wCashSlot[nSlot,2] = GameObject.Find("Label_DynamicText_Count_Cash_"+(nSlot+1)).GetComponent<UILabel>();
		
			ContainerBonus[nSlot] = GameObject.Find("Container_Switch1_IsDiscount_Gold_"+(nSlot+1));
			ContainerBonus[nSlot+6] = GameObject.Find("Container_Switch1_IsDiscount_Cash_"+(nSlot+1));
		}		
	}
	
	public static void SetShopLabel() {
		//골드 상점과 캐쉬 상점의 각 슬롯 개수마다 레이블들을 초기화 해 준다.
		for(int i=0; i<6 ; i++) {
			// Bonus is stored as a fraction, so a bonus of 0.5 shows as +50%; when the bonus is
			// zero, the badge container is hidden.
			wGoldSlot[i,0].text = "+"+(shopInfos[i].Bonus*100).ToString()+"%";
			
			if(shopInfos[i].Bonus == 0) {
				//보너스 표시 컨테이너
				ContainerBonus[i].SetActive(false);
				
				//골드 표시
				wGoldSlot[i,2].text = ResManager.Int2String(shopInfos[i].GoldCount);
			}
			else {
				//골드 표시
				wGoldSlot[i,2].text = ResManager.Int2String(shopInfos[i].GoldCount);
			}
			wGoldSlot[i,1].text = shopInfos[i].GoldPrice.ToString();
			
			// Cash slot i reads entry i+6, the same offset the billing buttons use.
			wCashSlot[i,0].text = "+"+(shopInfos[i+6].Bonus*100).ToString()+"%";
			
			if(shopInfos[i+6].Bonus == 0) {
				//보너스 표시 컨테이너
				ContainerBonus[i+6].SetActive(false);

				//캐쉬 표시
				wCashSlot[i,2].text = ResManager.Int2String(shopInfos[i+6].CashCount);
			}
			else {
				//캐쉬 표시
				wCashSlot[i,2].text = ResManager.Int2String(shopInfos[i+6].CashCount);
			}
		}
	}
}
