// The two scenes of the game, written as lists in code: the objects, names, tags, components,
// panels, prefabs and inspector fields that the scripts look up or use, in the order their
// Awake/Start must run (popup managers before GUIManager, managers before GameMan).
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Maps scene names to builder methods. GameHost loads "Scene_MainUI" through this map.
		Engine.Scenes["Scene_MainUI"] = BuildMainUI;
		Engine.Scenes["Scene_Game"] = BuildGame;
	}

	// ---- helpers ----

	static GameObject Obj(string strName, GameObject goParent)
	{
		GameObject go = new GameObject(strName);
		// Without a parent the object is a scene root.
		if (goParent != null)
			go.transform.parent = goParent.transform;
		return go;
	}

	static GameObject Tagged(string strName, string strTag)
	{
		GameObject go = Obj(strName, null);
		// In every call here the tag equals the name.
		go.tag = strTag;
		return go;
	}

	static GameObject Panel(string strName, GameObject goParent)
	{
		GameObject go = Obj(strName, goParent);
		// A UIPanel makes the object appear as a "panel" line in GameHost.State.
		go.AddComponent<UIPanel>();
		return go;
	}

	static UILabel Label(string strName, GameObject goParent)
	{
		// A UILabel makes the object appear as a "NAME = text" line in GameHost.State.
		return Obj(strName, goParent).AddComponent<UILabel>();
	}

	static UILabel LocalizedLabel(string strName, GameObject goParent, string strKey)
	{
		UILabel label = Label(strName, goParent);
		// The localization key goes on a UILocalize on the label's own object.
		label.gameObject.AddComponent<UILocalize>().key = strKey;
		return label;
	}

	static GameObject Sprite(string strName, GameObject goParent)
	{
		GameObject go = Obj(strName, goParent);
		go.AddComponent<UISprite>();
		return go;
	}

	/// <summary>A button the player taps; InitialSetting gives it its click sound.</summary>
	static GameObject Button(string strName, GameObject goParent)
	{
		GameObject go = Sprite(strName, goParent);
		go.AddComponent<UIPlayTween>();
		return go;
	}

	static AudioClip Clip(string strName)
	{
		// The clip carries only a name.
		AudioClip clip = new AudioClip();
		clip.name = strName;
		return clip;
	}

	static AudioSource Sound(GameObject go, string strClip, bool bLoop)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(strClip);
		source.loop = bLoop;
		return source;
	}

	static GameObject Prefab(string strName)
	{
		GameObject go = new GameObject(strName);
		// The object is handed to Engine.MakePrefab before callers add any components.
		Engine.MakePrefab(go);
		return go;
	}

	static GameObject SpritePrefab(string strName)
	{
		GameObject go = Prefab(strName);
		go.AddComponent<exSprite>();
		go.AddComponent<exSpriteAnimation>();
		return go;
	}

	/// <summary>A prefab that shows for a second, then removes itself (a tween ending in SelfDestroyer).</summary>
	static GameObject ShortLivedPrefab(string strName)
	{
		GameObject go = SpritePrefab(strName);
		TweenAlpha tween = go.AddComponent<TweenAlpha>();
		// ChangeLabelPrefab uses the same finish callback name with a TweenPosition instead of a
		// TweenAlpha.
		tween.callWhenFinished = "OnFinishedTween";
		go.AddComponent<SelfDestroyer>();
		return go;
	}

	static void Camera()
	{
		GameObject go = Obj("MainCamera", null);
		go.AddComponent<Camera>();
		go.AddComponent<MainCamera>();
		// The full-screen anchor is a separate root object, tagged with its own name.
		Tagged("FullScreenAnchor", "FullScreenAnchor").AddComponent<AnchorFullScreen>();
	}

	// ---- Scene_MainUI ----

	static void BuildMainUI()
	{
		// Both scene builders start with the camera and anchor.
		Camera();
		// A single "Tap" clip object is shared by SettingManager and InitialSetting.
		AudioClip clipTap = Clip("Tap");

		// main panel
		GameObject pnMain = Panel("Panel_Main", null);
		Label("Label_DyamicText_Level", pnMain);
		Label("Label_DynamicText_Price_Gold", pnMain);
		Label("Label_DynamicText_Price_Cash", pnMain);
		Label("Label_DynamicText_BestScore", pnMain);
		GameObject goCharacter = Obj("Sprite_Animation_MainPanel_Character", pnMain);
		goCharacter.AddComponent<exSprite>();
		goCharacter.AddComponent<exSpriteAnimation>();
		Sprite("Sprite_Text_CharacterName", pnMain);
		// Four bars, each with a UISlider, so each shows as a "slider" line.
		foreach (string strBar in new string[] { "HP", "Power", "ItemEffect", "Speed" })
			Obj("Container_ProgressBar_CharacterInfo_" + strBar, pnMain).AddComponent<UISlider>();
		foreach (string strStat in new string[] { "HP", "Speed", "Power", "ItemDuration" })
			Label("Label_DynamicText_Value_" + strStat, pnMain);
		// Objects named "Container_Switch…" show as "switch" lines in GameHost.State while they
		// are active.
		Obj("Container_Switch1_NoSelectBooster", pnMain);
		GameObject goSelectBooster = Obj("Container_Switch1_SelectBooster", pnMain);
		Label("Label_DynamicText_BoosterName", goSelectBooster);
		Label("Label_DynamicText_BoosterDescription", goSelectBooster);
		// Indexes follow aBoosters (0 PowerUp, 1 StartDive, 2 Shield, 3 HPUp) and are handed to
		// GUIManager's fields at the end.
		GameObject[] aBoosterOff = new GameObject[4];
		GameObject[] aBoosterOn = new GameObject[4];
		string[] aBoosters = { "PowerUp", "StartDive", "Shield", "HPUp" };
		for (int i = 0; i < 4; i++)
		{
			GameObject goBooster = Button("Container_Button_Booster_" + aBoosters[i], pnMain);
			// All four buttons hold a label with this same name, so State qualifies it with the
			// button's name.
			Label("Label_DynamicText_Price", goBooster);
			aBoosterOff[i] = Obj("Container_Switch1_" + aBoosters[i] + "_Off", goBooster);
			aBoosterOn[i] = Obj("Container_Switch1_" + aBoosters[i] + "_On", goBooster);
		}
		GameObject goNonOwn = Obj("Container_Switch1_NonOwnCharacter", pnMain);
		Label("Label_DynamicText_Character_Price", goNonOwn);
		GameObject goOwn = Obj("Container_Switch1_OwnCharacter", pnMain);
		GameObject goCharacterEffect = Obj("GameObject_Effect_BuyCharacter", pnMain);
		Button("Sprite_Button_GameStart", pnMain);
		Button("Sprite_Button_Setting", pnMain);

		// Gold and cash each get their own change-label prefab, stored on this object's
		// GoldCashChangeMan.
		GoldCashChangeMan changeMan = Obj("GameObject_SpawnPoint_ChangeLabel", pnMain).AddComponent<GoldCashChangeMan>();
		changeMan.m_goLabelChangeProcessGold = ChangeLabelPrefab("Label_ChangeProcess_Gold");
		changeMan.m_goLabelChangeProcessCash = ChangeLabelPrefab("Label_ChangeProcess_Cash");

		GameObject goLoginReward = Obj("Container_LoginReward_NoFBConn", pnMain);
		Label("Label_DynamicText_LoginReward_GoldPrice_NoFBConn", goLoginReward);
		Label("Label_DynamicText_LoginReward_CashPrice_NoFBConn", goLoginReward);
		// The login reward container carries its own manager.
		goLoginReward.AddComponent<NoFBConnectManager>();

		// notice popup
		GameObject pnNotice = Panel("Panel_PopUpWindow_Notice", null);
		Obj("Container_Switch1_YesOrNo", pnNotice);
		Obj("Container_Switch1_OK", pnNotice);
		// Created with the key "Notice_Quit" on its UILocalize.
		LocalizedLabel("Label_DynamicText_Notice_Message", pnNotice, "Notice_Quit");
		Obj("NoticeManager", pnNotice).AddComponent<NoticeManager>();

		// setting popup
		GameObject pnSetting = Panel("Panel_PopUpWindow_Setting", null);
		// The switch containers are created under the popup panel and stored in SettingManager's
		// fields.
		SettingManager setting = Obj("SettingManager", pnSetting).AddComponent<SettingManager>();
		setting.p_wdCtrlBoth = Obj("Container_Switch1_Control_Both", pnSetting);
		setting.p_wdCtrlLeft = Obj("Container_Switch1_Control_Left", pnSetting);
		setting.p_wdCtrlRight = Obj("Container_Switch1_Control_Right", pnSetting);
		setting.p_wdBGMOff = Obj("Container_Switch1_BGM_Off", pnSetting);
		setting.p_wdBGMOn = Obj("Container_Switch1_BGM_On", pnSetting);
		setting.p_wdSFXOff = Obj("Container_Switch1_SFX_Off", pnSetting);
		setting.p_wdSFXon = Obj("Container_Switch1_SFX_On", pnSetting);
		setting.clickSound = clipTap;
		Panel("Panel_PopUpWindow_Setting_LanguageChange", null);

		// shop popup
		GameObject pnShop = Panel("Panel_PopUpWindow_Shop", null);
		ShopManager shop = Obj("ShopManager", pnShop).AddComponent<ShopManager>();
		shop.p_wdGoldShop = Obj("Container_Switch1_GoldShop", pnShop);
		shop.p_wdCashShop = Obj("Container_Switch1_CashShop", pnShop);
		// Six items per shop. Gold items get a price label and cash items do not; both kinds get
		// value, count and discount objects.
		for (int i = 1; i <= 6; i++)
		{
			Label("Label_DynamicText_Value_Gold_" + i, shop.p_wdGoldShop);
			Label("Label_DynamicText_Price_Gold_" + i, shop.p_wdGoldShop);
			Label("Label_DynamicText_Count_Gold_" + i, shop.p_wdGoldShop);
			Obj("Container_Switch1_IsDiscount_Gold_" + i, shop.p_wdGoldShop);
			Label("Label_DynamicText_Value_Cash_" + i, shop.p_wdCashShop);
			Label("Label_DynamicText_Count_Cash_" + i, shop.p_wdCashShop);
			Obj("Container_Switch1_IsDiscount_Cash_" + i, shop.p_wdCashShop);
		}

		// level up popup
		GameObject pnLevelUp = Panel("Panel_PopUpWindow_LevelUp", null);
		LevelUpManager levelUp = Obj("LevelUpManager", pnLevelUp).AddComponent<LevelUpManager>();
		GameObject goNoMaxLevel = Obj("Container_Switch1_NoMaxLevel", pnLevelUp);
		Label("Label_DynamicText_CurrentLevel", goNoMaxLevel);
		Label("Label_DynamicText_NextLevel", goNoMaxLevel);
		Label("Label_DynamicText_LevelUp_Price", goNoMaxLevel);
		Label("Label_DynamicText_MaxLevel", Obj("Container_Switch1_MaxLevel", pnLevelUp));
		levelUp.objLevelUpEffect = ShortLivedPrefab("Effect_LevelUp");
		// The effect prefab and the transform it spawns at are both set on LevelUpManager.
		levelUp.trfLevelUpEffectTransform = Obj("GameObject_Effect_LevelUp", pnLevelUp).transform;

		// costume popup
		GameObject pnCostume = Panel("Panel_PopUpWindow_SelectCostume", null);
		SelectCostumeManager costume = Obj("SelectCostumeManager", pnCostume).AddComponent<SelectCostumeManager>();
		// Sized five so slots 2 to 4 index directly. Slot 1 only gets its animation object,
		// because the loop continues past it, so entries 0 and 1 stay null.
		GameObject[] aBuy = new GameObject[5];
		GameObject[] aSelect = new GameObject[5];
		for (int i = 1; i <= 4; i++)
		{
			Obj("Sprite_Animation_Slot_" + i, pnCostume).AddComponent<exSpriteAnimation>();
			if (i == 1)
				continue;
			aBuy[i] = Obj("Container_Switch1_BuyCostume_" + i, pnCostume);
			Label("Label_DynamicText_CostumePrice_" + i, aBuy[i]);
			aSelect[i] = Obj("Container_Switch1_SelectCostume_" + i, pnCostume);
			Label("Label_DynamicText_CostumeOption_" + i, pnCostume);
		}
		costume.p_wdBuyCostume2 = aBuy[2];
		costume.p_wdBuyCostume3 = aBuy[3];
		costume.p_wdBuyCostume4 = aBuy[4];
		costume.p_wdSelectCostume2 = aSelect[2];
		costume.p_wdSelectCostume3 = aSelect[3];
		costume.p_wdSelectCostume4 = aSelect[4];
		// A short-lived effect prefab, stored on SelectCostumeManager.
		costume.objBuyingCostumeEffect = ShortLivedPrefab("Effect_BuyCostume");

		Panel("Panel_PopUpWindow_GooglePlayMenu", null);

		// tutorials
		TutorialManager tutorial = Obj("TutorialManager", null).AddComponent<TutorialManager>();
		// Four tutorial panels are given to TutorialManager. The state-info guide panel is created
		// but stored in no field.
		tutorial.panelBooster = TutorialPanel("Panel_Tutorial_BoosterUseGuide", "Tutorial_BoosterUseGuide");
		tutorial.panelCostume = TutorialPanel("Panel_Tutorial_CostumeGuide", "Tutorial_CostumeGuide");
		tutorial.panelFree = TutorialPanel("Panel_Tutorial_FreeGuide", "Tutorial_FreeGuide");
		tutorial.panelLevelUp = TutorialPanel("Panel_Tutorial_LevelUpGuide", "Tutorial_LevelUpGuide");
		TutorialPanel("Panel_Tutorial_StateInfoGuide", "Tutorial_StateInfoGuide");

		// managers
		EscapeManager escape = Obj("EscapeManager", null).AddComponent<EscapeManager>();
		// Only the main panel is listed; the other lists are empty arrays rather than null.
		escape.mainPanel = new UIPanel[] { pnMain.GetComponent<UIPanel>() };
		escape.ignorePanel = new UIPanel[0];
		escape.unconditionalAddObj = new GameObject[0];
		Obj("GooglePlayGame_Manager", null).AddComponent<GooglePlayGame_Manager>();
		Obj("IAB_Manager", null).AddComponent<IAB_ManagerScript>();
		Obj("TapjoyManager", null).AddComponent<TapjoyManager>();
		InitialSetting initial = Obj("InitialSetting", null).AddComponent<InitialSetting>();
		initial.clickSound = clipTap;
		initial.unconditionalAddObj = new GameObject[0];
		initial.ignoreObj = new GameObject[0];

		GameObject goGUI = Obj("GUIManager", null);
		// The background music source is added before GUIManager, so it is already on the object
		// when GUIManager is added.
		Sound(goGUI, "BGM_Main", true);
		GUIManager gui = goGUI.AddComponent<GUIManager>();
		gui.p_wdNonOwnCostume = goNonOwn;
		gui.p_wdOwnCostume = goOwn;
		gui.p_wdPowerUpOff = aBoosterOff[0];
		gui.p_wdPowerUpOn = aBoosterOn[0];
		gui.p_wdStartDiveOff = aBoosterOff[1];
		gui.p_wdStartDiveOn = aBoosterOn[1];
		gui.p_wdShieldOff = aBoosterOff[2];
		gui.p_wdShieldOn = aBoosterOn[2];
		gui.p_wdHPUpOff = aBoosterOff[3];
		gui.p_wdHPUpOn = aBoosterOn[3];
		gui.objBuyingCharacterEffect = ShortLivedPrefab("Effect_BuyCharacter");
		// The effect prefab and the point it appears at are both set on GUIManager.
		gui.objBuyingCharacterEffectTransform = goCharacterEffect.transform;
	}

	static GameObject ChangeLabelPrefab(string strName)
	{
		GameObject go = Prefab(strName);
		// Like ShortLivedPrefab, but it carries a UILabel and moves with a TweenPosition.
		go.AddComponent<UILabel>();
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.callWhenFinished = "OnFinishedTween";
		go.AddComponent<SelfDestroyer>();
		return go;
	}

	static GameObject TutorialPanel(string strName, string strKey)
	{
		GameObject pn = Panel(strName, null);
		// The label is named after the key; for example "Tutorial_FreeGuide" gives
		// "Label_StaticText_Tutorial_FreeGuide".
		LocalizedLabel("Label_StaticText_" + strKey, pn, strKey);
		return pn;
	}

	// ---- Scene_Game ----

	static void BuildGame()
	{
		Camera();
		// Each scene is built fresh, so these managers are created again here.
		Obj("GooglePlayGame_Manager", null).AddComponent<GooglePlayGame_Manager>();
		Obj("IAB_Manager", null).AddComponent<IAB_ManagerScript>();
		GameObject goNotice = Tagged("NoticeMan", "NoticeMan");
		goNotice.AddComponent<NoticeMan>();
		// The tagged NoticeMan object also carries a sprite animation.
		goNotice.AddComponent<exSpriteAnimation>();

		GameObject goBackground = SpritePrefab("Background");
		exAtlas atlas = new exAtlas();
		// The element names the background sprite's atlas holds, in this order.
		atlas.elementNames.AddRange(new string[] { "back_up", "back_down1", "back_down2", "back_down3", "back_down_fever" });
		goBackground.GetComponent<exSprite>().atlas = atlas;
		// BackgroundMan gets the background prefab.
		Tagged("BackgroundMan", "BackgroundMan").AddComponent<BackgroundMan>().m_prefBackground = goBackground;

		GameObject goBlock = SpritePrefab("Block");
		goBlock.AddComponent<Block>();
		// The block prefab carries its own hit sound.
		Sound(goBlock, "BlockHit", false);
		MapMan mapMan = Tagged("MapMan", "MapMan").AddComponent<MapMan>();
		mapMan.m_prefBlock = goBlock;
		// MapMan gets both the block prefab and a map-object prefab.
		mapMan.m_prefMapObject = SpritePrefab("MapObject");

		// play panel
		GameObject pnGame = Panel("PanelGame", null);
		// Three control-pad containers, one per hand setting.
		Obj("Container_Switch1_ControlPadType_RightHand", pnGame);
		Obj("Container_Switch1_ControlPadType_LeftHand", pnGame);
		Obj("Container_Switch1_ControlPadType_BothHands", pnGame);
		Obj("HpGauge", pnGame).AddComponent<UISlider>();
		Label("LabelGainingCoins", pnGame);
		Label("LabelGainingScore", pnGame);
		Label("LabelHP", pnGame);
		Sprite("Sprite_Image_ForeGround", pnGame);
		// The tween is disabled at creation.
		Sprite("Sprite_Image_HP_Unit", pnGame).AddComponent<TweenScale>().enabled = false;
		foreach (string strLetter in new string[] { "F", "E1", "V", "E2", "R" })
		{
			// GameHost.State looks up these "Sprite_Image_Fever_" names to build its fever line.
			Sprite("Sprite_Image_Fever_" + strLetter, pnGame);
			Obj("Sprite_Fever_" + strLetter + "_Animation", pnGame).AddComponent<TweenScale>().enabled = false;
		}
		// Handed to GameMan below. Whether this object is found decides the "on" in the fever
		// line.
		GameObject goFeverEdge = Obj("Sprite_FeverEdgeEffect", pnGame);
		Panel("PanelPaused", null);
		Panel("PanelLoadingSmall", null);

		// result
		GameObject pnResult = Panel("Panel_GameResult", null);
		GameObject goBest = Obj("Container_Switch1_IsBestScore", pnResult);
		Label("Label_DynamicText_BestScoreValue", goBest);
		GameObject goBestMark = Sprite("Sprite_Image_BestScoreMark", goBest);
		// Both tweens on the best-score mark start disabled; ResultMan gets the mark below.
		goBestMark.AddComponent<TweenPosition>().enabled = false;
		goBestMark.AddComponent<TweenScale>().enabled = false;
		GameObject goNoBest = Obj("Container_Switch1_IsNoBestScore", pnResult);
		Label("Label_DynamicText_NormalScoreValue", goNoBest);
		Label("Label_DynamicText_NomalBestScoreValue", goNoBest);
		// The Facebook connection switch sits directly on the result panel, outside the best-score
		// containers.
		Obj("Container_Switch2_FaceBookConnection", pnResult);
		Label("Label_DynamicText_DistanceValue", pnResult);
		Label("Label_DynamicText_GoldValue", pnResult);
		Obj("Texture_Character_ResultAnimation", pnResult).AddComponent<exSpriteAnimation>();

		// continue popup
		GameObject pnReplay = Panel("Panel_PopUpWindow_GameRelay", null);
		Sprite("Sprite_Image_CurrentHeart", pnReplay);
		Sprite("Sprite_Image_RemainHeart1", pnReplay);
		Sprite("Sprite_Image_RemainHeart2", pnReplay);
		Label("Label_DynamicText_CostPrice", pnReplay);
		Label("Label_DynamicText_CountDown", pnReplay);

		// first-game guide
		GameObject pnGuide = Panel("Panel_GameGuide", null);
		for (int i = 1; i <= 3; i++)
			LocalizedLabel("Label_StaticText_Guide_Page_" + i, Obj("Container_Switch1_Page_" + i, pnGuide), "Guide_Page_" + i);
		Label("Label_DynamicText_PageState", pnGuide);
		// Two switches for whether the current guide page is the final one.
		Obj("Container_Switch2_CurrentPageIsFinalPage", pnGuide);
		Obj("Container_Switch2_CurrentPageIsNoFinalPage", pnGuide);
		Button("Sprite_Button_Next", pnGuide);
		Button("Sprite_Button_Previous", pnGuide);

		// in-game cash shop
		GameObject pnShop = Panel("Panel_PopUpWindow_Shop", null);
		Label("Label_DynamicText_UserCash", pnShop);
		for (int i = 1; i <= 6; i++)
		{
			Label("Label_DynamicText_Value_Cash_" + i, pnShop);
			Label("Label_DynamicText_Count_Cash_" + i, pnShop);
			Obj("Container_Switch1_IsDiscount_Cash_" + i, pnShop);
		}
		Obj("ShopManager", pnShop).AddComponent<InGameShop>();

		// managers
		EscapeManager escape = Obj("EscapeManager", null).AddComponent<EscapeManager>();
		escape.mainPanel = new UIPanel[] { pnGame.GetComponent<UIPanel>() };
		escape.ignorePanel = new UIPanel[0];
		escape.unconditionalAddObj = new GameObject[0];
		Obj("ReplayMan", null).AddComponent<ReplayMan>();
		// ResultMan gets the best-score mark, a short-lived effect and the best-score container's
		// transform.
		ResultMan result = Obj("ResultMan", null).AddComponent<ResultMan>();
		result.objTweenBestScoreMark = goBestMark;
		result.objBestScoreEffect = ShortLivedPrefab("Effect_BestScore");
		result.trfBestScoreEffectTransform = goBest.transform;
		// The game tutorial's object is named "TutorialMan" and carries GameTutorial.
		Obj("TutorialMan", null).AddComponent<GameTutorial>();

		// GameMan is created after all the other managers of this scene.
		GameObject goGameMan = Tagged("GameMan", "GameMan");
		Sound(goGameMan, "BGM_Game", true);
		GameMan gameMan = goGameMan.AddComponent<GameMan>();
		gameMan.m_objFeverEdgeEffect = goFeverEdge;
		// The player is built as a prefab, and GameMan holds it.
		gameMan.m_prefPlayer = PlayerPrefab();
	}

	static GameObject PlayerPrefab()
	{
		// The player prefab carries a sprite, an animation, sounds and a front-effect child.
		GameObject go = SpritePrefab("Player");
		// the clip the character's set replaces (LoadSpriteAnim keeps clip 0)
		go.GetComponent<exSpriteAnimation>().AddAnimation("Idle", null);
		// the sounds of the character's own set are loaded by Player.LoadAudio
		foreach (string strSound in new string[] { "Dive", "HpUp", "Magnetic", "Poison", "PowerUp", "Triple", "FeverLetter", "FeverTime", "DiveEffect", "Ready", "Go", "HitByObstacle_1", "HitByObstacle_2" })
			Sound(go, strSound, false);
		// The front effect is a child of the player prefab.
		GameObject goFront = Obj("CharFrontEffect", go);
		goFront.AddComponent<exSprite>();
		goFront.AddComponent<exSpriteAnimation>();

		Player player = go.AddComponent<Player>();
		player.m_prefCharEffect = SpritePrefab("CharEffect");
		player.m_prefIcicle = SpritePrefab("Icicle");
		// The icicle prefab carries its own sound.
		Sound(player.m_prefIcicle, "Icicle", false);
		player.m_prefGoldGainEffect = SpritePrefab("GoldGainEffect");
		// The gold-gain effect prefab gets its own script and sound.
		player.m_prefGoldGainEffect.AddComponent<GoldGainEffect>();
		Sound(player.m_prefGoldGainEffect, "GoldGain", false);
		// The triple-break effect removes itself like the other short-lived prefabs.
		player.m_prefTripleBlockBreakEffect = ShortLivedPrefab("TripleBlockBreakEffect");
		return go;
	}
}
