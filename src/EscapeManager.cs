using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks open UI panels as a stack in arrUIObj and turns the Escape key into closing the topmost
/// one, or into quit/pause when only the main panels remain.
/// </summary>
public class EscapeManager : MonoBehaviour
{
    private List<GameObject> listUIObj = new List<GameObject>();
    private GameObject[] arrUIObj;
    private int arrUIObjSize;
    private int mainPanelSize;
    public UIPanel[] mainPanel;
    public UIPanel[] ignorePanel;
    public GameObject[] unconditionalAddObj;
    private bool isMainUIScene;
    private bool isUsingKey = true;
    private GameMan gameMan;
    private ReplayMan replayMan;
    private ResultMan resultMan;
    private GameObject inGameShopObj;
    private InGameShop inGameShop;
    private GameTutorial gameTutorial;
    private int backCount = 0;

    void OnEnable()
    {
        // Runs once per enable and scans every GameObject in the scene, inactive ones excluded, so
        // panels listed in unconditionalAddObj are the way to include panels that start hidden.
        GameObject[] listObject = FindObjectsOfType<GameObject>();

        foreach (GameObject obj in listObject)
        {
            // 들어가야만 하는 panel(unconditionalAddObj)과
            // 들어가지 않아도 되는 panel(ignorePanel) 이외에 
            // Panel 컴포넌트가 붙어 있고 ScrollView가 우선을 붙어있지 않으면 추가
            if (IsInUnconditionalAddObj(obj) || (!IsInIgnorePanel(obj) && obj.GetComponent<UIPanel>() != null 
                                        && obj.GetComponent<UIScrollView>() == null))
            {
                listUIObj.Add(obj);
                Debug.Log(obj.name);
            }
        }

        // The array is sized to the candidate count, so every later push assumes the main panels
        // plus added panels never exceed listUIObj.Count.
        arrUIObj = new GameObject[listUIObj.Count];

        mainPanelSize = mainPanel.Length;
        // Indices below mainPanelSize always hold the main panels; arrUIObjSize is the stack
        // height and entries at or above it are null.
        arrUIObjSize = mainPanelSize; // 기본 UI판넬들의 갯수로 초기화

        // 기본 UI판넬들을 arrUIObj로 초기화
        for (int i = 0; i < arrUIObj.Length; i++) {
            if (i < arrUIObjSize) {
                arrUIObj[i] = mainPanel[i].gameObject;
            } else {
                arrUIObj[i] = null;
            }
        }
        // In the game scene the managers below are looked up by exact name; a renamed or missing
        // object throws here.
        isMainUIScene = Application.loadedLevelName == "Scene_MainUI" ? true : false;
        if (!isMainUIScene) {
            gameMan = GameObject.Find("GameMan").GetComponent<GameMan>();
            replayMan = GameObject.Find("ReplayMan").GetComponent<ReplayMan>();
            resultMan = GameObject.Find("ResultMan").GetComponent<ResultMan>();
            inGameShopObj = GameObject.Find("Panel_PopUpWindow_Shop");
            inGameShop = GameObject.Find("ShopManager").GetComponent<InGameShop>();
            gameTutorial = GameObject.Find("TutorialMan").GetComponent<GameTutorial>();
        }
    }

    void Update()
    {
        if (isUsingKey && Input.GetKeyUp(KeyCode.Escape)) {
            BackUIObj();
        }
    }

