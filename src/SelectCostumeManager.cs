using UnityEngine;

public class SelectCostumeManager : MonoBehaviour
{
	/// <summary>
	/// Index 0 is the free default costume. bHasCostume[0] and nCostumePrice[0] are never written,
	/// and only indices 1–3 are bought.
	/// </summary>
	public static bool[] 		bHasCostume 		= new bool[4];
	
	public static byte[] 		byCostumeCode		= new byte[4];
	
	public static int[] 		nCostumePrice		= new int[4];
	
	public static string[]		sCostumeDesc		= new string[4];
	
	public GameObject					p_wdBuyCostume2;
	public GameObject					p_wdBuyCostume3;
	public GameObject					p_wdBuyCostume4;
	public GameObject					p_wdSelectCostume2;
	public GameObject					p_wdSelectCostume3;
	public GameObject					p_wdSelectCostume4;

	public static UILabel 				wdCostumePrice2, wdCostumePrice3, wdCostumePrice4;
	public static UILabel 				wdCostumeDesc2, wdCostumeDesc3, wdCostumeDesc4;
	
	public static exSpriteAnimation		charSlot1, charSlot2, charSlot3, charSlot4;
	
	public GameObject					objBuyingCostumeEffect;

	public static CharInfo				charInfos;
	
	void Start()
	{
		wdCostumePrice2		=	GameObject.Find("Label_DynamicText_CostumePrice_2").
								GetComponent<UILabel>();
		
		wdCostumePrice3		=	GameObject.Find("Label_DynamicText_CostumePrice_3").
								GetComponent<UILabel>();
		
		wdCostumePrice4		=	GameObject.Find("Label_DynamicText_CostumePrice_4").
								GetComponent<UILabel>();
		
		wdCostumeDesc2		= 	GameObject.Find("Label_DynamicText_CostumeOption_2").
								GetComponent<UILabel>();
								
		wdCostumeDesc3		= 	GameObject.Find("Label_DynamicText_CostumeOption_3").
								GetComponent<UILabel>();
								
		wdCostumeDesc4		= 	GameObject.Find("Label_DynamicText_CostumeOption_4").
								GetComponent<UILabel>();

		charSlot1			= 	GameObject.Find("Sprite_Animation_Slot_1").
								GetComponent<exSpriteAnimation>();
								
		charSlot2			= 	GameObject.Find("Sprite_Animation_Slot_2").
								GetComponent<exSpriteAnimation>();
		
		charSlot3			= 	GameObject.Find("Sprite_Animation_Slot_3").
								GetComponent<exSpriteAnimation>();
		
		charSlot4			= 	GameObject.Find("Sprite_Animation_Slot_4").
								GetComponent<exSpriteAnimation>();
	}
	
	void Update ()
	{
		// The costume data and the buy/select widgets are rebuilt every frame from saved data, so
		// a change to UsingCharId shows up at once.
		charInfos	=	ResManager.GetCharInfo( ResManager.userData.UsingCharId );

		InitCostume();
		SetCostumeSelectBuyWidgetSituation();
	}

	public void	SelectCostumeExitClick()
	{
		GUIManager.CloseRootPanel("SelectCostume");
	}
	
	/// <summary>
	/// 코스튬 설정, 가격 설정 함수
	/// </summary>
	public static void	InitCostume()
	{
		//0번째 인덱스는 무조건 기본코스튬이지
		byCostumeCode[0]	=	charInfos.CosInfo[0].CostumeCode;
		//기본 코스튬은 가격 필요가 없지, 왜냐, 무료니깐!
		sCostumeDesc[0]		=	charInfos.CosInfo[0].CharDesc;
		
		//버튼 두개짜리 코스튬
		bHasCostume[1]		=	ResManager.userData.GetOwnCostume(ResManager.userData.UsingCharId, 1);
		byCostumeCode[1]	=	charInfos.CosInfo[1].CostumeCode;
		nCostumePrice[1] 	=	charInfos.CosInfo[1].ReqCash;
		sCostumeDesc[1]		=	charInfos.CosInfo[1].CharDesc;
		
		//버튼 세개짜리 코스튬
		bHasCostume[2]		=	ResManager.userData.GetOwnCostume(ResManager.userData.UsingCharId, 2);
		byCostumeCode[2]	=	charInfos.CosInfo[2].CostumeCode;
		nCostumePrice[2] 	=	charInfos.CosInfo[2].ReqCash;
		sCostumeDesc[2]		=	charInfos.CosInfo[2].CharDesc;
		
		//버튼 네개짜리 코스튬
		bHasCostume[3]		=	ResManager.userData.GetOwnCostume(ResManager.userData.UsingCharId, 3);
		byCostumeCode[3]	=	charInfos.CosInfo[3].CostumeCode;
		nCostumePrice[3] 	=	charInfos.CosInfo[3].ReqCash;
		sCostumeDesc[3]		=	charInfos.CosInfo[3].CharDesc;
	}
	
