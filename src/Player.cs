/*
 * Drives the player character in a vertical block-digging game. Each frame, UpdateFrame runs a
 * state machine: it reads touch input, moves the character, breaks blocks, scrolls the map,
 * background and gold effects, and drains HP. It also collects items and buff boxes, starts fever
 * dives, and spawns, drops and checks falling icicles. ChangeState is the only place that sets up
 * each state's animation, sound and target distance, and it undoes the dive scaling when a dive
 * ends. ResetForNewGame must run before the first UpdateFrame, because it finds the managers
 * through OnEnable, loads the character's clips and creates the audio manager, and later calls
 * depend on all of these.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	private GameObject m_objTutorialPanel;

	public GameObject m_prefCharEffect;
	public GameObject m_prefIcicle;
	public GameObject m_prefGoldGainEffect;
	public GameObject m_prefTripleBlockBreakEffect;
	/// <summary>
	/// Declared but never read or written by any method below.
	/// </summary>
	private byte[,] m_anMap;
	/// <summary>
	/// Prefix "Char" + character id + costume id + "_", built in Awake and put in front of every
	/// clip name this class plays or loads.
	/// </summary>
	private static string charId;
	/// <summary>
	/// Static flag, set true once the death sequence has shown the result screen, so other code can
	/// read it without a Player reference.
	/// </summary>
	public static bool g_bIsDie;

	/// <summary>
	/// States of UpdateFrame's switch. Ready and ReadyToSuperDive hold the character before play
	/// starts or before a start dive; the Attack pairs are the wind-up and follow-through halves of
	/// the sideways (1) and downward (2) attacks.
	/// </summary>
	enum PlayerState : int
	{
		None = 0,
		Tutorial,
		Ready,
		ReadyToSuperDive,
		Idle,
		Move,
		Jump,
		Dive,
		Attack1_0,
		Attack1_1,
		Attack2_0,
		Attack2_1,
		Hit,
		Die,
		Dash,
		End
	}
	/// <summary>
	/// Clip names that LoadSpriteAnim loads. The list order differs from the enum, so it is only a
	/// list of names and is never indexed by state.
	/// </summary>
	private string[] m_strPlayerState;

	/// <summary>
	/// Multiplier applied to the character's base speeds in SetCharacterAttr and to icicle speed
	/// and acceleration.
	/// </summary>
	public float m_fSpeedRatio = 0.625f;

	/// <summary>
	/// Current state; only ChangeState and the Hit recovery in UpdateFrame assign it.
	/// </summary>
	PlayerState m_ps;
	/// <summary>
	/// Copy of m_ps taken at the start of each frame; no method below reads it.
	/// </summary>
	PlayerState m_psNow;

	
	private int m_nCharCode;
	private int m_nCharType;
	private string m_strCharRate;

	// 인게임 Control Manager 
	private GameMan gameMan;
	private MapMan mapMan;
	private BackgroundMan backMan;
	private AudioMan gameAudioMan;
	private NoticeMan noticeMan;

	// Sprite Control
	private exSpriteAnimation m_spriteAnim;
	private exSprite m_sprite;

	// Front Effect Control
	private exSpriteAnimation m_spriteAnimFrontEffect;
	private exSprite m_spriteFrontEffect;
	
	// Player 위치 정보
	private int m_nMY; // map index
	/// <summary>
	/// Map column, 0 on the left; the move checks keep it within 0..4.
	/// </summary>
	private int m_nMX; // map index
	/// <summary>
	/// Screen Y set at game start from the starting row; ReplayGame decrements it, but nothing else
	/// reads it.
	/// </summary>
	private int m_nSY; // Current Scroll Y Position 

	/// <summary>
	/// Pixels still to fall in Jump or Dive; zero or less means the fall is done.
	/// </summary>
	private int m_nTargetToGoY;
	/// <summary>
	/// Pixels still to travel sideways in Move or Dash; the column index is updated at the start of
	/// the move, before the sprite arrives.
	/// </summary>
	private int m_nTargetToGoX;
	
	/// <summary>
	/// Fractional pixel carry. Positions change only by whole pixels, so the leftover fraction of
	/// each frame's step is kept here and added to the next step.
	/// </summary>
	private float fMoveAccumY;
	private float fMoveAccumX;
		
	// Attack 상황에 사용
	private bool m_bShouldDash;
	/// <summary>
	/// Set when the first block under a downward attack breaks, so Attack2_1 ends in Jump instead
	/// of Idle; m_bShouldDash does the same for sideways attacks.
	/// </summary>
	private bool m_bShouldJump;

	// New Code
	private int m_nLine = 0;
	/// <summary>
	/// m_nLine is the map row derived from the scrolled height (nGameHeight / block size - 1), and
	/// m_nLineRemain is the pixel remainder inside that row. Dives use both to compute how far to
	/// fall.
	/// </summary>
	private int m_nLineRemain = 0;
	private int m_nLastLine;
		
	//
	// Self handling infomation into struct
	//
	public Stat m_stat = new Stat();
	//
	// 아이템 획득 혹은 스킬에 의한 버프 정보를 저장한다.
	//
	private BuffStat buffStat = new BuffStat();


	//
	// For Character Effect
	//
	private CharEffectMan charEffectMan = new CharEffectMan();


	//
	// Speed Adjustment based on distance between player and character in Game
	//
	private float m_fVelScale = 0.8f;

	/// <summary>
	/// Read once when the component is created. SetCharacterAttr uses it as a 1-based index into
	/// the level table.
	/// </summary>
	private int m_nCardLevel = ResManager.userData.UserLevel;

	//
	// Fever Mode 
	// 
	private bool m_bFeverMode = false;
	/// <summary>
	/// The five fever letter images, in the order F, E, V, E, R; fever starts when all five are
	/// active.
	/// </summary>
	private GameObject[] m_aObjFever = new GameObject[5];
	/// <summary>
	/// Set by ChangeState(Dash) when an item above the target cell was dropped, so the Dash arrival
	/// collects it from the row above.
	/// </summary>
	private bool m_bDropObj = false;
	
	/// <summary>
	/// True from ReadyToSuperDive until the Ready state begins. While set, ApplyObject clears every
	/// object except gold without applying it, and play time advances only in the ReadyToSuperDive
	/// state.
	/// </summary>
	private bool m_bReadyToSuperDive = false;
	//
	// Dive 할 때 Shaking Effect를 넣기 위해...
	//
	private int m_nDiveMoveXState = 0;
	/// <summary>
	/// Net sideways pixel offset left by the dive shaking effect. It is undone when the dive lands
	/// or restarts, so the sprite returns to its column center.
	/// </summary>
	private int m_nDiveAccumX = 0;
	private int m_nDiveVibrateStep = 0;

	private Color m_ColorHide = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private Color m_ColorShow = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>
	/// Pixels moved per frame by the dive shaking effect.
	/// </summary>
	private int m_nVibrate = 3;

	private UISlider m_uiSliderHP;
	private UILabel m_uiLabelGold;
	private UILabel m_uiLabelScore;
	private UILabel m_uiLabelHP;

	//
	// Hit Control
	//
	private bool m_bInit = false;
	/// <summary>
	/// Passed to mapMan.AddAttractedObject; true while the magnet pull comes from a SuperDive buff
	/// and false for an ordinary magnet buff.
	/// </summary>
	private bool m_bIsDive = false;

	private float m_fHitTime = 0.0f;
	/// <summary>
	/// Countdown before the result screen after death, set to 2 seconds by ChangeState(Die).
	/// </summary>
	private float m_fWaitTimeForDie = 0.0f;

	// 게임 플레이 시간 추적
	private float m_fAccumTime = 0.0f;

	// 리스폰에 필요한 변수
	private PlayerState m_psBackupForHit;

	//
	// For Icicle
	//
	private class Icicle
	{
		/// <summary>
		/// One falling icicle. It first waits fWaitTimeForIcicle seconds while its prepare
		/// animation plays. It then jumps to the top of the screen (bFirstDrop) and falls with
		/// growing speed in column nX until it leaves the screen or finishes its explosion.
		/// </summary>
		public GameObject objIcicle;
		public float fWaitTimeForIcicle;
		public float fVelIcicle;

		public bool bExploding;
		public bool bFirstDrop;

		public int nX;
	}
	private List<Icicle> m_listObjIcicle = new List<Icicle>();
	/// <summary>
	/// Icicle groups from ResManager. m_nIcicleIdx is the active group, m_nIciclePatternIdx the
	/// next entry in its pattern, and m_nIcicleY the map row that must be reached before the group
	/// starts spawning.
	/// </summary>
	private IcicleInfo[] m_icicleInfo;
	private int m_nIcicleIdx;
	private int m_nIciclePatternIdx;
	private float m_fLastIcicleCreatedTime;
	private int m_nIcicleY;
	/// <summary>
	/// Column recorded when a pattern starts; pattern entries with PosType 0 are placed relative to
	/// it.
	/// </summary>
	private int m_nIcicleStartX;

	//
	// for Dynamic trap 
	//
	private int m_nLastDynamicTrapLine = 0;
	/// <summary>
	/// Number of downward attacks since the last sideways Move or Dash. A dynamic trap is placed
	/// once it reaches countDownAttackForCreateDynamicTrap and the line is past
	/// m_nLastDynamicTrapLine.
	/// </summary>
	private int m_nContDownAttack = 0;
	private int countDownAttackForCreateDynamicTrap = 2; // 10~15번만 공격하는 경우 생성되지 않게 하기 위해서..
	private int lastDynamicTrapLineInterval;

	/// <summary>
	/// Parent transform under which icicles, gold gain effects and combo effects are created.
	/// </summary>
	private Transform trfFullScreen;

	//
	// For Gold Gain
	// 
	private List<GoldGainEffect> m_listObjGoldGain = new List<GoldGainEffect>();
	
	// For char Asset
	private AssetBundle m_abChar;
	/// <summary>
	/// Declared but never loaded or read by any method below.
	/// </summary>
	private AssetBundle m_abCharSFX;

	/// <summary>
	/// Gold gained during the current fever dive. It is reset when fever starts, and a total of 180
	/// or more sets the stat flag when the dive ends.
	/// </summary>
	private int nGoldGainInFeverCnt = 0;
	private void Awake()
	{
		// Example: character 3 wearing costume 1 gives the prefix "Char31_", so the idle clip is
		// named "Char31_Idle".
		charId = "Char" + ResManager.userData.UsingCharId + "" + ResManager.userData.GetUsingCosId() + "_";

		m_strPlayerState = new string[] {
			charId + "Idle", charId + "Move", charId + "Dive", 
			charId + "Jump",  charId + "Attack1_0", charId + "Attack1_1", charId + "Attack2_0", charId + "Attack2_1",
			charId + "Hit", charId + "Die", charId + "Dash" };

		m_objTutorialPanel = GameObject.Find("");
	}

	public bool IsInit()
	{
		return m_bInit;
	}

	private bool m_bShowResult = false;
	/// <summary>
	/// Runs once per component. The m_bInit guard skips it after ResetForNewGame has set the flag,
	/// and ResetForNewGame calls it directly on the first game.
	/// </summary>
	void OnEnable() {
		
		if (m_bInit)
			return;

		// Get Sprite Controller Component ( 여기 절대 지우지 마세요. )
		// Awake에서 하면 Re Load 후에 읽는 값들은 해당 값을 인지 못하고 
		// 사운드가 따로 붙을 때 의외의 부분에서 버그가 추가적으로 발생합니다.
		m_spriteAnim = GetComponent<exSpriteAnimation>();
		m_sprite = GetComponent<exSprite>();

		// Every manager below is looked up by tag, so each tagged object must exist in the scene
		// when this runs.
		trfFullScreen = GameObject.FindGameObjectWithTag("FullScreenAnchor").transform;

		//
		// For Frnat Effect
		// Script, sprite update!
		GameObject objFrontEffect = transform.Find("CharFrontEffect").gameObject;
		m_spriteAnimFrontEffect = objFrontEffect.GetComponent<exSpriteAnimation>();
		m_spriteFrontEffect = objFrontEffect.GetComponent<exSprite>();

		mapMan = GameObject.FindGameObjectWithTag("MapMan").GetComponent<MapMan>();
		backMan = GameObject.FindGameObjectWithTag("BackgroundMan").GetComponent<BackgroundMan>();
		gameMan = GameObject.FindGameObjectWithTag("GameMan").GetComponent<GameMan>();
		noticeMan = GameObject.FindGameObjectWithTag("NoticeMan").GetComponent<NoticeMan>();


		// For Charactar Effect
		charEffectMan.Initialize(gameObject, m_prefCharEffect);
		// For Buff
		buffStat.Init(charEffectMan);


		//
		// NGUI Find Items
		//
		UISlider[] aSlider = NGUITools.FindActive<UISlider>();
		// HUD widgets are matched by object name among active NGUI components only; a widget that
		// is inactive here is not found, and its field stays null.
		for(int i=0;i<aSlider.GetLength(0);i++)
		{
			if(aSlider[i].name == "HpGauge")
				m_uiSliderHP = aSlider[i];
		}

		UILabel[] aLabel = NGUITools.FindActive<UILabel>();
		for(int i=0;i<aLabel.GetLength(0);i++)
		{
			if(aLabel[i].name == "LabelGainingCoins")
				m_uiLabelGold = aLabel[i];
			else if(aLabel[i].name == "LabelGainingScore")
				m_uiLabelScore = aLabel[i];
			else if(aLabel[i].name == "LabelHP")
				m_uiLabelHP = aLabel[i];
		}

		UISprite[] aSprite = NGUITools.FindActive<UISprite>();
		// The loop after this one calls SetActive on all five slots, so each of the five named
		// fever images must be found here.
		for(int i=0;i<aSprite.GetLength(0);i++)
		{
			if(aSprite[i].name == "Sprite_Image_Fever_F")
				m_aObjFever[0] = aSprite[i].gameObject;
			else if(aSprite[i].name == "Sprite_Image_Fever_E1")
				m_aObjFever[1] = aSprite[i].gameObject;
			else if(aSprite[i].name == "Sprite_Image_Fever_V")
				m_aObjFever[2] = aSprite[i].gameObject;
			else if(aSprite[i].name == "Sprite_Image_Fever_E2")
				m_aObjFever[3] = aSprite[i].gameObject;
			else if(aSprite[i].name == "Sprite_Image_Fever_R")
				m_aObjFever[4] = aSprite[i].gameObject;
		}

		for (int i = 0; i < 5; i++)
			m_aObjFever[i].SetActive(false);

		//
		// For Dive
		//
		m_nDiveMoveXState = 0;
		m_nDiveVibrateStep = 0;
		m_nDiveAccumX = 0;

		// Icicle group table shared from ResManager; PrepareNextIcicle and UpdateFrame index into
		// it.
		m_icicleInfo = ResManager.IcicleInfos;
	}

	//
	// X값은 map index로 주어지기에 이를 semi transform으로 바꾸는 함수
	//  semi transform => 게임 내 Gameobject 위치.
	private int GetSXFromMX(int nMX)
	{
		// Turns a column index into the x of that block's center, measured from the screen center:
		// column 0 gives -width/2 + block/2, and each further column adds one block width.
		return -(GameConfig.nGameWidth/2) + GameConfig.nBlockSize * nMX + GameConfig.nBlockSize / 2;
	}
	
	public int GetAttackPower()
	{
		// A running SuperPower buff replaces the character's attack power with the fixed ultimate
		// power.
		if (buffStat.fDurationTimeSuperPower > 0.0f)
			return GameConfig.nUltimatePower;
		
		return m_stat.nAttackPower;
	}

	//
	// When New Game Play! 
	//
	public void ResetForNewGame()
	{
		// The first call runs OnEnable by hand and then sets m_bInit, so later enables do not
		// repeat the lookups.
		if (!m_bInit)
		{
			OnEnable();

			m_bInit = true;
		}
			
		mapMan.ResetPropFeverLetter();	
		
		
		// Loads clips and audio for the character and costume in use. This also creates
		// gameAudioMan, which ChangeState needs for the Ready or ReadyToSuperDive change below.
		LoadCharacterData(ResManager.userData.UsingCharId);

		//
		// Map Index for Y and X
		//
		m_nTargetToGoX = m_nTargetToGoY = 0;
		// The player starts one row above the map's start padding, matching m_nLine, because
		// nGameHeight is set to pad * block size further down.
		m_nLine = m_nMY = mapMan.GetStartLinePad() - 1;
		m_nMX = GameConfig.nBlockColCnt / 2; // char start postion max cnt 5
		// Screen Y of the starting row: the top of the screen minus (row + 1) block heights.
		m_nSY = GameConfig.nGameHeight / 2 - (m_nMY + 1) * GameConfig.nBlockSize;
		
		Utils.PositionXYZ(transform, GetSXFromMX(m_nMX), m_nSY, GameConfig.zPlayer);

		// Must follow LoadCharacterData, since it reads m_nCharCode, which that call sets.
		SetCharacterAttr();

		m_stat.fNowHP = m_stat.nCharMaxHP;
		m_stat.fElapsedTime = 0.0f;
		m_stat.bSeeRight = false;
		if (m_sprite.isHFlipped)
			m_sprite.HFlip();
		
		// Scroll height in pixels. m_nLine, the score and the dive target are all derived from it.
		m_stat.nGameHeight = mapMan.GetStartLinePad() * GameConfig.nBlockSize;
		
		m_stat.nFeverCnt = 0;
		
		m_stat.bAttackedByObstacle = false;
		
		m_stat.nBuffBoxCnt = 0;
		
		m_stat.bGain180GoldInFeverTime = false;
		
		m_stat.nStarightDown = 0;
		
		
		m_stat.bGetNotE = false;
		m_stat.bSelectBooster = false;
		m_stat.bItemGained = false;
		
		m_fVelScale = 0.8f;
		
		m_fAccumTime = 0.0f;

		// A start-dive booster begins the game with a dive of that many lines; otherwise the
		// Ready/Go notice plays first.
		if (Data.Booster.StartDiveLine > 0)
		{
			buffStat.nHaveToGoDiveLines = Data.Booster.StartDiveLine;
			ChangeState(PlayerState.ReadyToSuperDive);
		} else {
			ChangeState(PlayerState.Ready);
		}

		// bSuperBooster stays true only if every booster slot is selected, and bSelectBooster
		// becomes true if any slot is selected. The booster choices are then cleared and saved.
		m_stat.bSuperBooster = true;
		for (int i = 0; i < ResManager.numberOfBooster; i++) {
			if (ResManager.userData.BoosterVal[i])
			{
				m_stat.bSelectBooster = true;
			}
			else
			{
				m_stat.bSuperBooster = false;
			}
		}
		
		ResManager.ResetBoosterVal();
		ResManager.WriteSaveData();
		
		// The shield effect shows only while shields remain; icicle and trap hits use a shield up
		// first.
		if (Data.Booster.ShieldCount > 0)
			charEffectMan.TurnOn(CharEffectMan.EffectType.Shield);
		
		// Starts at the first icicle group with a new random trigger row.
		PrepareNextIcicle(true);
	}

	//
	// For Interface
	//
	public void ReplayGame()
	{
		m_bShowResult = false;
		// Revives the player in place: full HP, 3 seconds of invulnerability, cleared buffs and
		// effects, then a forced 10-line dive. The icicle sequence moves on to the next group.
		m_nSY--;
		
		m_stat.fNowHP = m_stat.nCharMaxHP;
		m_stat.bSeeRight = false;
		if (m_sprite.isHFlipped)
			m_sprite.HFlip();

		m_stat.fTransparentBodyTime = 3.0f;
		
		buffStat.Reset();
		charEffectMan.Reset();
		
		buffStat.nHaveToGoDiveLines = 10;
		ChangeState(PlayerState.ReadyToSuperDive);
		gameMan.ResumeBGM();
		
		PrepareNextIcicle(false);
	}
	
	/// <summary>
	/// Destroys every icicle object and empties the list; called when a dive starts, so no icicle
	/// falls during it.
	/// </summary>
	private void ClearListObjIcicle()
	{
		foreach (Icicle objIcicle in m_listObjIcicle)
			Destroy(objIcicle.objIcicle);

		m_listObjIcicle.Clear();
	}

	private void PrepareNextIcicle(bool bReset)
	{
		// With bReset, the first group is chosen; otherwise the index advances. The trigger row is
		// drawn with Random.Range between the group's MinY and MaxY.
		if (bReset)
		{
			m_nIcicleIdx = 0;
			m_nIcicleY = UnityEngine.Random.Range(m_icicleInfo[m_nIcicleIdx].MinY,
			                                      m_icicleInfo[m_nIcicleIdx].MaxY);
		}
		else
		{
			m_nIcicleIdx += 1;
			if (m_nIcicleIdx >= m_icicleInfo.GetLength(0))
			{
				// After the last group the trigger row becomes 30000, so no further group starts
				// before the line count reaches it.
				m_nIcicleY = 30000;
			}
			else
			{
				m_nIcicleY = UnityEngine.Random.Range(m_icicleInfo[m_nIcicleIdx].MinY,
				                                      m_icicleInfo[m_nIcicleIdx].MaxY);
			}
		}

		// Each group begins at pattern entry 0 with a zeroed interval timer.
		m_fLastIcicleCreatedTime = 0.0f;
		m_nIciclePatternIdx = 0;
		m_nIcicleStartX = 0;
	}

	//
	// 한 frame마다 어떤 처리를 해주는지 여기에 정의되어 있습니다.
	// 이 함수의 처리가 가장 핵심이 되는 부분입니다.
	//
	public void UpdateFrame()
	{
		// Nothing is simulated while the user data marks the first game.
		if (ResManager.userData.IsFirstGame)
			return;

		float fDeltaTime = Time.deltaTime;
		m_stat.fElapsedTime += fDeltaTime;
		// Invulnerability time keeps counting down below zero; every check of it only tests for a
		// value greater than zero.
		m_stat.fTransparentBodyTime -= fDeltaTime;		
		
		//
		// Update State   
		//
		m_psNow = m_ps;

		//
		// Gold Gain Update
		//
		for (int i=m_listObjGoldGain.Count-1; i>=0; i--)
		{
			// Walks the list backwards, so RemoveAt does not skip the next element; an effect is
			// destroyed once its UpdateFrame returns true.
			GoldGainEffect gainEffect = m_listObjGoldGain[i];
			if (gainEffect.UpdateFrame())
			{
				m_listObjGoldGain.RemoveAt(i);
				Destroy(gainEffect.gameObject);
			}
		}

		if (buffStat.fDurationTimeMagnet > 0.0f && !m_bFeverMode)
		{
			// While a magnet buff runs outside fever, every cell in the range box around the
			// current line and column is offered to the map for attraction. For example, T=-2 and
			// B=5 cover m_nLine-2 through m_nLine+5.
			for (int i=m_nLine + buffStat.nMagnetRangeT; i<=m_nLine+buffStat.nMagnetRangeB; i++)
			{
				for (int j=m_nMX + buffStat.nMagnetRangeL; j<=m_nMX+buffStat.nMagnetRangeR; j++)
					mapMan.AddAttractedObject(i, j, m_bIsDive);
			}
		}
		

		//
		// Attracted Object must be added to Attracted Object which are laid in users' area
		//
		if (mapMan.HaveAttractedObjs())
		{
			List<AttractedObj> listOfAttractedObj = mapMan.GetFullAttractedObj(transform.localPosition);
			for (int i=listOfAttractedObj.Count-1; i>=0; i--)
			{
				AttractedObj ao = listOfAttractedObj[i];
				
				// Attracted objects are applied with bAttracted = true, so ApplyObject leaves the
				// map cell alone; the flying object is destroyed here instead.
				ApplyObject(0, 0, ao.nObjCode, true);
				Destroy(ao.obj);
				
				listOfAttractedObj.RemoveAt(i);
			}
		}

		//
		// Decrease HP 
		//
		if (m_ps != PlayerState.Die && m_ps != PlayerState.Hit && m_ps != PlayerState.Dive && m_ps != PlayerState.ReadyToSuperDive && m_ps != PlayerState.Ready)
		{
			// HP drains and buff timers tick only in active play states; Die, Hit, Dive and both
			// ready states pause both.
			m_stat.fNowHP = Mathf.Max(m_stat.fNowHP - (fDeltaTime * m_stat.nReduceHPPerSec), 0f);
			buffStat.UpdateFrame();
		}

		// Poison halves the speed of sideways moves, dashes and falls, but not of dives.
		float fPoisonedRatio = buffStat.fDurationTimePoisoned > 0.0f ? 0.5f : 1.0f;
		if (m_ps != PlayerState.Ready)
		{		
			//
			// 게임 시작 시점으로부터 플레이 시간에 따라 Scrolling 속도를 조정해준다.
			//

			if ((m_ps == PlayerState.ReadyToSuperDive || !m_bReadyToSuperDive))
			{
				// Play speed rises with time: scale 0.8 up to 15 s, then 0.9, 1.1 after 30 s and
				// 1.2 after 45 s. The clock does not run during Ready, or while a start dive is
				// pending but the state has left ReadyToSuperDive.
				m_fAccumTime += fDeltaTime;

				if  (m_fAccumTime > 45.0f)
				{
					m_fVelScale = 1.2f;
				}
				else if  (m_fAccumTime > 30.0f)
				{
					m_fVelScale = 1.1f;
				}
				else if  (m_fAccumTime > 15.0f)
				{
					m_fVelScale = 0.9f;
				}
				else
				{
					m_fVelScale = 0.8f;
				}
			}
		}

		switch (m_ps)
		{
			case PlayerState.Ready:
				// Waits for the notice's "Ready" animation to finish, then plays "Go" and hands
				// control to the player.
				if (!noticeMan.GetComponent<exSpriteAnimation>().IsPlaying("Ready"))
				{
					noticeMan.GetComponent<exSpriteAnimation>().Play("Go");
					gameAudioMan.Play(AudioMan.SoundType.Go);

					ChangeState(PlayerState.Idle);
				}
				break;
				
			case PlayerState.ReadyToSuperDive:
				// The start dive waits half a second of accumulated play time, then dives at the
				// fixed super-dive speed.
				if (m_fAccumTime > 0.5f)
				{
					buffStat.fVelSuperDive = 1700.0f;
					ChangeState(PlayerState.Dive);
				}
				break;
				
			case PlayerState.Idle:	// 플레이어의 빈 곳을 터치하면 무조건 다음 동작 가능.
				
				CheckInput();
				break;
				
			case PlayerState.Move: // None to do anytings if it isn`t reach 1 block destance!
				
				if (m_nTargetToGoX <= 0)
				{
					// On arrival in the new cell, any object there is applied. If nothing in it
					// changed the state (ApplyObject returns false), the player goes back to Idle.
					if (!ApplyObject (m_nMY, m_nMX)) 
					{
						ChangeState(PlayerState.Idle);
					}
				}
				else
				{	
					// Example: if speed × ratios × delta time is 4.8 px and 0.5 px is carried
					// over, the step is 5.3. The player moves 5 px (or less if less remains), and
					// 0.3 px is carried to the next frame.
					float fDeltaX = fDeltaTime * m_stat.fVelMove * fPoisonedRatio * m_fVelScale + fMoveAccumX;
					int nDeltaX = m_nTargetToGoX < (int)fDeltaX ? m_nTargetToGoX : (int)fDeltaX;
					
					fMoveAccumX = fDeltaX - (int)fDeltaX;
					m_nTargetToGoX-=nDeltaX;
					
					Utils.TranslateX(transform, m_stat.bSeeRight ? nDeltaX : -nDeltaX);				
				}
				break;
				
				
			case PlayerState.Attack1_0:
				// Damage is dealt when the wind-up animation ends.
				if (!m_spriteAnim.IsPlaying(charId+"Attack1_0"))
				{
					int d = (m_stat.bSeeRight ? 1 : -1);
					int nMX = m_nMX + d;
					m_bShouldDash = false;
					int nCntBlockBreak = 0;
					// Hits the next block in the facing direction plus nBlockBreakCount more
					// behind it, stopping at the first cell that is not a live block or at the map
					// edge. A count of 2 reaches up to three blocks, which break 0.15 s apart.
					for (int i=0; i<=buffStat.nBlockBreakCount; i++, nMX+=d)
					{
						if (0 <= nMX && nMX < GameConfig.nBlockColCnt)
						{
							if (mapMan.IsBlock(m_nMY, nMX) && !mapMan.IsHPZeroBlock(m_nMY, nMX))
							{
								nCntBlockBreak++;
								
								int nNowHP = mapMan.ReduceBlockHP(m_nMY, nMX, GetAttackPower());
								mapMan.SetDelayBreak(m_nMY, nMX, i * 0.15f);
								
								// 1 컴보 이상일 때 출력하기 위해 변수 추가
								if (buffStat.nBlockBreakCount != 0)
								{
									// The horizontal wave effect is shown only when a Shockwave
									// buff lets the attack reach past the first block.
									mapMan.SetHWave(m_nMY, nMX, i * 0.05f);
								}

								if (nNowHP <= 0)
								{
									ScoreUpByBlockBreak();
									// Only breaking the adjacent block (i == 0) makes the player
									// dash into the freed cell.
									if (i == 0)
										m_bShouldDash = true;
								}
							}
							else
							{
								break; // 연이어 attack 가능하도록!
							}
						}
						else
						{
							break;
						}
					}

					// 컴보 숫자 출력
					if (buffStat.nBlockBreakCount > 0)
					{
						// Combo effect placed half a block toward the facing side and rotated 90°
						// toward it; its clip name ends with the number of blocks hit, e.g.
						// "TripleBlockEffect3".
						GameObject objTripleBlock = Utils.Instant(m_prefTripleBlockBreakEffect, new Vector3(transform.localPosition.x - GameConfig.nBlockSize / 2 * d, transform.localPosition.y + GameConfig.nBlockSize / 2, GameConfig.zIcicle + 0.1f), trfFullScreen);
						objTripleBlock.GetComponent<exSprite>().anchor = exPlane.Anchor.TopCenter;
						objTripleBlock.GetComponent<exSpriteAnimation>().Play("TripleBlockEffect" + nCntBlockBreak.ToString());
						objTripleBlock.transform.Rotate(new Vector3(0, 0, d * 90));
					}
					
					ChangeState(PlayerState.Attack1_1);
				}
				break;
				
			case PlayerState.Attack1_1:
				// The follow-through ends in a dash into the broken cell, or back to Idle.
				if (!m_spriteAnim.IsPlaying(charId+"Attack1_1"))
				{
					if (m_bShouldDash)
						ChangeState(PlayerState.Dash);
					else
						ChangeState(PlayerState.Idle);
				}
				break;
				
			case PlayerState.Attack2_0:
				if (!m_spriteAnim.IsPlaying(charId+"Attack2_0"))
				{
					m_bShouldJump = false;
					int nCntBlockBreak = 0;
					
					// Same combo rules as the sideways attack, but going downward from the row
					// below the player.
					for (int i=0, nMY=m_nMY+1; i<=buffStat.nBlockBreakCount; i++, nMY++)
					{
						if (mapMan.IsBlock(nMY, m_nMX) && !mapMan.IsHPZeroBlock(nMY, m_nMX))
						{
							nCntBlockBreak++;
							
							int nNowHP = mapMan.ReduceBlockHP(nMY, m_nMX, GetAttackPower());
							mapMan.SetDelayBreak(nMY, m_nMX, i * 0.15f);
							
							// 1 컴보 이상일 때 출력하기 위해 변수 추가
							if (buffStat.nBlockBreakCount != 0)
							{
								mapMan.SetVWave(nMY, m_nMX, i * 0.05f);
							}

							if (nNowHP <= 0)
							{
								ScoreUpByBlockBreak();

								if (i == 0)
									m_bShouldJump = true;
							}
						}
						else
						{
							break; // 연이어 attack 가능하도록!
						}
					}
					

					// 컴보 숫자 출력
					if (buffStat.nBlockBreakCount > 0)
					{
						// Combo effect for the downward attack, centered one block above the
						// player and not rotated.
						GameObject objTripleBlock = Utils.Instant(m_prefTripleBlockBreakEffect, new Vector3(transform.localPosition.x, transform.localPosition.y + GameConfig.nBlockSize, GameConfig.zIcicle + 0.1f), trfFullScreen);
						objTripleBlock.GetComponent<exSprite>().anchor = exPlane.Anchor.TopCenter;
						objTripleBlock.GetComponent<exSpriteAnimation>().Play("TripleBlockEffect" + nCntBlockBreak.ToString());
					}
					
					ChangeState(PlayerState.Attack2_1);
				}
				else
				{
					// While the wind-up plays, input is still read. A sideways touch can replace
					// the downward attack, and an open cell below starts a fall.
					CheckInput();
				}
				break;
				
			case PlayerState.Attack2_1:
				if (!m_spriteAnim.IsPlaying(charId+"Attack2_1"))
				{
					if (m_bShouldJump)
						ChangeState(PlayerState.Jump);
					else
						ChangeState(PlayerState.Idle);
				}
				break;
				
			case PlayerState.Dash:
				// Dash arrival: when an item was dropped, it is collected from the row above. If
				// nothing was dropped or collecting did not change the state, the player stands if
				// a block is below and falls otherwise.
				if (m_nTargetToGoX <= 0)
				{
					if (!m_bDropObj || !ApplyObject(m_nMY-1, m_nMX))
					{
						if (mapMan.IsBlock(m_nMY + 1, m_nMX))
							ChangeState(PlayerState.Idle);
						else
							ChangeState(PlayerState.Jump);
					}
					
					// Cleared in every arrival case, so a dropped item is collected only by the
					// dash that dropped it.
					m_bDropObj = false;
				}
				else
				{						
					float fDeltaX = fDeltaTime * m_stat.fVelDash * fPoisonedRatio * m_fVelScale + fMoveAccumX;
					int nDeltaX = m_nTargetToGoX < (int)fDeltaX ? m_nTargetToGoX : (int)fDeltaX;
					
					fMoveAccumX = fDeltaX - (int)fDeltaX;
					m_nTargetToGoX-=nDeltaX;

					Utils.TranslateX(transform, m_stat.bSeeRight ? nDeltaX : -nDeltaX);				
				}
				break;
				
				
			case PlayerState.Jump:
				// Landing hides the jump front effect and returns to Idle.
				if (m_nTargetToGoY <= 0)
				{
					m_spriteFrontEffect.color = m_ColorHide;
					m_spriteAnimFrontEffect.Stop();
					
					ChangeState(PlayerState.Idle);					
				}
				else
				{		
					// Fall speed starts at fVelFall and grows by fAccFall per second up to
					// fVelFallTerminal. Each whole-pixel step scrolls the map, the background and
					// the gold effects up, instead of moving the player.
					float fDeltaY = fDeltaTime * m_stat.fNowVelFall * fPoisonedRatio * m_fVelScale + fMoveAccumY;
					int nDeltaY = m_nTargetToGoY < (int)fDeltaY ? m_nTargetToGoY : (int)fDeltaY;
					
					fMoveAccumY = fDeltaY - (int)fDeltaY;
					m_nTargetToGoY-=nDeltaY;
					
					m_stat.fNowVelFall = Mathf.Min(m_stat.fNowVelFall + m_stat.fAccFall * fDeltaTime, m_stat.fVelFallTerminal);					
										
					// The scrolled height is the running distance fallen, in pixels.
					m_stat.nGameHeight = m_stat.nGameHeight + nDeltaY;

					mapMan.SetScroll(nDeltaY);
					backMan.SetScroll(nDeltaY);

					foreach (var gainEffect in m_listObjGoldGain)
						gainEffect.SetScroll(nDeltaY);
				}
				
				//
				// To get block OBJ  update current position
				//
				{
					int nNewY = m_nLine;
					// Each time the fall crosses into a new row, the object in that row under the
					// player is applied, so items are collected while passing through.
					m_nLine = m_stat.nGameHeight / GameConfig.nBlockSize - 1;
					m_nLineRemain =  m_stat.nGameHeight % GameConfig.nBlockSize;
					
					if (m_nLine != nNewY)
					{
						ApplyObject(m_nLine, m_nMX);
					}
				}
				break;
			case PlayerState.Hit:
				
				// The 0.5 s stun runs down; m_psBackupForHit holds the state the hit interrupted.
				m_fHitTime -= fDeltaTime;
				
				if (m_fHitTime <= 0.0f)
				{
					// An interrupted Jump, Move or Dash resumes by assigning m_ps directly, so no
					// animation restarts and the remaining distance continues. Other states poll
					// input, staying in Hit until something changes the state.
					if(m_psBackupForHit == PlayerState.Jump || 
					   m_psBackupForHit == PlayerState.Move ||
					   m_psBackupForHit == PlayerState.Dash
					)
						m_ps = m_psBackupForHit;
					else
						CheckInput();						
				}
				break;
			case PlayerState.Die:
				
				m_fWaitTimeForDie -= fDeltaTime;
				
				// The result screen waits for the 2 s timer, the death sound and the death
				// animation, and m_bShowResult makes it appear only once per death.
				if (m_fWaitTimeForDie <= 0.0f && !gameAudioMan.IsPlaying(AudioMan.SoundType.Die1)
				    && !m_spriteAnim.IsPlaying(charId+"Die") // 사망 animation 완료 후 다음 action 대기하도록
				    && !m_bShowResult)
				{
					// Distance counts 5 per map row reached.
					m_stat.nDistance = m_nMY * 5;

					// 게임 오버 연출일 때 Booster Effect를 초기화 해준다.
					// Blink도 포함되어 있으므로.
					buffStat.fDurationTimeBlockBreakCount = 0.0f;
					// Buff timers are zeroed so their effects stop showing behind the result
					// screen.
					buffStat.fDurationTimePoisoned = 0.0f;
					buffStat.fDurationTimeSuperPower = 0.0f;
					buffStat.fDurationTimeMagnet = 0.0f;

					gameMan.ShowResult();
					
					g_bIsDie = true;

					m_bShowResult = true;
				}
				break;
				
			case PlayerState.Dive:
				
				if (m_nTargetToGoY <= 0)
				{		
					// Landing restores the effects that the dive start turned off, hides the dive
					// front effect and cancels any remaining shake offset.
					charEffectMan.TurnOnAdapted();

					m_spriteFrontEffect.color = m_ColorHide;
					m_spriteAnimFrontEffect.Stop();
					
					// 남은 떨림 정도를 0으로 환원한다.
					Utils.TranslateX(transform, -m_nDiveAccumX);
					m_nDiveAccumX = 0;
										
					// A start dive lands in Ready, which plays the Ready/Go notice; other dives
					// land in Idle.
					if (m_bReadyToSuperDive)
					{
						ChangeState(PlayerState.Ready);
					}
					else
					{
						ChangeState(PlayerState.Idle);
					}
				}
				else
				{		
					// Dive Action Effect for left&right user's input!
					// 일정 시간 이후에 가능하도록
					if (m_nDiveMoveXState == 0 && m_nTargetToGoY >= GameConfig.nBlockSize*3)
					{
						// Sideways steering is read only while no steer is running and at least
						// three blocks of fall remain.
						KeyInput.Type keyType = KeyInput.GetTouch(true);

						if (keyType == KeyInput.Type.Left)
						{
							// A steer changes the column at once and shifts the sprite one fifth
							// of a block, minus any shake offset. m_nDiveMoveXState then counts
							// four more frames of fifth-block shifts, so the sprite travels
							// exactly one block in five frames.
							if(m_nMX > 0)
							{
								m_nMX--;
								m_nDiveMoveXState = 4;
								
								// Left direction effect setting! 						
								Utils.TranslateX(transform, -GameConfig.nBlockSize/5f - m_nDiveAccumX);
								m_nDiveVibrateStep = 0;
								m_nDiveAccumX = 0;
							}
						}
						else if (keyType == KeyInput.Type.Right)
						{
							if(m_nMX < 4)
							{
								m_nMX++;
								m_nDiveMoveXState = -4;
								
								// Right direction effect setting! 
								Utils.TranslateX(transform, GameConfig.nBlockSize/5f - m_nDiveAccumX);
								m_nDiveVibrateStep = 0;
								m_nDiveAccumX = 0;
							}					
						}
						else
						{
							//  Vibration Base Effect 
							if (m_nDiveVibrateStep >= 4 && m_nDiveVibrateStep <= 11)
							{
								// Shaking runs a 16-frame cycle: steps 0–3 and 12–15 move +3 px
								// and steps 4–11 move -3 px. The offset goes +12, then back to
								// -12, then to 0, and m_nDiveAccumX tracks it so landing can undo
								// it.
								m_nDiveAccumX -= m_nVibrate;
								Utils.TranslateX(transform, -m_nVibrate);
							}
							else
							{
								m_nDiveAccumX += m_nVibrate;
								Utils.TranslateX(transform, m_nVibrate);
							}
							
							m_nDiveVibrateStep++;
							m_nDiveVibrateStep %= 16;
						}
					}
					else if (m_nDiveMoveXState > 0)
					{
						// Remaining frames of a left steer, each moving a fifth of a block.
						Utils.TranslateX(transform, -GameConfig.nBlockSize/5f);
						m_nDiveMoveXState--;
						
						if (m_nDiveVibrateStep == 0)
						{
							m_nDiveVibrateStep = 0;
							m_nDiveAccumX = 0;
						}
					}
					else if (m_nDiveMoveXState < 0)
					{
						// Remaining frames of a right steer; when the count reaches zero the shake
						// state restarts from zero.
						Utils.TranslateX(transform, GameConfig.nBlockSize/5f);
						m_nDiveMoveXState++;

						if (m_nDiveMoveXState == 0)
						{
							m_nDiveVibrateStep = 0;
							m_nDiveAccumX = 0;
						}
					}					
					
					
					// The dive falls at a constant buffStat.fVelSuperDive with no poison or time
					// scaling, using the same whole-pixel carry as the other moves.
					float fDeltaY = fDeltaTime * buffStat.fVelSuperDive + fMoveAccumY;
					int nDeltaY = m_nTargetToGoY < (int)fDeltaY ? m_nTargetToGoY : (int)fDeltaY;
					
					fMoveAccumY = fDeltaY - (int)fDeltaY;

					// 거의 다 내려와서 벽에 부딪히지 않도록 조정
					if (m_nTargetToGoY > GameConfig.nBlockSize*3 &&
					    m_nTargetToGoY - nDeltaY <= GameConfig.nBlockSize*3)
					{
						// When this frame's step crosses the point three blocks above the landing
						// row, the landing row is pushed down past every cell below that is not a
						// block. This includes cells cleared since the dive began, so the dive
						// ends on a block.
						while(true)
						{
							if (mapMan.IsBlock(m_nMY+1, m_nMX))
								break;
							m_nMY++;
							m_nTargetToGoY += GameConfig.nBlockSize;
						}
					}
					
					m_nTargetToGoY-=nDeltaY;
					
					//
					// Dive는 움직임이 따로 있기 때문에 별도로 보정해준다.
					//
					m_stat.nGameHeight += nDeltaY;
					
					// Like Jump, the dive scrolls the world instead of moving the player, adding
					// the step to nGameHeight first.
					mapMan.SetScroll(nDeltaY);
					backMan.SetScroll(nDeltaY);
										
					foreach (var gainEffect in m_listObjGoldGain)
						gainEffect.SetScroll(nDeltaY);
				}
				
				//
				// To get block OBJ update current position
				//
				
				{					
					// Each new row reached during the dive breaks the live block under the player
					// with ultimate power, or applies the object there, and also breaks live
					// blocks in the two side columns.
					int nNewY = m_nLine;
					m_nLine = m_stat.nGameHeight / GameConfig.nBlockSize - 1;
					m_nLineRemain =  m_stat.nGameHeight % GameConfig.nBlockSize;

					// To destroy block once he touch the block! 					
					if (m_nLine != nNewY)
					{
						// Print Attack Score in Fever 
						int nBlockY = m_nLine; // 1 block 
						
						// Main
						if(mapMan.IsBlock(nBlockY, m_nMX) && !mapMan.IsHPZeroBlock(nBlockY, m_nMX))
						{
							int nNowHP = mapMan.ReduceBlockHP(nBlockY, m_nMX, GameConfig.nUltimatePower);
							
							if (nNowHP <= 0)
								ScoreUpByBlockBreak();
						}
						else
							ApplyObject(nBlockY, m_nMX);
						
						
						// Left 
						if (m_nMX > 0 && mapMan.IsBlock(nBlockY, m_nMX-1) && !mapMan.IsHPZeroBlock(nBlockY, m_nMX-1))
						{
							int nNowHP = mapMan.ReduceBlockHP(nBlockY, m_nMX-1, GameConfig.nUltimatePower);
							
							if (nNowHP <= 0)
								ScoreUpByBlockBreak();
						}
						
						// Right 
						if (m_nMX < GameConfig.nBlockColCnt-1 && mapMan.IsBlock(nBlockY, m_nMX+1) && !mapMan.IsHPZeroBlock(nBlockY, m_nMX+1))
						{
							int nNowHP = mapMan.ReduceBlockHP(nBlockY, m_nMX+1, GameConfig.nUltimatePower);
							
							if (nNowHP <= 0)
								ScoreUpByBlockBreak();
						}
					}
				}
				break;
		}
		
		if (m_nContDownAttack >= countDownAttackForCreateDynamicTrap)
		{
			if ((m_nLine >= 30 && m_nLastDynamicTrapLine == 0) || (m_nLastDynamicTrapLine != 0 && m_nLine > m_nLastDynamicTrapLine))
			{
				mapMan.SetDynamicTrap(m_nMY, m_nMX);
				
				if (m_nLine < 100) {
					lastDynamicTrapLineInterval = 15;
				} else if (m_nLine < 300) {
					lastDynamicTrapLineInterval = 10;
				} else if (m_nLine < 700) {
					countDownAttackForCreateDynamicTrap = 1;
				} else if (m_nLine < 1000) {
					lastDynamicTrapLineInterval = 5;
				}
				
				m_nLastDynamicTrapLine = m_nLine + lastDynamicTrapLineInterval;
				
				m_nContDownAttack = 0;
					
			}
		}
		
		// The HP bar shows current HP as a fraction of max HP.
		m_uiSliderHP.value = m_stat.fNowHP / m_stat.nCharMaxHP;
		
		// Score is 50 per row descended past the start padding plus the accumulated block-break
		// score. Example: 12 rows and a block score of 37.4 give 600 + 37 = 637.
		m_stat.nScore = ((m_stat.nGameHeight / GameConfig.nBlockSize) - mapMan.GetStartLinePad()) * 50 + (int)m_stat.fBlockScore;

		m_uiLabelGold.text = ResManager.Int2String(m_stat.nGoldGain);
		
		m_uiLabelScore.text = ResManager.Int2String(m_stat.nScore);
		
		// HP is shown truncated to a whole number.
		m_uiLabelHP.text = ((int)m_stat.fNowHP).ToString();
		
		// 체력이 다 닳으면, 무조건 die mode로!		
		if (m_stat.fNowHP <= 0.0f && 
		    m_ps != PlayerState.Die && m_ps != PlayerState.Jump && m_ps != PlayerState.Move 
		    && m_ps != PlayerState.Dash && m_ps != PlayerState.Dive)
		{
			// HP at zero kills the player, but not during a jump, move, dash or dive; the check
			// repeats each frame until the state allows it.
			ChangeState(PlayerState.Die);
		}

		//
		// icicle Update
		//
		m_fLastIcicleCreatedTime += fDeltaTime;
		// Updates existing icicles before new ones are spawned, so a new icicle starts its wait on
		// the next frame.
		UpdateIcicleFrame(fDeltaTime);
		// Once the current line reaches the group's trigger row, pattern entries are spawned one
		// at a time, each after its Interval has passed since the last spawn.
		if (m_nLine >= m_nIcicleY)
		{
			IciclePatternInfoClass pattern = m_icicleInfo[m_nIcicleIdx].PatternInfo[m_nIciclePatternIdx];

			if (pattern.Interval <= m_fLastIcicleCreatedTime)
			{
				int icicleX = 0;
				// The first entry records the player's column, and later PosType 0 entries are
				// offset from it.
				if (m_nIciclePatternIdx == 0)
				{
					m_nIcicleStartX = m_nMX;
				}

				switch (pattern.PosType)
				{
					// PosType 0 offsets from the column where the pattern started, 1 from the
					// current column, and 2 picks a random column when PosX is 0, otherwise the
					// fixed column PosX - 1.
					case 0: // Start X position relative with character
						icicleX = m_nIcicleStartX + pattern.PosX;
						break;
					case 1: // Recent X position relative with recently x
						icicleX = m_nMX + pattern.PosX;
						break;
					case 2: // Random x position 
						if (pattern.PosX == 0)
							icicleX = UnityEngine.Random.Range(0, GameConfig.nBlockColCnt);
						else
							icicleX = pattern.PosX-1;
						break;
				}

				// An entry is skipped, though its index still advances, when its column is off the
				// map or the player is diving, stunned or dead.
				if (0 <= icicleX && icicleX < GameConfig.nBlockColCnt && 
				    m_ps != PlayerState.ReadyToSuperDive && m_ps != PlayerState.Dive &&
				    m_ps != PlayerState.Hit && m_ps != PlayerState.Die
				    )
				{
					Icicle icicle = new Icicle();
					icicle.nX = icicleX;
					// Spawned at screen y 0 over its column with the prepare animation. It waits 1
					// s there before moving to the top and falling.
					icicle.objIcicle = Utils.Instant(m_prefIcicle, new Vector3(-(GameConfig.nGameWidth/2) + GameConfig.nBlockSize / 2 + GameConfig.nBlockSize * icicle.nX, 0, GameConfig.zIcicle), trfFullScreen);

					// Auido Source off control! 
					icicle.objIcicle.GetComponent<AudioSource>().mute = ResManager.userData.PlayEffectSound ? false : true;
					icicle.objIcicle.GetComponent<exSpriteAnimation>().Play("Icicle_Prepare");
					icicle.fWaitTimeForIcicle = 1.0f;
					// Initial fall speed is 1000 × m_fSpeedRatio, 625 px/s at the default ratio.
					icicle.fVelIcicle = 1000.0f * m_fSpeedRatio;
					icicle.bExploding = false;
					icicle.bFirstDrop = true;
					
					m_listObjIcicle.Add(icicle);
					m_fLastIcicleCreatedTime = 0.0f;
				}

				m_nIciclePatternIdx++;
				// After the last entry of a pattern, the next icicle group is prepared with a new
				// trigger row.
				if (m_nIciclePatternIdx >= m_icicleInfo[m_nIcicleIdx].PatternInfo.GetLength(0))
				{
					PrepareNextIcicle(false);
				}
			}
		}
	}

	private void UpdateIcicleFrame(float fDeltaTime)
	{
		// Iterates backwards, so removing the current icicle does not skip another.
		for (int i = m_listObjIcicle.Count-1; i>=0;i--)
		{
			
			Icicle icicle = m_listObjIcicle[i];
			
			if (icicle.fWaitTimeForIcicle > 0.0f)
			{
				icicle.fWaitTimeForIcicle -= fDeltaTime;
			}
			else
			{
				Vector3 vpos = icicle.objIcicle.transform.localPosition;
				
				// On its first falling frame the icicle moves to the top of the screen at 0.75
				// scale and switches to the loop animation.
				if (icicle.bFirstDrop)
				{
					Utils.PositionXYZ(icicle.objIcicle.transform, -(GameConfig.nGameWidth/2) + GameConfig.nBlockSize / 2 + GameConfig.nBlockSize * icicle.nX, GameConfig.nGameHeight/2, GameConfig.zIcicle);
					icicle.objIcicle.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
					
					icicle.objIcicle.GetComponent<exSpriteAnimation>().Stop();
					icicle.objIcicle.GetComponent<exSpriteAnimation>().Play("Icicle_Loop");
					
					icicle.bFirstDrop = false;
				}
				
				Vector3 vposChar = transform.localPosition;
				
				// An icicle that has fallen one block below the bottom edge is destroyed.
				if (vpos.y <= -GameConfig.nGameHeight/2 - GameConfig.nBlockSize)
				{
					Destroy(icicle.objIcicle);
					m_listObjIcicle.Remove (icicle);
				}
				else if (icicle.bExploding)
				{
					// An exploding icicle is removed once its end animation has finished.
					if (!icicle.objIcicle.GetComponent<exSpriteAnimation>().IsPlaying("Icicle_End"))
					{
						Destroy(icicle.objIcicle);
						m_listObjIcicle.RemoveAt(i);
					}
				}
				else
				{	
					// Icicle and player collision(충돌) check!
					Vector2 v1 = new Vector2(vposChar.x-30,vposChar.y+50);
					// Hit test: the player box spans x±30 and y to y+50. An icicle hits when its
					// point at (x-20, y-45) lies inside that box, unless the player is stunned,
					// diving, dead or still invulnerable.
					Vector2 v2 = new Vector2(vposChar.x+30,vposChar.y);
					Vector2 v3 = new Vector2(vpos.x-20,vpos.y+35);
					Vector2 v4 = new Vector2(vpos.x+20,vpos.y-45);
					
					if (v4.y >= v2.y && v4.y <= v1.y && v3.x >= v1.x && v3.x <= v2.x && 
					    m_ps != PlayerState.Hit && m_ps != PlayerState.Dive && m_ps != PlayerState.Die &&
					    !(m_stat.fTransparentBodyTime > 0.0f)
					    )
					{
						// 예외. 방어를 준비한 경우, 감소시키고 넘어간다.
						if (Data.Booster.ShieldCount > 0) 
						{
							// A shield absorbs the hit: one shield is used up, its effect turns
							// off at zero, and the icicle disappears without exploding.
							Data.Booster.ShieldCount--;
							
							if (Data.Booster.ShieldCount == 0)
								charEffectMan.TurnOff(CharEffectMan.EffectType.Shield);							
							
							Destroy(icicle.objIcicle);
							m_listObjIcicle.RemoveAt(i);
							
						}
						else
						{
							m_stat.bAttackedByObstacle = true;
							// An icicle hit costs a fixed 150 HP, clamped at zero.
							m_stat.fNowHP = Mathf.Max(m_stat.fNowHP - 150f, 0f);
							
							icicle.bExploding = true;
							icicle.objIcicle.GetComponent<exSpriteAnimation>().Play("Icicle_End");
							
							if (m_stat.fNowHP > 0.0f)
							{
								// Any unfinished sideways move is finished at once, so the sprite
								// lines up with m_nMX before the stun or death.
								if (m_nTargetToGoX > 0)
								{
									if (m_stat.bSeeRight)
										Utils.TranslateX(transform, m_nTargetToGoX);
									else
										Utils.TranslateX(transform,  -m_nTargetToGoX);
								}
								m_nTargetToGoX = 0;
								
								gameAudioMan.Play(AudioMan.SoundType.HitByObstacle_1);
								gameAudioMan.Play(AudioMan.SoundType.Hit);
								ChangeState(PlayerState.Hit);
							}	
							else
							{
								if (m_nTargetToGoX > 0)
								{
									if (m_stat.bSeeRight)
										Utils.TranslateX(transform, m_nTargetToGoX);
									else
										Utils.TranslateX(transform,  -m_nTargetToGoX);
								}
								m_nTargetToGoX = 0;
								
								ChangeState(PlayerState.Die);
							}
						}
					}
					else
					{
						// Falling icicles speed up by 450 × m_fSpeedRatio px/s every second.
						icicle.fVelIcicle += 450.0f * fDeltaTime * m_fSpeedRatio;
						Utils.TranslateY(icicle.objIcicle.transform, -icicle.fVelIcicle * fDeltaTime);
					}
				}
			}
		}
	}
	
	private void SetSeeRight(bool bSeeRight)
	{
		// The sprite is flipped so it matches the facing: flipped means facing right.
		m_stat.bSeeRight = bSeeRight;
		
		// for right position character!s
		if (bSeeRight != m_sprite.isHFlipped)
			m_sprite.HFlip();
	}
	
	private void CheckInput()
	{	
		// The touch is read first, so a pending touch is used even when the player falls instead.
		KeyInput.Type touch = KeyInput.GetTouch(true);
		
		// 이동이 가능한 지역인 경우!
		if (mapMan.CanGoThrough(m_nMY+1, m_nMX))
		{
			// An open cell below always wins over input: the player falls.
			ChangeState(PlayerState.Jump);
		}
		else
		{
			if (touch == KeyInput.Type.Left)
			{
				if(m_nMX > 0)
				{
					// Straight-down counter times 5 reaching 150, i.e. a count of 30 or more,
					// reserves the one-way achievement; any sideways choice resets the counter.
					if (m_stat.nStarightDown * 5 >= 150)
						AchievementMan.ReserveUnlockAchievement(ResManager.ACName.ONEWAY150);
					
					m_stat.nStarightDown = 0;
					
					SetSeeRight(false);
					if (mapMan.CanGoThrough(m_nMY, m_nMX-1))
					{
						ChangeState(PlayerState.Move);
					}
					else
					{
						ChangeState(PlayerState.Attack1_0);
					}						
				}
			}
			else if (touch == KeyInput.Type.Right)
			{
				// Column 4 is the right edge for this check.
				if(m_nMX < 4)
				{
					if (m_stat.nStarightDown * 5 >= 150)
						AchievementMan.ReserveUnlockAchievement(ResManager.ACName.ONEWAY150);
					
					m_stat.nStarightDown = 0;
					
					SetSeeRight(true);
					if (mapMan.CanGoThrough(m_nMY, m_nMX+1))
					{
						ChangeState(PlayerState.Move);
					}
					else
					{
						ChangeState(PlayerState.Attack1_0);
					}
				}					
			}
			else if (m_ps != PlayerState.Attack2_0 && m_ps != PlayerState.Attack1_1)
			{
				// Without a sideways touch, the player keeps attacking downward, except while
				// Attack2_0 or Attack1_1 is already running.
				ChangeState(PlayerState.Attack2_0);
			}
			
		}
	}

	/// <summary>
	/// Sets the animation, sound, targets and counters for the new state. After that it cleans up
	/// when a dive is left, and it assigns m_ps last, so the cases can still read the previous
	/// state.
	/// </summary>
	private void ChangeState(PlayerState psChange)
	{
		// Set New Animation & Etc!
		switch (psChange)
		{
			case PlayerState.Ready:
				m_spriteAnim.Play(charId + "Idle");
				noticeMan.GetComponent<exSpriteAnimation>().Play("Ready");
				gameAudioMan.Play(AudioMan.SoundType.Ready);
				// Clearing this flag ends the start-dive mode, so ApplyObject resumes normal item
				// handling.
				m_bReadyToSuperDive = false;
				break;
				
			case PlayerState.ReadyToSuperDive:
				m_stat.nStarightDown = 0;
				m_bReadyToSuperDive = true;
				m_spriteAnim.Play(charId + "Idle");
				break;
				
			case PlayerState.Idle:
				if (m_sprite.isHFlipped)
					m_sprite.HFlip();
				
				m_spriteAnim.Play(charId + "Idle");
				break;
				
			case PlayerState.Jump:
				// When the previous fall is done, the player steps into the row below, and the
				// target becomes one block minus any leftover. The loop then adds a block for each
				// further passable row. Example: rows r+1 and r+2 open, r+3 solid gives a target
				// of 2 blocks, landing on row r+2.
				if(m_nTargetToGoY == 0)
					m_nMY++;
				
				m_nTargetToGoY = GameConfig.nBlockSize - m_nTargetToGoY;
				
				while(true)
				{
					if(!mapMan.CanGoThrough(m_nMY + 1, m_nMX))
						break;
					m_nMY++;
					m_nTargetToGoY += GameConfig.nBlockSize;
				}
				
				if (m_sprite.isHFlipped)
					m_sprite.HFlip();
				
				m_spriteAnim.Play(charId + "Jump");

				m_spriteFrontEffect.color = m_ColorShow;
				m_spriteAnimFrontEffect.Play(charId + "Jump_Effect");
				
				
				// Every jump restarts from the base fall speed and a zero pixel carry.
				m_stat.fNowVelFall = m_stat.fVelFall;
				fMoveAccumY = 0.0f;
				
				break;
				
			case PlayerState.Move:
				m_spriteAnim.Play(charId + "Move");

				// The column changes now and the sprite catches up over one block of travel.
				if (m_stat.bSeeRight)
					m_nMX++;
				else
					m_nMX--;

				m_nTargetToGoX = GameConfig.nBlockSize;
				fMoveAccumX = 0.0f;

				// A sideways move breaks the chain of downward attacks that leads to dynamic
				// traps.
				m_nContDownAttack = 0;
				break;
				
			case PlayerState.Attack1_0:
				m_spriteAnim.Play(charId + "Attack1_0");
				break;
				
			case PlayerState.Attack1_1:
				m_spriteAnim.Play(charId + "Attack1_1");
				gameAudioMan.Play(AudioMan.SoundType.Attack);
				break;
				
			case PlayerState.Attack2_0:
				m_spriteAnim.Play(charId + "Attack2_0");
				break;
				
			case PlayerState.Attack2_1:
				m_spriteAnim.Play(charId + "Attack2_1");
				gameAudioMan.Play(AudioMan.SoundType.Attack);

				// Each completed downward attack counts toward the next dynamic trap.
				m_nContDownAttack++;
				break;
				
			case PlayerState.Dash:
				m_spriteAnim.Play(charId + "Dash");
				
				if (m_stat.bSeeRight)
					m_nMX++;
				else
					m_nMX--;
				
				m_nTargetToGoX = GameConfig.nBlockSize;
				fMoveAccumX = 0.0f;

				{
					// A buff box, potion or fever letter directly above the dash target is made to
					// fall, and the Dash arrival then collects it from that row.
					byte objectCode = mapMan.GetObjectCode(m_nMY - 1, m_nMX);
					ResManager.ObjectType objType = ResManager.GetObjectType(objectCode);
					if (objType == ResManager.ObjectType.BuffBox || objType == ResManager.ObjectType.Potion || objType == ResManager.ObjectType.FeverLetter)
					{
						mapMan.DropObject(m_nMY - 1, m_nMX, m_stat.fVelDash);
						m_bDropObj = true;
					}
				}
				m_nContDownAttack = 0;
				break;


			case PlayerState.Die:
				m_stat.nStarightDown = 0;
				// Minimum wait before the result screen, checked in UpdateFrame's Die case.
				m_fWaitTimeForDie =2.0f;
				m_spriteAnim.Play(charId + "Die");
				gameAudioMan.Play(AudioMan.SoundType.Die1);
				gameMan.PauseBGM();
				charEffectMan.TurnOffAll();
				break;
				
			case PlayerState.Hit:
				//
				// respawn을 위한 시간 설정
				m_stat.fTransparentBodyTime = 2.0f;
				// 0.5 s stun, and 2 s without icicle or trap damage.
				m_fHitTime = 0.5f;
				// m_ps is still the pre-hit state here, so it is saved for recovery.
				m_psBackupForHit = m_ps;
				m_spriteAnim.Play(charId + "Hit");
				// Starts the alpha ping-pong between FadeOut and FadeIn, which runs while the
				// invulnerable time lasts.
				FadeOut();
				break;
				
			case PlayerState.Dive:
				
				m_stat.nStarightDown = 0;
				// New Dive Code!
				KeyInput.GetTouch(true);
				
				// The landing row is the current line plus the dive length. The pixel target
				// subtracts the part of the current row already scrolled, e.g. 10 lines with 20 px
				// into the row gives 10 blocks minus 20 px.
				m_nMY = m_nLine + buffStat.nHaveToGoDiveLines;
				m_nTargetToGoY = GameConfig.nBlockSize * buffStat.nHaveToGoDiveLines - m_nLineRemain;
				
				
				// A sideways move in progress is completed instantly so the dive starts from a
				// column center.
				if (m_nTargetToGoX > 0)
				{
					if (m_stat.bSeeRight)
						Utils.TranslateX(transform, m_nTargetToGoX);
					else
						Utils.TranslateX(transform, -m_nTargetToGoX);
				}
				m_nTargetToGoX = 0;
				
				// The landing row then moves down past any non-block cells so the dive ends on a
				// block.
				while(true)
				{
					if(mapMan.IsBlock(m_nMY+1, m_nMX))
						break;
					m_nMY++;
					m_nTargetToGoY += GameConfig.nBlockSize;
				}							
				
				if (m_sprite.isHFlipped)
					m_sprite.HFlip();
				
				m_spriteAnim.Play(charId + "Dive");
				
				m_spriteFrontEffect.color = m_ColorShow;
				m_spriteAnimFrontEffect.Play(charId + "Dive_Effect");
				
				if (!m_bFeverMode)
					gameAudioMan.Play(AudioMan.SoundType.Dive);
				else
				{
					gameAudioMan.Play(AudioMan.SoundType.Fever);
					gameAudioMan.Play(AudioMan.SoundType.DiveEffect);
				}
				
				
				charEffectMan.TurnOffAll();

				fMoveAccumY = 0.0f;

				// The enlarge and 200 px drop apply only when entering from another state; the
				// cleanup below reverses them when the dive ends, so both must stay paired.
				if (m_ps != PlayerState.Dive)
				{
					transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					Utils.TranslateY(transform, -200.0f);
				}
				
				//
				// 흔들 떨림 Effect 를 원위치로 할 수 있도록 조정한다.
				//
				Utils.TranslateX(transform, -m_nDiveAccumX); // 어짜피 Dive에 들어가면 Idle 아니면 Jump 상태로 넘어가게 된다.
				
				//
				// Dive 시 Shaking 할 때 필요한 변수를 초기화 한다.
				m_nDiveAccumX = 0;
				// Shake and steer counters restart for the new dive.
				m_nDiveMoveXState = 0;
				m_nDiveVibrateStep = 0;
				
				
				break;
		}
		
		
		// cleaning!
		// Menu Jump for before state!
		if (m_ps == PlayerState.Dive && psChange != PlayerState.Dive)
		{
			// Leaving a dive undoes the entry scaling and offset, and ends fever mode if it was
			// on, recording whether 180 or more gold was gained during it.
			transform.localScale = new Vector3(1, 1, 1);
			Utils.TranslateY(transform, 200.0f);
			
			if (m_bFeverMode)
			{
				gameMan.SetFeverMode(false);
				gameAudioMan.Stop(AudioMan.SoundType.DiveEffect);
				if (nGoldGainInFeverCnt >= 180)
				{
					m_stat.bGain180GoldInFeverTime = true;
				}

				m_bFeverMode = false;
			}
		}
		
		m_ps = psChange;
	}
	
	private void SetCharacterAttr()
	{
		// character attr
		CharInfo charInfo = ResManager.GetCharInfo(m_nCharCode);
		// Level L uses LevelInfo[L - 1], so a level below 1 has no entry.
		CharLevelInfo charLevelInfo = charInfo.LevelInfo[m_nCardLevel - 1];
		int nCurrUsingCosId = ResManager.userData.GetUsingCosId();
		
		// Max HP is the sum of the base, level, booster and costume values.
		m_stat.nCharMaxHP = charInfo.MaxHP + charLevelInfo.IncMaxHP + Data.Booster.IncMaxHP + charInfo.CosInfo[nCurrUsingCosId].IncMaxHP;
		m_stat.nReduceHPPerSec = charInfo.ReduceHPPerSec;
		// Base and level speeds are scaled by m_fSpeedRatio, but the costume bonus is added
		// unscaled. Example: base 400 + level 40 at 0.625 gives 275, plus a costume bonus of 10
		// gives 285.
		m_stat.fVelMove = (charInfo.VelMove + charLevelInfo.IncVelMove) * m_fSpeedRatio + charInfo.CosInfo[nCurrUsingCosId].IncVelMove;
		m_stat.fVelFall = (charInfo.VelFall + charLevelInfo.IncVelFall) * m_fSpeedRatio + charInfo.CosInfo[nCurrUsingCosId].IncVelFall;
		m_stat.fVelDash = (charInfo.VelDash + charLevelInfo.IncVelDash) * m_fSpeedRatio + charInfo.CosInfo[nCurrUsingCosId].IncVelDash;
		m_stat.nAttackPower = charInfo.BaseAttackPower + charLevelInfo.IncPower + Data.Booster.IncAttackPower + charInfo.CosInfo[nCurrUsingCosId].IncPower;
		
		// Fall acceleration and terminal speed are scaled by the same ratio as the other speeds.
		m_stat.fAccFall = charInfo.AccFall * m_fSpeedRatio;
		m_stat.fVelFallTerminal = charInfo.VelFallTerminal * m_fSpeedRatio;
		
		m_stat.fIncHPByPotion = charLevelInfo.IncHPByPotion + charInfo.CosInfo[nCurrUsingCosId].IncHPByPotion;
		
		m_stat.nIncSuperDiveDistanceByLevel = charLevelInfo.IncSuperDiveDistance + charInfo.CosInfo[nCurrUsingCosId].IncSuperDiveDistance;
		m_stat.fIncBuffTimeByLevel = charLevelInfo.IncBuffTime + charInfo.CosInfo[nCurrUsingCosId].IncBuffTime; 
	}

	private void LoadCharacterData(int charCode)
	{
		m_nCharCode = charCode;
		
		// The rating letter follows the costume id: 0 C, 1 B, 2 A, 3 S; any other id leaves the
		// previous letter.
		m_nCharType = ResManager.userData.GetUsingCosId();
		
		// expr
		switch (m_nCharType)
		{
			case 0:
				m_strCharRate = "C";
				break;
				
			case 1:
				m_strCharRate = "B";
				break;
				
			case 2:
				m_strCharRate = "A";
				break;
				
			case 3:
				m_strCharRate = "S";
				break;
		}
		
		// Clips must be loaded before Play is called below, and audio must be loaded before any
		// state change plays a sound.
		LoadSpriteAnim();
		LoadAudio();
		
		m_spriteAnim.Play("Idle");
	}
	
	
	private void LoadAudio(String strAudioName)
	{
		// The attack sound comes from the costume's own attack sound name; every other sound comes
		// from the costume's sound-type folder, e.g. Sounds_v2/Character/{type}/Hit.
		CostumeInfo cosInfo = ResManager.GetCharInfo(ResManager.userData.UsingCharId).CosInfo[ResManager.userData.GetUsingCosId()];
		string strPath ;
		if (strAudioName == "Attack")
		{
			strPath = string.Format("Sounds_v2/Attack/{0}", cosInfo.CharAttackSound);
		}
		else
		{
			strPath = string.Format("Sounds_v2/Character/{0}/{1}", cosInfo.CharSoundType, strAudioName);
		}
		// Each call adds one more AudioSource component holding the loaded clip.
		AudioSource asNew = gameObject.AddComponent<AudioSource>();
		AudioClip asClip = Resources.Load(strPath) as AudioClip;
		asNew.clip= asClip;
	}

	private void LoadAudio()
	{
		LoadAudio("Attack");
		LoadAudio("Die1");
		LoadAudio("Idle");
		LoadAudio("Hit");
		LoadAudio("Fever");
		
		// The new AudioMan gets every AudioSource now on the object, including sources added by
		// earlier calls.
		AudioSource[] arAudioSource = gameObject.GetComponents<AudioSource>();
		gameAudioMan = new AudioMan();
		gameAudioMan.SetAudioSource(arAudioSource);
	}
	
	private void LoadSpriteAnim()
	{
		// Removes every clip except the one at index 0, which is kept, before the costume's clips
		// are added.
		for(int i = m_spriteAnim.animations.Count - 1; i > 0; i--)
			m_spriteAnim.RemoveAnimation(m_spriteAnim.animations[i]);

		for(int i = m_spriteAnimFrontEffect.animations.Count - 1; i > 0; i--)
			m_spriteAnimFrontEffect.RemoveAnimation(m_spriteAnimFrontEffect.animations[i]);

		// Load new Sprite Animation
		string sPath = string.Format("ex2dAnimations/Character/Char{0}{1}_Animation/", ResManager.userData.UsingCharId, ResManager.userData.GetUsingCosId());

		// Each state clip is loaded from the folder for this character and costume, under the same
		// prefixed name that ChangeState plays.
		foreach(string strName in m_strPlayerState)
		{
			exSpriteAnimClip sac = Resources.Load(sPath + strName) as exSpriteAnimClip;
			
			m_spriteAnim.AddAnimation(strName, sac);
		}
		
		// for Front Effect Initialized
		exSpriteAnimClip sacFrontEffectJump = Resources.Load(sPath + charId + "Jump_Effect") as exSpriteAnimClip;
		// The jump and dive front effects go on the separate front-effect animator.
		m_spriteAnimFrontEffect.AddAnimation(charId + "Jump_Effect", sacFrontEffectJump);
		exSpriteAnimClip sacFrontEffectDive = Resources.Load(sPath + charId + "Dive_Effect") as exSpriteAnimClip;
		m_spriteAnimFrontEffect.AddAnimation(charId + "Dive_Effect", sacFrontEffectDive);
	}
	
	
	private bool ApplyObject(int nY, int nX)
	{
		//
		// General Block Property & Option Change 
		//
		
		byte objCode = mapMan.GetObjectCode(nY, nX);
		
		// Code 0 is an empty cell and is not applied.
		if (objCode != 0)
		{
			return ApplyObject(nY, nX, objCode, false);
		}
		else
			return false;
	}
	
	//
	// bAttracted의 경우 맵에서 제거할 필요가 없는 attracted obj이므로 제거하지 않습니다.
	// 
	private bool ApplyObject(int nY, int nX, byte nObjCode, bool bAttracted)
	{
		// Applies a collected or touched object and returns true only when it changed the player's
		// state (fever dive, super dive, hit or death). Callers use false to pick their own next
		// state.
		ResManager.ObjectType objType = ResManager.GetObjectType(nObjCode);

		// In start-dive mode, every object except gold is removed from the map without effect.
		if (objType != ResManager.ObjectType.Gold && m_bReadyToSuperDive)
		{
			mapMan.DestroyMapObj(nY, nX);
			return false;
		}
		
		switch (objType)
		{
			case ResManager.ObjectType.Gold:
				m_stat.bItemGained = true;
				GoldInfo goldInfo = ResManager.GetGoldInfo(nObjCode);
				
				m_stat.nGoldGain += goldInfo.IncGoldCount;

				// Gold gained during fever also adds to the fever total that decides the 180-gold
				// flag.
				if (m_bFeverMode)
				{
					nGoldGainInFeverCnt += goldInfo.IncGoldCount;
				}

				// 획득 연출
				if (!bAttracted)
				{
					// Collecting from the map shows a gold effect at the object's position and
					// removes the map object; attracted gold already flew in and gets no effect.
					Vector3 vMapObjPos = mapMan.GetObjPos(nY, nX); 
					GameObject objGoldEffect = Utils.Instant(
						m_prefGoldGainEffect, 
						new Vector3(vMapObjPos.x, vMapObjPos.y+GameConfig.nBlockSize/2, GameConfig.zGoldGainEffect),
						trfFullScreen);

					GoldGainEffect ge = objGoldEffect.GetComponent<GoldGainEffect>();
					m_listObjGoldGain.Add(ge);
					
					mapMan.DestroyMapObj(nY, nX);
				}
				break;
				
			case ResManager.ObjectType.Potion:
				PotionInfo potionInfo = ResManager.GetPotionInfo(nObjCode);
				
				// A potion with a poison time poisons the player (halving speed), except during a
				// dive. Any other potion heals IncHP plus the level bonus, capped at max HP.
				if (System.Math.Abs(potionInfo.PoisonedTime) > 0.001f)
				{
					if(m_ps != PlayerState.Dive)
					{
						buffStat.fDurationTimePoisoned = potionInfo.PoisonedTime;
						charEffectMan.TurnOn(CharEffectMan.EffectType.Poison);
						gameAudioMan.Play(AudioMan.SoundType.Poison);
					}
				}
				else
				{
					m_stat.bItemGained = true;
					m_stat.fNowHP = Mathf.Min(m_stat.fNowHP + potionInfo.IncHP + m_stat.fIncHPByPotion, m_stat.nCharMaxHP);
					
					// play sfx!
					gameAudioMan.Play(AudioMan.SoundType.HpUp);

					// Replays the HP icon's pop tween from its start.
					GameObject.Find ("Sprite_Image_HP_Unit").GetComponent<TweenScale>().ResetToBeginning();
					GameObject.Find ("Sprite_Image_HP_Unit").GetComponent<TweenScale>().PlayForward();
				}
				
				if (!bAttracted)
				{
					mapMan.DestroyMapObj(nY, nX);
				}
				break;
				
			case ResManager.ObjectType.FeverLetter:
				// Print Blink!!
				m_aObjFever[nObjCode - 100 - 1].SetActive (true);
				
				// Fever letter codes 101–105 map to slots 0–4: F, E, V, E, R.
				m_stat.bItemGained	=	true;
				
				// 획득 순서 feverorder_ 사용
				switch(nObjCode)
				{
					// FeverOrder tracks the pickup order: it counts up through F E V E R (0→5),
					// then through R E V E F (5→9). An F at 9 reserves the achievement. Any letter
					// out of sequence sets -1, and no case here moves -1 forward again.
					case 101 : // Char F, Order 0
						// 최초 획득 or 4개 다 모은 상태에서 F획득!!
						if (m_stat.FeverOrder == 9)
							AchievementMan.ReserveUnlockAchievement(ResManager.ACName.FEVER_LETTERS);
						else if (m_stat.FeverOrder == 0)
							m_stat.FeverOrder += 1;
						else
							m_stat.FeverOrder = -1;
						
						GameObject.Find ("Sprite_Fever_F_Animation").GetComponent<TweenScale>().ResetToBeginning();
						GameObject.Find ("Sprite_Fever_F_Animation").GetComponent<TweenScale>().PlayForward();
						m_stat.bGetNotE = true;
						break;
						
					case 102 : // Char E, Order 1 || 8 
						if (m_stat.FeverOrder == 1 || m_stat.FeverOrder == 8)
							m_stat.FeverOrder += 1;
						else
							m_stat.FeverOrder = -1;
						
						GameObject.Find ("Sprite_Fever_E1_Animation").GetComponent<TweenScale>().ResetToBeginning();
						GameObject.Find ("Sprite_Fever_E1_Animation").GetComponent<TweenScale>().PlayForward();
						m_stat.bGetNotE = true;
						break;
						
					case 103 : // Char V, Order 2 || 7
						if (m_stat.FeverOrder == 2 || m_stat.FeverOrder == 7)
							m_stat.FeverOrder += 1;
						else
							m_stat.FeverOrder = -1;
						
						GameObject.Find ("Sprite_Fever_V_Animation").GetComponent<TweenScale>().ResetToBeginning();
						GameObject.Find ("Sprite_Fever_V_Animation").GetComponent<TweenScale>().PlayForward();
						m_stat.bGetNotE = true;
						break;
						
					case 104 : // Char E, Order 3 || 6 
						if (m_stat.FeverOrder == 3 || m_stat.FeverOrder == 6)
							m_stat.FeverOrder += 1;
						else
							m_stat.FeverOrder = -1;
						
						GameObject.Find ("Sprite_Fever_E2_Animation").GetComponent<TweenScale>().ResetToBeginning();
						GameObject.Find ("Sprite_Fever_E2_Animation").GetComponent<TweenScale>().PlayForward();
						m_stat.bGetNotE = true;
						break;
						
					case 105 : // Char R, Order 4 || 5
						if (m_stat.FeverOrder == 4 || m_stat.FeverOrder == 5)
							m_stat.FeverOrder += 1;
						else
							m_stat.FeverOrder = -1;
						
						GameObject.Find ("Sprite_Fever_R_Animation").GetComponent<TweenScale>().ResetToBeginning();
						GameObject.Find ("Sprite_Fever_R_Animation").GetComponent<TweenScale>().PlayForward();
						m_stat.bGetNotE = true;
						break;						
				}
				
				// Tells the map the letter in slot nObjCode - 101 was taken.
				mapMan.DownPropFeverLetter(nObjCode - 100 - 1);
				
				if (!bAttracted)
				{
					mapMan.DestroyMapObj(nY, nX);
				}
				
				//
				// 모든 효과가 켜져 있는 경우, fever에 진입한다.
				//
				bool bActive = true;
				
				// Fever starts only when all five letter images are active.
				for(int i=0;i<5;i++)
				{
					bActive &= m_aObjFever[i].activeSelf;
				}
				
				if (bActive)
				{
					m_stat.nFeverCnt++;
					
					nGoldGainInFeverCnt = 0;
					
					// 모든 트리거 활성화!
					m_bFeverMode = true;
					gameMan.SetFeverMode(true);
					
					noticeMan.GetComponent<exSpriteAnimation>().Play("Fever");
					
					// Fever dives the base fever distance at the fixed super-dive speed, clears
					// the letters and icicles, then dives.
					buffStat.nHaveToGoDiveLines = GameConfig.nBaseFeverLine;
					buffStat.fVelSuperDive = 1700f;
					
					// Off!
					for(int i=0;i<5;i++)
					{
						m_aObjFever[i].SetActive(false);
					}
					
					ClearListObjIcicle();

					// 다이빙 애니메이션 설정! 별도 처리 설정! 
					ChangeState(PlayerState.Dive);
					gameAudioMan.Play(AudioMan.SoundType.FeverTime);
					return true;
				}
				else
				{
					gameAudioMan.Play(AudioMan.SoundType.FeverLetter);
				}
				
				break;
				
			case ResManager.ObjectType.BuffBox:
				BuffBoxInfo buffBoxInfo = ResManager.GetBuffBoxInfo(nObjCode);
				int nTotalProb, nCurrProb;
				int nTableCnt = buffBoxInfo.BuffTable.GetLength(0);
				
				m_stat.bItemGained = true;
				m_stat.nBuffBoxCnt++;
				
				// Weighted pick: the weights are summed, and a random value in [0, 1) picks the
				// first entry whose cumulative share exceeds it. Example: weights 1 and 3 give
				// shares 0.25 and 1.0, so 0.2 picks the first and 0.5 the second. An empty table
				// leaves code 0.
				nTotalProb = nCurrProb = 0;
				for (int i=0;i<nTableCnt; i++)
				{
					nTotalProb +=	buffBoxInfo.BuffTable[i].Prop;
				}
				
				float fArrowProb = UnityEngine.Random.Range(0,10000) / 10000f;
				byte nBuffCode = 0;
				
				for (int i=0; i<nTableCnt; i++)
				{
					nCurrProb += buffBoxInfo.BuffTable[i].Prop;
					
					if (fArrowProb < ((float)nCurrProb / nTotalProb))
					{
						nBuffCode = buffBoxInfo.BuffTable[i].BuffCode;
						break;
					}
				}
				
				
				
				BuffInfo buffInfo = ResManager.GetBuffInfo(nBuffCode);
				
				switch (ResManager.GetBuffType(nBuffCode))
				{
					case ResManager.BuffType.Shockwave:
						// Shockwave lets attacks reach BlockBreakCount extra blocks for its
						// duration plus the booster time bonus.
						buffStat.nBlockBreakCount = buffInfo.BlockBreakCount;
						buffStat.fDurationTimeBlockBreakCount = buffInfo.DurationTime + Data.Booster.IncBuffTime;
						charEffectMan.TurnOn(CharEffectMan.EffectType.Triple);
						gameAudioMan.Play(AudioMan.SoundType.Triple);

						break;
						
					case ResManager.BuffType.SuperDive:
						// SuperDive dives the buff distance plus the level bonus.
						buffStat.nHaveToGoDiveLines = buffInfo.SuperDiveDistance + m_stat.nIncSuperDiveDistanceByLevel;
						buffStat.fVelSuperDive = buffInfo.VelSuperDive;
						
						m_bIsDive = true;
						
						// 콤보 획득 및 Dive 상태로 빨려들어가는 연출을 위해 추가
						buffStat.fDurationTimeMagnet = 0.05f;
						// A 0.05 s magnet over columns -4..+4 and rows -2..+5 pulls nearby objects
						// in as the dive starts.
						buffStat.nMagnetRangeL = -4;
						buffStat.nMagnetRangeR = 4;
						buffStat.nMagnetRangeT = -2;
						buffStat.nMagnetRangeB = 5;
						
						ClearListObjIcicle();
						
						// 자신의 맵에서는 제거하고 빨려들어가도록!
						if (!bAttracted)
						{
							mapMan.DestroyMapObj(nY, nX);
						}
						
						// Returns straight away, because the map object was already handled above.
						ChangeState(PlayerState.Dive);
						return true;							
						
					case ResManager.BuffType.SuperPower:
						buffStat.fDurationTimeSuperPower = buffInfo.DurationTime + Data.Booster.IncBuffTime;
						charEffectMan.TurnOn(CharEffectMan.EffectType.SuperPower);
						gameAudioMan.Play(AudioMan.SoundType.PowerUp);
						break;
						
					case ResManager.BuffType.Magnet:
						m_bIsDive = false;
						
						// The magnet range comes from the buff table and is relative to the
						// player's line and column.
						buffStat.fDurationTimeMagnet = buffInfo.DurationTime + Data.Booster.IncBuffTime;
						buffStat.nMagnetRangeL = buffInfo.RangeL;
						buffStat.nMagnetRangeR = buffInfo.RangeR;
						buffStat.nMagnetRangeT = buffInfo.RangeT;
						buffStat.nMagnetRangeB = buffInfo.RangeB;
						charEffectMan.TurnOn (CharEffectMan.EffectType.Magnetic);
						
						// magnet 즉시 발동
						gameAudioMan.Play(AudioMan.SoundType.Magnetic);
						
						break;
				}

				if (!bAttracted)
				{
					mapMan.DestroyMapObj(nY, nX);
				}
				
				break;
				
			case ResManager.ObjectType.Trap:
				// Traps do nothing while the player is invulnerable after a hit or revive.
				if (m_stat.fTransparentBodyTime > 0.0f)
					break;
				
				TrapInfo trapInfo = ResManager.GetTrapInfo(nObjCode);
				
				// A dive smashes the trap with no damage.
				if (m_ps == PlayerState.Dive)
				{
					if (!bAttracted)
					{
						mapMan.DestroyMapObj(nY, nX);
					}
				}
				else
				{
					// 예외. 방어를 준비한 경우, 감소시키고 넘어간다.
					if (Data.Booster.ShieldCount > 0)
					{
						// A shield absorbs the trap; the trap stays on the map.
						Data.Booster.ShieldCount--;
						
						if (Data.Booster.ShieldCount == 0)
							charEffectMan.TurnOff(CharEffectMan.EffectType.Shield);
					}
					else
					{
						// Trap damage is clamped at zero; the player is stunned if HP remains and
						// dies otherwise.
						m_stat.fNowHP = Mathf.Max(m_stat.fNowHP - trapInfo.Damage, 0f);
						m_stat.bAttackedByObstacle = true;
						
						if (m_stat.fNowHP > 0.0f)
						{
							gameAudioMan.Play(AudioMan.SoundType.HitByObstacle_2);
							gameAudioMan.Play(AudioMan.SoundType.Hit);
							
							ChangeState(PlayerState.Hit);
							return true;
						}
						else
						{
							ChangeState(PlayerState.Die);
							return true;
						}
					}
				}
				break;
		}
		
		return false;
	}
	
	private void ScoreUpByBlockBreak()
	{
		m_stat.nBlockBreak++;
		// Each break adds 10 × total breaks / (elapsed seconds + 5), so breaks made quickly score
		// more. Example: the 3rd break at 10 s adds 10 × 3 / 15 = 2.
		m_stat.fBlockScore += 10f * m_stat.nBlockBreak / (m_stat.fElapsedTime + 5f);
	}
	
	//
	// 맵 오브젝트 투명도 조정
	//	
	public void FadeIn()
	{
		// FadeIn and FadeOut call each other through iTween's oncomplete, tweening alpha between
		// 1.0 and 0.6 over 0.5 s each. Once invulnerability has ended, the next call sets full
		// alpha and the loop stops.
		if (m_stat.fTransparentBodyTime > 0.0f)
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.6f, "to", 1.0f, "time", 0.5f, "easetype", "linear", "onupdate", "SetAlpha", "oncomplete", "FadeOut"));
		else
			SetAlpha(1.0f);
	}
	
	public void FadeOut()
	{
		if (m_stat.fTransparentBodyTime > 0.0f)
			iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.6f, "time", 0.5f, "easetype", "linear", "onupdate", "SetAlpha", "oncomplete", "FadeIn"));
		else
			SetAlpha(1.0f);
	}
	
	public void SetAlpha(float fNewAlpha)
	{
		// Keeps the sprite's RGB and changes only its alpha; iTween calls this on each tween
		// update.
		m_sprite.color = new Color(m_sprite.color.r, m_sprite.color.g, m_sprite.color.b, fNewAlpha);
	}
	
	public Vector3 GetPosition()
	{
		return transform.position;
	}
	
	public void Pause()
	{
		// Pauses and resumes only the sounds held by the player's own audio manager.
		gameAudioMan.PauseAll();
	}
	
	public void Resume()
	{
		gameAudioMan.ResumeAll();
	}
}
