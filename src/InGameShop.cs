/*
 * Runs the in-game cash shop panel. Awake makes sure saved data is loaded, reads shop entries 6 to
 * 11 into static arrays, binds the six slot labels and fills them in. Each slot handler asks the
 * IAB manager to buy the entry whose id matches what that slot displays. Update refreshes the
 * shown user cash every frame.
 */
using UnityEngine;

public class InGameShop : MonoBehaviour {
    public static ShopInfo[] shopInfos = new ShopInfo[12];
    public static UILabel[,] wCashSlot = new UILabel[6, 3];
    static GameObject[] ContainerBonus = new GameObject[6];
    private GameObject m_objShopPanel;
    
    private IAB_ManagerScript iabManagerScript;
    private UILabel m_objUserCash;

	// Use this for initialization
	void Awake () 
    {
        // ShopSlotInit reads shop info from ResManager, so the data must be loaded first.
        if (!ResManager.bReadData)
        {
            ResManager.ReadData();
        }
        m_objShopPanel = GameObject.Find("Panel_PopUpWindow_Shop");
        m_objUserCash = GameObject.Find("Label_DynamicText_UserCash").GetComponent<UILabel>();
        // Must run before SetShopLabel, which reads the arrays filled here.
        ShopSlotInit();
        SetShopLabel();
	}
    void Start()
    {
        iabManagerScript = null;
        iabManagerScript = GameObject.Find("IAB_Manager").GetComponent<IAB_ManagerScript>();
        // Logs when the found object has no IAB_ManagerScript component.
        if(iabManagerScript == null)
        {
            Debug.Log("Iab Manager Script is null");
        }
    }
	// Update is called once per frame
	void Update () 
    {
        m_objUserCash.text = ResManager.Int2String(ResManager.userData.UserCash);
	
	}

    public void ShopExitClick()
    {
        GUIManager.CloseRootPanel("Shop");
    }
    public void ShopCloseAtGame()
    {
        // Hides the panel directly, unlike ShopExitClick, which closes it through GUIManager.
        m_objShopPanel.SetActive(false);
    }

    public void CashShopSlot1()
    {
        Debug.Log("ShopManagerCall CashShopSlot1");
        // Slot k requests id k+5, the same entry ShopSlotInit loads into shopInfos[k-1].
        iabManagerScript.RequestBuyingCash(6);
    }

    public void CashShopSlot2()
    {
        Debug.Log("ShopManagerCall CashShopSlot2");
        iabManagerScript.RequestBuyingCash(7);
    }


    public void CashShopSlot3()
    {
        Debug.Log("ShopManagerCall CashShopSlot3");
        iabManagerScript.RequestBuyingCash(8);

    }

    public void CashShopSlot4()
    {
        Debug.Log("ShopManagerCall CashShopSlot4");
        iabManagerScript.RequestBuyingCash(9);

    }

    public void CashShopSlot5()
    {
        Debug.Log("ShopManagerCall CashShopSlot5");
        iabManagerScript.RequestBuyingCash(10);

    }

    public void CashShopSlot6()
    {
        Debug.Log("ShopManagerCall CashShopSlot6");
        iabManagerScript.RequestBuyingCash(11);
    }

    public static void ShopSlotInit()
    {
        
        for (int i = 0; i < 6; ++i)
        {
            
            // Slot i shows shop entry i+6; only the first six of the twelve shopInfos slots are
            // filled here.
            shopInfos[i] = ResManager.GetShopInfo(i + 6);
        }
        for (int i = 0; i < 6; ++i)
        {
            // Column 0 holds the bonus label and column 2 the cash count label; column 1 is not
            // assigned here.
            wCashSlot[i, 0] = GameObject.Find("Label_DynamicText_Value_Cash_" + (i + 1)).GetComponent<UILabel>();
            wCashSlot[i, 2] = GameObject.Find("Label_DynamicText_Count_Cash_" + (i + 1)).GetComponent<UILabel>();
            ContainerBonus[i] = GameObject.Find("Container_Switch1_IsDiscount_Cash_" + (i + 1));
        }

    }

    public static void SetShopLabel()
    {
        for (int i = 0; i < 6; ++i)
        {
            // Bonus is scaled by 100 into percent text, so a Bonus of 0.5 reads "+50%".
            wCashSlot[i, 0].text = "+" + (shopInfos[i].Bonus * 100).ToString() +"%";

            // A zero bonus also hides the slot's discount container; the count text is set the
            // same way on both branches.
            if (shopInfos[i].Bonus == 0)
            {
                ContainerBonus[i].SetActive(false);
                wCashSlot[i, 2].text = ResManager.Int2String(shopInfos[i].CashCount);
            }
            else
            {
                wCashSlot[i, 2].text = ResManager.Int2String(shopInfos[i].CashCount);
            }
        }
    }
}
