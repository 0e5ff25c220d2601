/*
 * Runs a single game scene. It loads saved data, finds the UI panels, builds the player under the
 * full-screen anchor, and then starts either the tutorial or the game. Each Update it forwards the
 * frame to the player, background and map unless paused. The player, the panel objects and the
 * EscapeManager are held in static fields, which other classes such as EscapeManager read.
 * Pausing, resuming, fever mode and panel switches keep the player, music, background, map and
 * EscapeManager in step.
 */
using UnityEngine;
using ex2D;
using System;

public class GameMan : MonoBehaviour {
    /// <summary>
    /// Static so that other classes can check whether a player exists. It is assigned in Start.
    /// </summary>
    public static Player m_player;
    public GameObject m_objFeverEdgeEffect;
    public GameObject m_prefPlayer;

    private BackgroundMan backMan;
    private MapMan mapMan;
    private Transform trfFullScreen;

    private GameObject m_objPlayer;


    /// <summary>
    /// Control pad containers; SetKeyLocation leaves exactly one of them active.
    /// </summary>
    private GameObject m_objRight;
    private GameObject m_objLeft;
    private GameObject m_objBoth;

    private bool m_bFeverMode;
    /// <summary>
    /// While true, Update skips the player, background and map. KeyInput is still updated.
    /// </summary>
    private bool m_bPaused;
    public static GameObject m_objPanelGame;
    public static GameObject m_objPanelPaused;
    public static GameObject m_objPanelLoadingSmall;
    public static GameObject m_objNewPanelResult;
    public static GameObject m_objNewPanelReplay;
    public static GameObject m_objTutorialPanel;

    public static Stat m_stat;
    private int m_nOrgCardLevel;

    public static EscapeManager escapeManager;

    /// <summary>
    /// Data is read only while ResManager.bReadData is false, but the booster reset runs each time
    /// this scene loads.
    /// </summary>
    void Awake() {
        if (ResManager.bReadData == false)
            ResManager.ReadData();

        // 사운드 OnOff
        if (ResManager.userData.PlayBGMSound)
            GetComponent<AudioSource>().mute = false;
        else
            GetComponent<AudioSource>().mute = true;

        // 게임 시작시 부스터 초기화
        Data.Booster.InitBoosterData();
    }

    /// <summary>
    /// GameObject.Find and NGUITools.FindActive only return active objects. These panels must
    /// therefore be active when the scene loads, and the deactivation below hides them afterwards.
    /// </summary>
    void Init() {
        m_objRight = GameObject.Find("Container_Switch1_ControlPadType_RightHand");
        m_objLeft = GameObject.Find("Container_Switch1_ControlPadType_LeftHand");
        m_objBoth = GameObject.Find("Container_Switch1_ControlPadType_BothHands");
        SetKeyLocation();

        m_objNewPanelResult = GameObject.Find("Panel_GameResult");
        m_objNewPanelReplay = GameObject.Find("Panel_PopUpWindow_GameRelay");
        m_objTutorialPanel = GameObject.Find("Panel_GameGuide");

        // Panels are matched by exact name. The SetActive calls below rely on all three being
        // found.
        UIPanel[] panels = NGUITools.FindActive<UIPanel>();
        for (int i = 0; i < panels.GetLength(0); i++) {
            if (panels[i].name == "PanelGame")
                m_objPanelGame = panels[i].gameObject;
            else if (panels[i].name == "PanelPaused")
                m_objPanelPaused = panels[i].gameObject;
            else if (panels[i].name == "PanelLoadingSmall")
                m_objPanelLoadingSmall = panels[i].gameObject;
        }

        m_objTutorialPanel.SetActive(false);
        m_objPanelGame.SetActive(true);
        m_objPanelPaused.SetActive(false);
        m_objPanelLoadingSmall.SetActive(false);
        m_objNewPanelResult.SetActive(false);
        m_objNewPanelReplay.SetActive(false);


        trfFullScreen = GameObject.FindGameObjectWithTag("FullScreenAnchor").GetComponent<Transform>();
    }

