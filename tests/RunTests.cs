/*
 * Drives the whole game through the GameTest base: restarting with an edited save, sending clicks,
 * keys and touches, stepping frames, and reading labels, panels and saved data. Helpers reach
 * private Player and MapMan fields by reflection. Put writes map cells, Step places an object
 * beside the standing player, Idle waits for a stable position, and Die lets the HP drain end a
 * run. Tests cover boosters, movement, items, buff boxes, hazards, fever, pausing, continues,
 * results and the guide. Each test starts a run with Run or RestartWith before it touches P or
 * Map.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	/// <summary>
	/// Lets the helpers read private instance fields and invoke private methods.
	/// </summary>
	const BindingFlags NP = BindingFlags.NonPublic | BindingFlags.Instance;

	static Player P { get { return GameMan.m_player; } }
	static MapMan Map { get { return GameObject.FindGameObjectWithTag("MapMan").GetComponent<MapMan>(); } }
	static AudioSource Bgm { get { return GameObject.FindGameObjectWithTag("GameMan").GetComponent<AudioSource>(); } }
	static bool Notice(string strClip) { return GameObject.Find("NoticeMan").GetComponent<exSpriteAnimation>().IsPlaying(strClip); }
	/// <summary>
	/// GetField returns null for an unknown name, so a misspelt field makes GetValue throw
	/// NullReferenceException.
	/// </summary>
	static object Get(object o, string strField) { return o.GetType().GetField(strField, NP).GetValue(o); }
	static int MY { get { return (int)Get(P, "m_nMY"); } }
	static int MX { get { return (int)Get(P, "m_nMX"); } }

	/// <summary>Set-up: writes a map cell and, inside the view, draws it as the map does on scrolling.</summary>
	static void Put(int y, int x, int nCode)
	{
		((byte[,])Get(Map, "m_anMap"))[y, x] = (byte)nCode;
		// Row inside the view; for example a cell two rows below m_nMapViewY is drawn at
		// m_nFirstLinePY - 180, and column 2 at x = 0.
		int nRow = y - (int)Get(Map, "m_nMapViewY");
		if (nRow < 13)
			typeof(MapMan).GetMethod("DrawObject", NP).Invoke(Map, new object[] { nRow, x, (int)Get(Map, "m_nFirstLinePY") - nRow * 90, -180 + 90 * x });
	}

	/// <summary>
	/// Marks the guide as seen so GameStart goes straight into play, then applies the test's own
	/// save changes before the restart.
	/// </summary>
	void Run(Action<SaveDataForm> change = null)
	{
		RestartWith(d => { d.IsFirstGame = false; if (change != null) change(d); });
		Do("click GUIManager GameStart");
	}

	void Idle()
	{
		// Waits for the Idle state with an impassable cell below, so MY and MX stay fixed while
		// cells around the player are edited.
		RunUntil(() => Get(P, "m_ps").ToString() == "Idle" && !Map.CanGoThrough(MY + 1, MX), 300);
	}

	/// <summary>Puts the object beside the player (on a hard block) and steps into it with A or D.</summary>
	void Step(int nCode, int nSeed = 7)
	{
		Idle();
		// Takes the left neighbour, or column 1 when the player is at column 0; MX = 3 gives x = 2
		// and key A, and MX = 0 gives x = 1 and key D.
		int x = MX > 0 ? MX - 1 : 1;
		Put(MY + 1, x, 6);
		Put(MY, x, nCode);
		// Seeding makes random rolls repeatable, such as the gold amount or the kind of buff.
		UnityEngine.Random.InitState(nSeed);
		Do(x < MX ? "key A" : "key D");
		Do("frames 20");
	}

	void Die()
	{
		// At 1 HP the running HP drain ends the run; two more frames pass after the continue popup
		// shows.
		P.m_stat.fNowHP = 1;
		RunUntil(() => Shown("Panel_PopUpWindow_GameRelay"), 300);
		Do("frames 2");
	}

	[Fact]
	public void RunStart_BoostersThatWereOnTakeEffectThenReadyGoWithMusic()
	{
		// Gold for four booster clicks before the start.
		RestartWith(d => { d.IsFirstGame = false; d.UserGold = 1600; });
		foreach (string strClick in new[] { "PowerUpClick", "StartDiveClick", "ShieldClick", "HpUpClick" })
			Do("click GUIManager " + strClick);
		Do("click GUIManager GameStart");
		Assert.False(Shown("Panel_GameGuide"));
		Assert.True(Shown("PanelGame"));
		Assert.True(Bgm.isPlaying);
		// 500 HP against the 400 shown on the menu, attack power 150 and one shield; the saved
		// booster flags are all cleared once the run starts.
		Assert.Equal("500", Text("LabelHP"));
		Assert.Equal(150, P.GetAttackPower());
		Assert.Equal(1, Data.Booster.ShieldCount);
		Assert.DoesNotContain(true, Saved.BoosterVal);
		// Start dive first lifts the score to 30 * 50 = 1500, then the Ready and Go notices follow
		// and super booster is set.
		RunUntil(() => P.m_stat.nScore >= 30 * 50, 150);
		RunUntil(() => Notice("Ready"), 60);
		RunUntil(() => Notice("Go"), 30);
		Assert.True(P.m_stat.bSuperBooster);
	}

	[Fact]
	public void Play_KeysMoveAndAttackBlocksBreakByHpThenFallWithScoreAndHpDrain()
	{
		Run(d => { d.LeftControl = true; d.RightControl = false; });
		// the idle player attacks downwards by itself; before line 30 that lays no dynamic trap
		Do("frames 60");
		Assert.Equal(0, (int)Get(P, "m_nLastDynamicTrapLine"));
		Idle();
		float x = P.transform.localPosition.x;
		Put(MY, MX + 1, 0);
		Put(MY + 1, MX + 1, 6);
		int nColumn = MX;
		// left-hand control takes touches on the lower left half only
		Do("touch 600 100");
		Idle();
		Assert.Equal(x, P.transform.localPosition.x);
		Do("key D");
		Do("frames 10");
		Assert.Equal(x + 90, P.transform.localPosition.x);
		Assert.Contains("column " + (nColumn + 1) + ",", Do("show"));
		Idle();
		// A hard block (code 2) on the left with an empty cell below it: the first A leaves the
		// block in place and the player unmoved, and the second breaks it, so the player walks in
		// and falls.
		int y = MY, nLeft = MX - 1;
		Put(y, nLeft, 2);
		Put(y + 1, nLeft, 0);
		Do("key A");
		Idle();
		Assert.False(Map.CanGoThrough(y, nLeft));
		Assert.Equal(x + 90, P.transform.localPosition.x);
		string strScore = Text("LabelGainingScore");
		Do("key A");
		Do("frames 40");
		Assert.True(Map.CanGoThrough(y, nLeft));
		Assert.Equal(x, P.transform.localPosition.x);
		Assert.True(MY > y);
		Assert.Contains("row " + MY + ", column " + nColumn + ",", Do("show"));
		// Falling raises the score and the drain pulls HP below 400; the label shows the HP
		// truncated to an int.
		Assert.True(int.Parse(Text("LabelGainingScore")) > int.Parse(strScore));
		Assert.True(int.Parse(Text("LabelHP")) < 400);
		Assert.Equal(((int)P.m_stat.fNowHP).ToString(), Text("LabelHP"));
	}

	[Fact]
	public void Items_GoldPotionsAndTrapsApplyWhenThePlayerStepsOnThem()
	{
		Run();
		Step(60);
		// With seed 7, gold code 60 gives 5 or 20.
		int nGold = P.m_stat.nGoldGain;
		Assert.True(nGold == 5 || nGold == 20);
		Assert.Equal(nGold.ToString(), Text("LabelGainingCoins"));
		// From 100 HP, potion 41 must end at 190 to 200; potion 42 turns the HP bar green; trap 81
		// takes 150 to 160 and sets bAttackedByObstacle.
		P.m_stat.fNowHP = 100;
		Step(41);
		Assert.InRange(P.m_stat.fNowHP, 190f, 200f);
		Step(42);
		Assert.Equal(Color.green, GameObject.Find("Sprite_Image_HP_Unit").GetComponent<UISprite>().color);
		float fHP = P.m_stat.fNowHP;
		Step(81);
		Assert.InRange(fHP - P.m_stat.fNowHP, 150f, 160f);
		Assert.True(P.m_stat.bAttackedByObstacle);
	}

	[Fact]
	public void BuffBoxes_GiveSuperPowerShockwaveSuperDiveAndMagnet()
	{
		Run();
		// seeds 0, 1, 5, 2 roll super power, shockwave, super dive, magnet
		Step(50, 0);
		Assert.Equal(10000, P.GetAttackPower());
		Assert.Equal(1, P.m_stat.nBuffBoxCnt);
		Step(50, 1);
		Idle();
		// Goes left when two cells fit at MX - 1 and MX - 2, otherwise right; MX = 1 gives d = 1
		// and blocks at columns 2 and 3. After the shockwave buff, one step must clear both
		// blocks.
		int d = MX >= 2 ? -1 : 1, y = MY, x = MX;
		Put(y, x + d, 1);
		Put(y, x + 2 * d, 1);
		Put(y + 1, x + d, 6);
		Do(d < 0 ? "key A" : "key D");
		Do("frames 12");
		Assert.True(Map.CanGoThrough(y, x + d) && Map.CanGoThrough(y, x + 2 * d));
		int nScore = P.m_stat.nScore;
		// Super dive must add at least 20 * 50 = 1000 points within the following 60 frames.
		Step(50, 5);
		Do("frames 60");
		Assert.True(P.m_stat.nScore >= nScore + 20 * 50);
		Step(50, 2);
		int nGold = P.m_stat.nGoldGain;
		// With the magnet, gold placed one row above is collected within 20 frames; four boxes
		// opened in all.
		Put(MY - 1, MX, 60);
		Do("frames 20");
		Assert.True(P.m_stat.nGoldGain > nGold);
		Assert.Equal(4, P.m_stat.nBuffBoxCnt);
	}

	[Fact]
	public void Hazards_DynamicTrapIsLaidBelowAndIciclesHitTheShieldThenThePlayer()
	{
		// Gold for the start dive and shield boosters only.
		RestartWith(d => { d.IsFirstGame = false; d.UserGold = 900; });
		Do("click GUIManager StartDiveClick");
		Do("click GUIManager ShieldClick");
		Do("click GUIManager GameStart");
		Idle();
		int y = MY, x = MX;
		Put(y + 1, x, 6);
		// Clears rows y + 11 to y + 16 in columns 0 to 4. The dive must then lay a block (code 1)
		// at y + 12 below the player, with code 42 or a trap at y + 13.
		for (int r = y + 11; r <= y + 16; r++)
			for (int c = 0; c < 5; c++)
				Put(r, c, 0);
		RunUntil(() => Map.GetObjectCode(y + 12, x) == 1, 60);
		byte byTrap = Map.GetObjectCode(y + 13, x);
		Assert.True(byTrap == 42 || ResManager.GetObjectType(byTrap) == ResManager.ObjectType.Trap);
		for (int i = 1; i <= 2; i++)
		{
			// Setting m_nIcicleY to the player's m_nLine drops each icicle on the player. Icicle 1
			// is taken by the shield, so HP may fall by 0 to 170; icicle 2 must hit, with a loss
			// of 150 to 320.
			RunUntil(() => (int)Get(P, "m_nIcicleIdx") == i, 90);
			float fHP = P.m_stat.fNowHP;
			typeof(Player).GetField("m_nIcicleY", NP).SetValue(P, (int)Get(P, "m_nLine"));
			if (i == 1)
				RunUntil(() => Data.Booster.ShieldCount == 0, 60);
			else
				RunUntil(() => P.m_stat.bAttackedByObstacle, 120);
			Assert.InRange(fHP - P.m_stat.fNowHP, i * 150 - 150, i * 150 + 20);
		}
	}

	[Fact]
	public void Fever_FiveLettersStartFeverOnGameMapAndBackgroundUntilItsDiveEnds()
	{
		Run();
		Idle();
		// Letters 101 to 105 go straight below the player, each with gold beside it; the show
		// output first reports "F E1 V E2", then fever "on".
		for (int i = 1; i <= 5; i++)
		{
			((byte[,])Get(Map, "m_anMap"))[MY + i, MX] = (byte)(100 + i);
			Put(MY + i, MX > 0 ? MX - 1 : 1, 60);
		}
		RunUntil(() => Do("show").Contains("\nfever = F E1 V E2\n"), 60);
		RunUntil(() => Do("show").Contains("\nfever = on\n"), 10);
		// the gold beside the letters is pulled to the player as fever begins
		Do("frames 10");
		Assert.True(P.m_stat.nGoldGain > 0);
		// Music runs at pitch 1.3 during fever and returns to 1 once show reports no fever; by
		// then the score is at least 121 * 50 = 6050.
		Assert.Equal(1.3f, Bgm.pitch);
		Assert.Equal(1, P.m_stat.nFeverCnt);
		RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<exSprite>(), s => s.spriteName == "back_down_fever"), 60);
		RunUntil(() => Do("show").Contains("\nfever = \n"), 400);
		Assert.Equal(1f, Bgm.pitch);
		Assert.True(P.m_stat.nScore >= 121 * 50);
		Assert.True(P.m_stat.nGoldGain > 0);
	}

	[Fact]
	public void Pause_StopResumeHostPauseAndEscapeThenMain()
	{
		Run();
		// While stopped, the HP label is frozen for 30 frames, and it changes again after resume.
		// A host pause also opens the panel, and Escape toggles it both ways.
		Do("frames 20");
		Do("click GameMan OnClickStop");
		Assert.True(Shown("PanelPaused"));
		Assert.False(Bgm.isPlaying);
		string strHP = Text("LabelHP");
		Do("frames 30");
		Assert.Equal(strHP, Text("LabelHP"));
		Do("click GameMan OnClickPausedResume");
		Assert.False(Shown("PanelPaused"));
		Assert.True(Bgm.isPlaying);
		Do("frames 30");
		Assert.NotEqual(strHP, Text("LabelHP"));
		Do("pause");
		Assert.True(Shown("PanelPaused"));
		Assert.False(Bgm.isPlaying);
		Do("key Escape");
		Assert.False(Shown("PanelPaused"));
		Assert.True(Bgm.isPlaying);
		Do("key Escape");
		Assert.True(Shown("PanelPaused"));
		Do("click GameMan OnClickPausedMain");
		Assert.Equal("Scene_MainUI", Engine.LoadedLevel);
	}

	[Fact]
	public void Death_ContinueShortOfCashOpensShopAndTheCountdownEndShowsResult()
	{
		Run();
		Do("frames 20");
		// The default save's cash is short of the first price of 3, so ContinuePlay opens the
		// shop. The countdown stands still while the shop is open and runs out after it closes,
		// leading to the result.
		Die();
		Assert.Equal("3", Text("Label_DynamicText_CostPrice"));
		Do("click ReplayMan ContinuePlay");
		Assert.True(Shown("Panel_PopUpWindow_Shop"));
		string strCount = Text("Label_DynamicText_CountDown");
		Do("frames 60");
		Assert.Equal(strCount, Text("Label_DynamicText_CountDown"));
		Do("click ShopManager ShopCloseAtGame");
		Assert.False(Shown("Panel_PopUpWindow_Shop"));
		RunUntil(() => Shown("Panel_GameResult"), 320);
		Assert.False(Shown("Panel_PopUpWindow_GameRelay"));
	}

	[Fact]
	public void Continue_CostsThreeThenFiveThenTenCashAndAfterThreeTheResultFollows()
	{
		// 20 cash pays 3 + 5 + 10 = 18, leaving 2; the fourth death goes to the result and
		// requests the CONTINUEPLAY achievement once.
		Run(d => d.UserCash = 20);
		foreach (int nPrice in new[] { 3, 5, 10 })
		{
			Do("frames 20");
			Die();
			Assert.Equal(nPrice.ToString(), Text("Label_DynamicText_CostPrice"));
			Do("click ReplayMan ContinuePlay");
			Assert.False(Shown("Panel_PopUpWindow_GameRelay"));
			Assert.True(Shown("PanelGame"));
		}
		Assert.Equal(2, Saved.UserCash);
		P.m_stat.fNowHP = 1;
		RunUntil(() => Shown("Panel_GameResult"), 300);
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(CONTINUEPLAY)"));
	}

	[Fact]
	public void Result_ShowsBestScoreSubmitsItAndGoMainAddsTheGold()
	{
		// Result gold shows "+ 120", and GoMain saves 50 + 120 = 170; the distance label shows
		// nDistance - 10.
		Run(d => d.UserGold = 50);
		Do("frames 20");
		P.m_stat.nGoldGain = 120;
		Die();
		Do("click ReplayMan ExitReplayPanel");
		int nScore = P.m_stat.nScore;
		Assert.True(Shown("Panel_GameResult"));
		Assert.True(Shown("Container_Switch1_IsBestScore"));
		Assert.Equal(Util.Comma3(nScore), Text("Label_DynamicText_BestScoreValue"));
		Assert.Equal("+ 120", Text("Label_DynamicText_GoldValue"));
		Assert.Equal(P.m_stat.nDistance - 10 + " m", Text("Label_DynamicText_DistanceValue"));
		Assert.Equal(nScore, Saved.HighScore);
		Assert.Equal(1, Calls("Android.requestSubmitScore(" + nScore + ")"));
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(GOLD100)"));
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(BELOW100)"));
		Assert.True(Saved.DidAchievement[(int)ResManager.ACName.GOLD100]);
		Do("click ResultMan GoMain");
		Assert.Equal("Scene_MainUI", Engine.LoadedLevel);
		Assert.Equal(170, Saved.UserGold);
	}

	[Fact]
	public void Result_BelowBestShowsBothScoresGold100OnceRestartAndConfirm()
	{
		// A high score above the run keeps 99999 saved with no submit. Across the restart, GOLD100
		// is requested only once.
		Run(d => d.HighScore = 99999);
		for (int i = 0; i < 2; i++)
		{
			Do("frames 20");
			P.m_stat.nGoldGain = 100;
			Die();
			Do("click ReplayMan ExitReplayPanel");
			Assert.True(Shown("Container_Switch1_IsNoBestScore"));
			Assert.Equal(Util.Comma3(P.m_stat.nScore), Text("Label_DynamicText_NormalScoreValue"));
			Assert.Equal("99,999", Text("Label_DynamicText_NomalBestScoreValue"));
			if (i == 0)
				Do("click ResultMan ReStart");
		}
		Assert.Equal("Scene_Game", Engine.LoadedLevel);
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(GOLD100)"));
		Assert.Equal(0, Calls("Android.requestSubmitScore"));
		Assert.Equal(99999, Saved.HighScore);
		Assert.Equal(100, Saved.UserGold);
		Do("click GameMan OnClickResultConfirm");
		Assert.Equal("Scene_MainUI", Engine.LoadedLevel);
	}

	[Fact]
	public void Guide_PagesMoveAndAgreeStartsTheRunAndSavesTheFlag()
	{
		// A new save opens the guide instead of play. From page 2, two forward clicks stop at "3 /
		// 3", so forward on the last page stays there.
		Do("click GUIManager GameStart");
		Assert.True(Shown("Panel_GameGuide"));
		Assert.False(Shown("PanelGame"));
		Assert.False(Bgm.isPlaying);
		Assert.Equal("1 / 3", Text("Label_DynamicText_PageState"));
		Assert.False(Shown("Sprite_Button_Previous"));
		Do("click TutorialMan TutorialForward");
		Assert.Equal("2 / 3", Text("Label_DynamicText_PageState"));
		Assert.True(Shown("Container_Switch1_Page_2") && !Shown("Container_Switch1_Page_1"));
		Assert.True(Shown("Sprite_Button_Previous"));
		Do("click TutorialMan TutorialForward");
		Do("click TutorialMan TutorialForward");
		Assert.Equal("3 / 3", Text("Label_DynamicText_PageState"));
		Assert.True(Shown("Container_Switch2_CurrentPageIsFinalPage"));
		Assert.False(Shown("Sprite_Button_Next"));
		Do("click TutorialMan TutorialBackward");
		Assert.Equal("2 / 3", Text("Label_DynamicText_PageState"));
		Assert.True(Shown("Container_Switch1_Page_2") && !Shown("Container_Switch1_Page_3"));
		Do("click TutorialMan GameStartAgree");
		Assert.False(Shown("Panel_GameGuide"));
		Assert.True(Shown("PanelGame"));
		Assert.True(Bgm.isPlaying);
		Assert.False(Saved.IsFirstGame);
		RunUntil(() => Notice("Go"), 30);
	}

	[Fact]
	public void GetObjectType_NamesEachTablesCodes()
	{
		// Sample codes for each object type; 0 and 200 fall outside every table and give Null.
		Assert.Equal(ResManager.ObjectType.Block, ResManager.GetObjectType(1));
		Assert.Equal(ResManager.ObjectType.Block, ResManager.GetObjectType(6));
		Assert.Equal(ResManager.ObjectType.Gold, ResManager.GetObjectType(61));
		Assert.Equal(ResManager.ObjectType.Potion, ResManager.GetObjectType(42));
		Assert.Equal(ResManager.ObjectType.BuffBox, ResManager.GetObjectType(50));
		Assert.Equal(ResManager.ObjectType.Trap, ResManager.GetObjectType(80));
		for (byte by = 100; by <= 105; by++)
			Assert.Equal(ResManager.ObjectType.FeverLetter, ResManager.GetObjectType(by));
		Assert.Equal(ResManager.ObjectType.Null, ResManager.GetObjectType(0));
		Assert.Equal(ResManager.ObjectType.Null, ResManager.GetObjectType(200));
	}
}
