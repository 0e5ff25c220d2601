/*
 * Drives a paged tutorial panel. Awake finds the pages, labels and close controls and stores them
 * in static fields shared by every instance, resetting the counters each time it runs. Start
 * leaves only the first page visible. TutorialForward and TutorialBackward swap which page is
 * active and keep the page label and the previous/next buttons in step. GameStartAgree hides the
 * panel, records that the first game has been seen, saves, and tells GameMan to start.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour
{
    private static int m_nNumberOfPanel = 0;
    private static GameObject m_objTutorialPanel;
    private static GameObject m_objStepCountLabel;
    private static GameObject m_objCloseOn;
    private static GameObject m_objCloseOff;
    private static GameObject gameMan;
    private static GameObject m_btnPrev;
    private static GameObject m_btnNext;
    /// <summary>
    /// 1-based current position; the visible page is m_aTutorialPanel[m_nTutorialLoaction - 1], and
    /// the value stays between 1 and m_nNumberOfPanel.
    /// </summary>
    private static int m_nTutorialLoaction = 1;
    private static GameObject[] m_aTutorialPanel = new GameObject[20];
    void Awake()
    {
        m_nNumberOfPanel = 0;
        m_nTutorialLoaction = 1;

        // Probes names with suffix 1, 2, 3… until GameObject.Find returns null. With pages 1 to 3
        // present the loop runs four times and leaves the count at 4, which the decrement below
        // turns into 3. This runs in Awake, before Start hides pages, because Find only returns
        // active objects.
        do
        {
            ++m_nNumberOfPanel;
            m_aTutorialPanel[m_nNumberOfPanel - 1] = GameObject.Find("Container_Switch1_Page_" + m_nNumberOfPanel);
        } while (m_aTutorialPanel[m_nNumberOfPanel - 1] != null);

        --m_nNumberOfPanel;
        m_objTutorialPanel = GameObject.Find("Panel_GameGuide");
        m_objStepCountLabel = GameObject.Find("Label_DynamicText_PageState");

        m_objCloseOn = GameObject.Find("Container_Switch2_CurrentPageIsFinalPage");
        m_objCloseOff = GameObject.Find("Container_Switch2_CurrentPageIsNoFinalPage");

        gameMan = GameObject.Find("GameMan");
    }
	void Start () 
    {
        m_btnNext = GameObject.Find("Sprite_Button_Next");
        m_btnPrev = GameObject.Find("Sprite_Button_Previous");

        // Starts at index 1 so only the first page stays visible.
        for (int i = 1; i < m_nNumberOfPanel; ++i)
        {
            if (m_aTutorialPanel[i] != null)
            {
                m_aTutorialPanel[i].SetActive(false);
            }
        }
        SwitchCloseButton(false);
        SetLocationLabel();
        // Position starts at 1, so there is no earlier page to go back to.
        m_btnPrev.SetActive(false);
	}

    void Update()
    {
        // Only ever switches the close control on; only Start turns it off, so it stays on after
        // paging back from the last page.
        if (m_nTutorialLoaction == m_nNumberOfPanel)
        {
            SwitchCloseButton(true);
        }
    }

    public void TutorialForward()
    {
        if (m_nTutorialLoaction == m_nNumberOfPanel)
        {
            return;
        }
            
        // Example: at position 2 of 3 this hides index 1, shows index 2 and moves to position 3.
        m_aTutorialPanel[m_nTutorialLoaction - 1].SetActive(false);
        m_aTutorialPanel[m_nTutorialLoaction].SetActive(true);
        ++m_nTutorialLoaction;
        SetLocationLabel();
        SetButtonActive();
    }
    public void TutorialBackward()
    {
        if (m_nTutorialLoaction == 1)
        {
            return;
        }

        // Mirrors TutorialForward: hides index p-1, shows index p-2, then steps back.
        m_aTutorialPanel[m_nTutorialLoaction - 1].SetActive(false);
        m_aTutorialPanel[m_nTutorialLoaction - 2].SetActive(true);
        --m_nTutorialLoaction;
        SetLocationLabel();
        SetButtonActive();
    }

    void SetButtonActive()
    {
        if (m_nTutorialLoaction == 1)
        {
            m_btnPrev.SetActive(false);
        }
        else
        {
            m_btnPrev.SetActive(true);
        }

        if (m_nTutorialLoaction == m_nNumberOfPanel)
        {
            m_btnNext.SetActive(false);
        }
        else
        {
            m_btnNext.SetActive(true);
        }
    }

    public void GameStartAgree()
    {
        m_objTutorialPanel.SetActive(false);
        // The flag is cleared before the save is written so the change is included in what is
        // stored.
        ResManager.userData.IsFirstGame = false;
        ResManager.WriteSaveData();

        // DontRequireReceiver keeps the call from raising an error when nothing on GameMan handles
        // GameStart.
        gameMan.SendMessage("GameStart", SendMessageOptions.DontRequireReceiver);
    }

    void SwitchCloseButton(bool bSwitch)
    {

        if (bSwitch)
        {
            m_objCloseOff.SetActive(false);
            m_objCloseOn.SetActive(true);
        }
        else
        {
            m_objCloseOn.SetActive(false);
            m_objCloseOff.SetActive(true);
        }
    }

    void SetLocationLabel()
    {
        // Shows position over total, for example "2 / 5".
        m_objStepCountLabel.GetComponent<UILabel>().text = m_nTutorialLoaction + " / " + m_nNumberOfPanel;
    }
}