    // Use this for initialization
    void Start() {
        KeyInput.GetTouch(true);
        backMan = GameObject.FindGameObjectWithTag("BackgroundMan").GetComponent<BackgroundMan>();
        mapMan = GameObject.FindGameObjectWithTag("MapMan").GetComponent<MapMan>();
        // The integer Random.Range excludes its upper bound, so the new game value is 0 to 49.
        mapMan.SetNewGame(UnityEngine.Random.Range(0, 50));

        // Init runs after the managers are looked up, and before the player is created under
        // trfFullScreen.
        Init();
        m_objFeverEdgeEffect.SetActive(false);

        // This must be set before any AddUIObj call, including the tutorial registration just
        // below.
        escapeManager = GameObject.Find("EscapeManager").GetComponent<EscapeManager>();

        m_objPlayer = Utils.Instant(m_prefPlayer, new Vector3(0, 0, GameConfig.zPlayer), trfFullScreen);
        m_player = m_objPlayer.GetComponent<Player>();
        // On a first game the player is not reset and the music is not started; GameStart performs
        // both later. Registering the tutorial panel lets the Escape key reach it.
        if (ResManager.userData.IsFirstGame) {   // Tutorial
            Debug.Log("FirstGame");
            m_objTutorialPanel.SetActive(true);
            escapeManager.AddUIObj(m_objTutorialPanel);
            m_objPanelGame.SetActive(false);
            m_objRight.SetActive(false);
            m_objLeft.SetActive(false);
            m_objBoth.SetActive(false);

            // GameStart는 tutorial 끝난 후에 실행해줌
        } else {
            m_player.ResetForNewGame();
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// When both settings are on or both are off, the both-hands pad is used.
    /// </summary>
    void SetKeyLocation() {
        bool right = ResManager.userData.RightControl;
        bool left = ResManager.userData.LeftControl;
        if (right && !left) {
            m_objRight.SetActive(true);
            m_objLeft.SetActive(false);
            m_objBoth.SetActive(false);
        } else if (!right && left) {
            m_objRight.SetActive(false);
            m_objLeft.SetActive(true);
            m_objBoth.SetActive(false);

        } else {
            m_objRight.SetActive(false);
            m_objLeft.SetActive(false);
            m_objBoth.SetActive(true);
        }
    }

    public void PauseGame() {
        // Pausing before the player is created or initialised is ignored, so a focus loss during
        // loading does no harm.
        if (!m_player || !m_player.IsInit())
            return;

        m_bPaused = true;
        // The pause panel also lets EscapeManager treat Escape as resume once it is registered
        // below.
        m_objPanelPaused.gameObject.SetActive(true);

        if (m_player)
            m_player.Pause();

        PauseBGM();
        escapeManager.AddUIObj(m_objPanelPaused.gameObject);
    }

    /// <summary>
    /// Unity calls this for both pausing and resuming the app. The flag is ignored, so returning to
    /// the app leaves the game paused until the player resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        PauseGame();
	}

    // Update is called once per frame
    void Update() {
        // Runs even while paused, so input state keeps updating.
        KeyInput.UpdateFrame();

        if (m_player && !m_bPaused)
            m_player.UpdateFrame();
        if (backMan && !m_bPaused)
            backMan.UpdateFrame();
        if (mapMan && !m_bPaused)
            mapMan.UpdateFrame(m_player.GetPosition());
    }
    
    public void TurnBackToUI() {
        Application.LoadLevel("Scene_MainUI");
    }

    /// <summary>
    /// Forwards the mode to the background and the map, shows the edge effect, and plays the music
    /// at 1.3 times speed while fever lasts.
    /// </summary>
    public void SetFeverMode(bool bFeverMode) {
        m_bFeverMode = bFeverMode;
        backMan.SetFeverMode(m_bFeverMode);
        mapMan.SetFeverMode(m_bFeverMode);

        m_objFeverEdgeEffect.SetActive(m_bFeverMode);

        if (m_bFeverMode)
            PitchBGM(1.3f);
        else
            PitchBGM(1f);
    }

    public void ShowResult()
    {
        SwitchPanelType("Game", false);
        SwitchPanelType("Replay", true);
    }

    /// <summary>
    /// An unknown type switches nothing, but with isOn true it still calls AddUIObj. That call
    /// scans every registered panel, not only this one.
    /// </summary>
    public static void SwitchPanelType(string type, bool isOn)
    {
        switch (type)
        {
            case "Game":
                m_objPanelGame.SetActive(isOn);
                break;
            case "Replay":
                m_objNewPanelReplay.SetActive(isOn);
                break;
            case "Result":
                m_objNewPanelResult.SetActive(isOn);
                if (isOn)
                {
                    // Turning on Result fills its labels and hides the replay panel.
                    GameObject.Find("ResultMan").GetComponent<ResultMan>().SetResultLabel();
                    SwitchPanelType("Replay", false);
                }
                break;
            case "Loading":
                m_objPanelLoadingSmall.SetActive(isOn);
                break;
        }
        if (isOn) { escapeManager.AddUIObj(); }
    }

    /// <summary>
    /// Performs the start steps that Start skips on a first game, after the tutorial panel is
    /// closed.
    /// </summary>
    public void GameStart()
    {
        m_objTutorialPanel.SetActive(false);
        m_objPanelGame.SetActive(true);

        SetKeyLocation();
        m_player.ResetForNewGame();
        GetComponent<AudioSource>().Play();
    }

    public void OnClickStop()
    {
        PauseGame();
    }
    
    /// <summary>
    /// Unlike PauseGame, this does not pause the music or register with EscapeManager, and resuming
    /// does not restart the music.
    /// </summary>
    public void PauseForTutorial(bool bStop)
    {
        if (bStop)
        {
            m_bPaused = true;
            m_objPanelPaused.gameObject.SetActive(true);

            if (m_player)
                m_player.Pause();
        }
        else
        {
            m_bPaused = false;
            m_objPanelPaused.SetActive(false);
            m_player.Resume();
        }
    }

    public void OnClickResultConfirm()
    {
        TurnBackToUI();
    }
    

    /// <summary>
    /// EscapeManager calls this when the pause panel is on top and no result, loading or tutorial
    /// panel is active.
    /// </summary>
    public void OnClickPausedResume()
    {
        m_bPaused = false;
        m_objPanelPaused.SetActive(false);
        ResumeBGM();
        m_player.Resume();
    }

    public void OnClickPausedMain()
    {
        TurnBackToUI();
    }

    public void StopBGM()
    {
        GetComponent<AudioSource>().Stop();
    }

    public void PauseBGM()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void ResumeBGM()
    {
        GetComponent<AudioSource>().Play();
    }

    public void PitchBGM(float fPitch) {
        GetComponent<AudioSource>().pitch = fPitch;
    }
}