	// 버튼 클릭시 호출되는 함수들.
	/// <summary>
	/// 코스튬 설정전 클릭시 호출되는 함수
	/// </summary>
	public void	Costume1Click()
	{
		SelectCostume1();
	}
	
	/// <summary>
	/// 코스튬 설정2의 클릭시 호출되는 함수
	/// </summary>
	public void	Costume2Click()
	{
		// Costume clicks map to array slots: click 2 is slot 1, click 3 is slot 2, click 4 is slot
		// 3.
		if(!bHasCostume[1])
		{
			BuyCostume(1);
		}
		else
		{
			SelectCostume2();
		}
	}
	
	/// <summary>
	/// 코스튬 설정3의 클릭시 호출되는 함수
	/// </summary>
	public void	Costume3Click()
	{
		if(!bHasCostume[2])
		{
			BuyCostume(2);
		}
		else
		{
			SelectCostume3();
		}
	}

	/// <summary>
	/// 코스튬4의 클릭시 설정되는 함수
	/// </summary>
	public void	Costume4Click()
	{
		if(!bHasCostume[3])
		{
			BuyCostume(3);
		}
		else
		{
			SelectCostume4();
		}
	}
	
	/// <summary>
	/// 코스튬을 변경하는 함수들, 코스튬 codde 는 1~4
	/// </summary>
	private void SelectCostume1()
	{
		ResManager.userData.SetUsingCosId(0);
		SelectCostumeExitClick();
		ResManager.WriteSaveData();
	}
	