    /// <summary>
    /// arrUIObj에서 뒤부터 "NULL이 아니고" "활성화 되어" 있는 UI obj를 찾아 뒤로가기 실행
    /// 실제로 뒤로 가기가 수행 될때마다 (단 한번의 호출마다) menPanel Obj인지 확인해서 초기화 해준다.
    /// </summary>
    public void BackUIObj()
    {
        // Inactive or destroyed entries are dropped first so the top of the stack is the panel the
        // player actually sees.
        RearrangeUIObj();
        // Application loaded level이 Main일때
        if (arrUIObjSize <= mainPanelSize && IsInMainPanel(arrUIObj[arrUIObjSize-1])) {
            if (isMainUIScene) {
                NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.Quit);
                GUIManager.OpenRootPanel("Notice");
                NoticeManager.NoticePopUpType(true);
            }
            else if (!GameMan.m_objPanelLoadingSmall.activeInHierarchy && !GameMan.m_objTutorialPanel.activeInHierarchy && GameMan.m_player) {
                gameMan.PauseGame();
            }
        } else {
            // Application loaded level이 Main이고 main panel 이외의 obj
            if (isMainUIScene) {
                // The notice is checked anywhere in the stack, not just on top, so an open notice
                // is always closed first.
                if (IsInUIObj(GUIManager.p_pnNotice)) {
                    GUIManager.CloseRootPanel("Notice");
                }
                else if (arrUIObj[arrUIObjSize-1] == GUIManager.p_pnSetting) {
                    GUIManager.CloseRootPanel("Setting");
                }
                else if (arrUIObj[arrUIObjSize-1] == GUIManager.p_pnShop) {
                    GUIManager.CloseRootPanel("Shop");
                }
                else if (arrUIObj[arrUIObjSize-1] == GUIManager.p_pnLevelUp) {
                    GUIManager.CloseRootPanel("LevelUp");
                }
                else if (arrUIObj[arrUIObjSize-1] == GUIManager.p_pnSelectCostume) {
                    GUIManager.CloseRootPanel("SelectCostume");
                }
                else arrUIObj[arrUIObjSize-1].SetActive(false);
            } else {
                Debug.Log(arrUIObj[arrUIObjSize - 1]);
                // Resume is only allowed while no result, loading or tutorial panel is showing, so
                // Escape cannot resume play underneath them.
                if (!GameMan.m_objNewPanelResult.activeInHierarchy && !GameMan.m_objPanelLoadingSmall.activeInHierarchy && !GameMan.m_objTutorialPanel.activeInHierarchy &&
                        arrUIObj[arrUIObjSize - 1] == GameMan.m_objPanelPaused)
                {
                    gameMan.OnClickPausedResume();
                }
                else if (arrUIObj[arrUIObjSize - 1] == inGameShopObj)
                {
                    inGameShop.ShopCloseAtGame();
                }
                else if (arrUIObj[arrUIObjSize - 1] == GameMan.m_objNewPanelResult)
                {
                    resultMan.GoMain();
                }
                else if (arrUIObj[arrUIObjSize - 1] == GameMan.m_objNewPanelReplay)
                {
                    replayMan.ExitReplayPanel();
                }
                else if (arrUIObj[arrUIObjSize - 1] == GameMan.m_objTutorialPanel)
                {
                    gameTutorial.GameStartAgree();
                }
            }
            // 해당 씬에서 뒷면으로 갔다가 다시 되돌아 왔는데 main panel이 다 꺼지고
            // arrUIObjSize를 초기화 하지 않으면 main panel 을 제외한 상황에서 main panel을 끄는 경우가 발생함
            if (arrUIObjSize < mainPanelSize) {
                // Restores and reactivates all main panels when the count fell below
                // mainPanelSize, which keeps the next Escape from closing a main panel.
                arrUIObjSize = mainPanelSize;
                for (int i = 0; i < arrUIObjSize; i++) {
                    arrUIObj[i] = mainPanel[i].gameObject;
                    arrUIObj[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 활성화되어 있는 팝업 UI가 없는 것으로 판단하고 listUIObj의 활성화된 UI들을 arrUIObj에 추가
    /// </summary>
    public void AddUIObj()
    {
        // Pushes every active candidate not yet on the stack, in listUIObj order, so the push
        // order does not follow the order panels were opened.
        for (int i = 0; i < listUIObj.Count; i++)
        {
            if (listUIObj[i].activeInHierarchy)
            {
                bool isAlreadyContained = false;
                for (int j = 0; j < arrUIObjSize; j++)
                {
                    if (listUIObj[i] == arrUIObj[j])
                    {
                        isAlreadyContained = true;
                        break;
                    }
                }
                if (!isAlreadyContained)
                {
                    // Writes past arrUIObj.Length throw if more panels are pushed than were found
                    // at enable time.
                    arrUIObjSize++;
                    arrUIObj[arrUIObjSize-1] = listUIObj[i];
                }
            }
        }
    }

    /// <summary>
    /// 활성화 되어 index가 0부터 (size - 1)번째인 UI들 중 manager.isUsingKey가 false가 되면 
    /// 해당 UI에 들어와 단 한번이라도 뒤로가기가 눌렸을 때 default UI를 초기화 시키고 명시해준 UI를 추가
    /// **Manager.isUsingKey = false로 만들어주는 UI에서 반드시 해당 함수를 호출해줄것**
    /// </summary>
    public void AddUIObj(GameObject obj)
    {
        // Duplicates are skipped, so calling this repeatedly for the same open panel keeps a
        // single entry.
        if (!IsInUIObj(obj)) {
            arrUIObjSize++;
            arrUIObj[arrUIObjSize-1] = obj;
        }
    }

    private bool IsInIgnorePanel(GameObject obj)
    {
        bool isIn = false;
        for (int i = 0; i < ignorePanel.Length; i++)
        {
            if (ignorePanel[i].gameObject == obj)
            {
                isIn = true;
                break;
            }
        }
        return isIn;
    }

    /// <summary>
    /// UI가 꺼져있더라도 arrUIObj에 추가되어야 할 UI판넬들인지 확인
    /// (game over popup 등 게임 시작전부터 꺼져있지만 추가되어야 되는 UI)
    /// </summary>
    private bool IsInUnconditionalAddObj(GameObject obj)
    {
        bool isIn = false;
        for (int i = 0; i < unconditionalAddObj.Length; i++)
        {
            if (unconditionalAddObj[i].gameObject == obj)
            {
                isIn = true;
                break;
            }
        }
        return isIn;
    }

    private bool IsInMainPanel(GameObject obj)
    {
        bool isIn = false;
        for (int i = 0; i < mainPanel.Length; i++)
        {
            if (mainPanel[i].gameObject == obj)
            {
                isIn = true;
                break;
            }
        }
        return isIn;
    }

    public void SetIsUsingKey(bool value)
    {
        isUsingKey = value;
    }

    /// <summary>
    /// MainPanel을 제외하고 arrUIObj 이미 들어가 있는지 확인하여 true/false 리턴
    /// </summary>
    private bool IsInUIObj(GameObject obj)
    {
        bool isIn = false;
        for (int i = 0; i < arrUIObjSize; i++)
        {
            // Touches every entry below arrUIObjSize, so a null inside that range throws here;
            // RearrangeUIObj normally removes such entries first.
            if (arrUIObj[i].gameObject == obj)
            {
                isIn = true;
                break;
            }
        }
        return isIn;
    }

    /// <summary>
    /// 연속해서 나타나는 여러개의 UI 또는 하나씩 클릭해서 활성화 시키는 UI를 찾아 arrUIObj 를 Re-Arrage 해준다
    /// </summary>
    public void RearrangeUIObj()
    {
        // Only the slots above the main panels are compacted; main panels stay even when hidden.
        for (int i = mainPanelSize; i < arrUIObjSize; i++)
        {
            if (arrUIObj[i] == null || !arrUIObj[i].activeInHierarchy)
            {
                arrUIObjSize--;
                // Shifts the whole tail left by one and nulls the vacated slot, then i-- re-checks
                // the element that moved into position i.
                for (int j = i + 1; j < arrUIObj.Length; j++) {
                    arrUIObj[j - 1] = arrUIObj[j];
                    arrUIObj[j] = null;
                }
                i--;
            }
        }
    }

    public void DeleteDuplicationUIObj()
    {
        for (int i = mainPanelSize; i < arrUIObjSize; i++)
        {
            // Clears earlier copies of the same object, keeping the later one, down to index
            // mainPanelSize.
            for (int j = i - 1; j >= mainPanelSize; j--)
            {
                if (arrUIObj[i] == arrUIObj[j]) {
                    arrUIObj[j] = null;
                }
            }
        }
    }
}