	/// <summary>
	/// 코스튬 버튼을 눌렀을때 잘 살고 잘 못살고 하는 함수
	/// </summary>
	/// <param name='nCostumeID'>
	/// 버튼을 누른 위치의 코스튬 index
	/// </param>
	private void BuyCostume(int nCostumeID)
	{
		// 살 금액 충분하면 산다.
		if( ResManager.userData.UserCash >= nCostumePrice[nCostumeID] )
		{
			//게임내 데이터에 코스튬사용여부를 ~1하고
			bHasCostume[nCostumeID] = true;
			//나의 캐릭터 코스튬을 해당 코스튬으로 바꾸자.
			ResManager.userData.SetOwnCostume(ResManager.userData.UsingCharId, nCostumeID, true);
			
			//해당 코스튬을 구매하였으니 해당코스튬의 가격만큼 돈을 차감하고
			ResManager.userData.UserCash -= nCostumePrice[nCostumeID];
			
			//위젯을 조절해주고. 왜냐 코스튬을 구매했으면 위젯이 선택하기 위젯으로 바뀌어주어야 하니까.
			SetCostumeSelectBuyWidgetSituation();
			
			//갱신 후,
			GUIManager.InitGoldCashLabel();
			
			//데이터 저장
			ResManager.WriteSaveData();
			
			// The analytics item name joins the character id and slot with no separator. Character
			// 1 with slot 2 gives "Costume12".
			Toast.Analytics.GameAnalytics.traceMoneyConsumption("Costume" + ResManager.userData.UsingCharId.ToString() + nCostumeID.ToString(), "0", nCostumePrice[nCostumeID], ResManager.userData.UserLevel);
			
			Transform tempParent;
			
			//이펙트를 생성하자
			switch(nCostumeID)
			{
			// The effect is placed under the slot's select widget, which became active just above,
			// so the effect is visible.
			case 1:
				tempParent = p_wdSelectCostume2.transform;
				break;
			case 2:
				tempParent = p_wdSelectCostume3.transform;
				break;
			case 3:
				tempParent = p_wdSelectCostume4.transform;
				break;
			default:
				Debug.Log("Error costumeID");
				tempParent = null;
				break;
			}
			
			GameObject tempCostumeEffect = Instantiate(objBuyingCostumeEffect) as GameObject;
			tempCostumeEffect.SetActive(true);
			tempCostumeEffect.transform.parent = tempParent;
			tempCostumeEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			tempCostumeEffect.transform.localPosition = new Vector3(0.0f, 60.0f, 0.0f);
			
			AchievementMan.ReserveUnlockAchievement(ResManager.ACName.BUYCHARACTER);
			AchievementMan.SubmitReserved();
		}
		// 못살 금액이면 공지띄우고 상점으로 보낸다.
		else
		{
			NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Cash);
			GUIManager.OpenRootPanel("Notice");
			NoticeManager.NoticePopUpType(true);
			
			SelectCostumeExitClick();
			// The data is saved here even though nothing was bought.
			ResManager.WriteSaveData();
		}
	}

	//코스튬 정보가 없어질 수 있으니까 코스튬을 변경후, 변경된것을 저장시켜주자!
	private void SelectCostume2()
	{
		// The chosen costume is saved immediately so the selection survives a restart.
		ResManager.userData.SetUsingCosId(1);
		SelectCostumeExitClick();
		ResManager.WriteSaveData();
	}
	
	//코스튬 정보가 없어질 수 있으니까 코스튬을 변경후, 변경된것을 저장시켜주자!
	private void SelectCostume3()
	{
		ResManager.userData.SetUsingCosId(2);
		SelectCostumeExitClick();
		ResManager.WriteSaveData();
	}
	
	//코스튬 정보가 없어질 수 있으니까 코스튬을 변경후, 변경된것을 저장시켜주자!
	private void SelectCostume4()
	{
		ResManager.userData.SetUsingCosId(3);
		SelectCostumeExitClick();
		ResManager.WriteSaveData();
	}
	/// <summary>
	/// 코스튬 가격 갱신해주는 함수
	/// </summary>
	public static void SetCostumeInfoLabel()
	{
		// Only slots 1–3 have prices shown, because the default costume is free.
		wdCostumePrice2.text = nCostumePrice[1].ToString();
		wdCostumePrice3.text = nCostumePrice[2].ToString();
		wdCostumePrice4.text = nCostumePrice[3].ToString();
	}
	
	/// <summary>
	/// 코스튬 위젯의 상태 설정
	/// </summary>
	public void SetCostumeSelectBuyWidgetSituation()
	{
		if(bHasCostume[1])
		{
			p_wdBuyCostume2.SetActive(false);
			p_wdSelectCostume2.SetActive(true);
		}
		else
		{
			p_wdBuyCostume2.SetActive(true);
			p_wdSelectCostume2.SetActive(false);
		}
		
		if(bHasCostume[2])
		{
			p_wdBuyCostume3.SetActive(false);
			p_wdSelectCostume3.SetActive(true);
		}
		else
		{
			p_wdBuyCostume3.SetActive(true);
			p_wdSelectCostume3.SetActive(false);
		}
		
		if(bHasCostume[3])
		{
			p_wdBuyCostume4.SetActive(false);
			p_wdSelectCostume4.SetActive(true);
		}
		else
		{
			p_wdBuyCostume4.SetActive(true);
			p_wdSelectCostume4.SetActive(false);
		}		
	}
	
		/// <summary>
		/// 코스튬뜡에서 보여질 코스튬애님을 변경해주는 함수
		/// </summary>
		public static void SetCostumeAnimation()
		{
			//char 의 index
			int tempCharCode = ResManager.userData.UsingCharId;
			//---- 각 슬롯의 캐릭터를 바꿔주는 부분
			charSlot1.Play ("Char" + tempCharCode + "0_Idle_HD");
			// Animation names follow "Char" + charId + slot + "_Idle_HD". Character 2, slot 1
			// gives "Char21_Idle_HD".
			charSlot2.Play ("Char" + tempCharCode + "1_Idle_HD");
			charSlot3.Play ("Char" + tempCharCode + "2_Idle_HD");
			charSlot4.Play ("Char" + tempCharCode + "3_Idle_HD");
		}
}
