/*
 * Tests of the main menu's flow, each driven through typed host commands, with every command also
 * checked for script errors. Reenter reaches a later menu entry by starting a run and leaving it
 * from the pause menu. The first entry after a start opens no guide, so the guide and notice
 * checks all go through Reenter. RestartWith edits the saved file to set play counts, scores and
 * money around the levels that open each guide. The checks read the labels and panels on screen,
 * the logged service calls and the save file on disk.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class MenuFlowTests : GameTest
{
	/// <summary>
	/// Opened keeps this array's order, so if two of these were open at once both names would
	/// appear, comma-joined, in this order.
	/// </summary>
	private static readonly string[] s_aTutorials = { "Panel_Tutorial_BoosterUseGuide", "Panel_Tutorial_LevelUpGuide", "Panel_Tutorial_FreeGuide", "Panel_Tutorial_CostumeGuide", "Panel_PopUpWindow_Notice" };

	/// <summary>A later menu entry through the game's own way back: a run started and left from the pause menu.</summary>
	private void Reenter()
	{
		// Each level is checked straight after its click. A start that a notice blocks, such as
		// one with an unowned character, fails here and not later.
		Do("click GUIManager GameStart");
		Assert.Equal("Scene_Game", Engine.LoadedLevel);
		Do("click GameMan OnClickPausedMain");
		Assert.Equal("Scene_MainUI", Engine.LoadedLevel);
	}

	private static string Opened()
	{
		// Gives an empty string when none of the panels exist, and a single name when exactly one
		// is open.
		return string.Join(",", Array.FindAll(s_aTutorials, Shown));
	}

	[Fact]
	public void BackKey_WithNothingOpenOpensTheQuitNoticeAndClosesIt()
	{
		// With nothing open, the first Escape is expected to open the quit notice with its yes/no
		// switch. The second Escape only closes it and leaves Panel_Main.
		Do("key Escape");
		Assert.True(Shown("Panel_PopUpWindow_Notice"));
		Assert.Equal("Do you want to quit the game?", Text("Label_DynamicText_Notice_Message"));
		Assert.True(Shown("Container_Switch1_YesOrNo"));
		Do("key Escape");
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
		Assert.True(Shown("Panel_Main"));
	}

	[Fact]
	public void BackKey_ClosesOpenPanelsNewestFirstThenOffersToQuit()
	{
		Reenter();
		Assert.True(Shown("Panel_Tutorial_BoosterUseGuide"));
		Do("click GUIManager EnterSettingPopUp");
		Do("click GUIManager EnterLevelUpPopUp");
		Do("click GUIManager EnterGooglePlayGame");
		Do("click GUIManager EnterGoldShop");
		Do("click ShopManager GoldShopSlot1");
		// Newest first, the reverse of the clicks above, with the guide that Reenter opened at the
		// bottom. GoldShopSlot1 adds the notice on top of the shop.
		string[] aStack = { "Panel_PopUpWindow_Notice", "Panel_PopUpWindow_Shop", "Panel_PopUpWindow_GooglePlayMenu", "Panel_PopUpWindow_LevelUp", "Panel_PopUpWindow_Setting", "Panel_Tutorial_BoosterUseGuide" };
		Assert.True(Array.TrueForAll(aStack, Shown));
		// After the i-th Escape only the entries past index i may remain. For example, i = 0
		// removes just the notice, and i = 2 leaves LevelUp, Setting and the guide.
		for (int i = 0; i < aStack.Length; i++)
		{
			Do("key Escape");
			for (int j = 0; j < aStack.Length; j++)
				Assert.Equal(j > i, Shown(aStack[j]));
		}
		// Once the stack is empty, one more Escape offers to quit rather than closing the main
		// panel.
		Do("key Escape");
		Assert.Equal("Do you want to quit the game?", Text("Label_DynamicText_Notice_Message"));
		Assert.True(Shown("Panel_Main"));
	}

	[Fact]
	public void GooglePlay_PanelCallsLeaderboardAndAchievementsAndCloses()
	{
		Do("click GUIManager EnterGooglePlayGame");
		Assert.True(Shown("Panel_PopUpWindow_GooglePlayMenu"));
		Do("click GooglePlayGame_Manager OpenLeaderBoard");
		Do("click GooglePlayGame_Manager OpenAchievement");
		// The trailing "(" keeps a longer call name that starts the same way out of the count.
		Assert.Equal(1, Calls("Android.openLeaderboard("));
		Assert.Equal(1, Calls("Android.openAchievement("));
		Do("click GooglePlayGame_Manager CloseClick");
		Assert.False(Shown("Panel_PopUpWindow_GooglePlayMenu"));
	}

	[Fact]
	public void FreeGold_ShowsTheOfferWall()
	{
		Do("click GUIManager FreeGoldMenuEnter");
		Assert.Equal(1, Calls("Tapjoy.ShowOfferWall"));
	}

	[Fact]
	public void LoginReward_LabelsShowTheRewardAndButtonsRun()
	{
		// Plain ToString, so the labels are expected to show these amounts without thousands
		// separators.
		Assert.Equal(ResManager.LOGINREWARDGOLD.ToString(), Text("Label_DynamicText_LoginReward_GoldPrice_NoFBConn"));
		Assert.Equal(ResManager.LOGINREWARDCASH.ToString(), Text("Label_DynamicText_LoginReward_CashPrice_NoFBConn"));
		// Each button is only checked to run without a script error and to leave the menu in
		// place.
		Do("click Container_LoginReward_NoFBConn TryFBConnectClick");
		Do("click Container_LoginReward_NoFBConn FBNonConnectExitClick");
		Assert.True(Shown("Panel_Main"));
	}

	[Fact]
	public void GameStart_NeedsAnOwnedCharacterAndCostumeElseCountsThePlayAndLoadsTheRun()
	{
		// Stepping right from the starting character reaches one the new save does not own. The
		// start is refused with no load and no counted play.
		Do("click GUIManager CharacterChangeRight");
		Do("click GUIManager GameStart");
		Assert.Equal("You don't have this character yet. Buy it now?", Text("Label_DynamicText_Notice_Message"));
		Assert.Equal("Scene_MainUI", Engine.LoadedLevel);
		Assert.Equal(0, Saved.GamePlayCnt);
		// Character 0 with costume id 2 is also expected to stop the start with a notice.
		RestartWith(d => { d.UsingCharId = 0; d.UsingCosIds[0] = 2; });
		Do("click GUIManager GameStart");
		Assert.True(Shown("Panel_PopUpWindow_Notice"));
		Assert.Equal("Scene_MainUI", Engine.LoadedLevel);
		RestartWith(d => d.UsingCosIds[0] = 0);
		Do("click GUIManager GameStart");
		Assert.Equal("Scene_Game", Engine.LoadedLevel);
		// The play is counted and saved by the time the run's level is loaded.
		Assert.Equal(1, Saved.GamePlayCnt);
	}

	[Fact]
	public void MenuTutorial_OpensOnALaterEntrySavesItsFlagAndCloses()
	{
		Assert.Equal("", Opened());
		Reenter();
		Assert.Equal("Panel_Tutorial_BoosterUseGuide", Opened());
		// The flag is already saved while the guide is still open, so it is set before the close.
		Assert.True(Saved.IsBoosterUseGuideShown);
		Do("click TutorialManager CloseTutorial");
		Assert.Equal("", Opened());
		Reenter();
		Assert.Equal("", Opened());
	}

	[Fact]
	public void MenuTutorials_OneALaterEntryInTheirOrderAndTheRightButtonClosesEach()
	{
		// These values reach every guide; MenuTutorials_StayClosedJustBelowTheirThresholds uses
		// values just under them.
		RestartWith(d => { d.GamePlayCnt = 5; d.HighScore = 8000; d.UserGold = 500; });
		Assert.Equal("", Opened());
		// One panel per Reenter in this order; the final "" means a sixth entry opens nothing.
		string[] aOrder = { "Panel_Tutorial_BoosterUseGuide", "Panel_PopUpWindow_Notice", "Panel_Tutorial_LevelUpGuide", "Panel_Tutorial_FreeGuide", "Panel_Tutorial_CostumeGuide", "" };
		// Where no closing click is given, the panel is left open. The next entry's check still
		// expects only its own panel.
		string[] aClose = { null, null, "GUIManager EnterLevelUpPopUp", "GUIManager FreeGoldMenuEnter", "GUIManager EnterSelectCostumePopUp", null };
		for (int i = 0; i < aOrder.Length; i++)
		{
			Reenter();
			Assert.Equal(aOrder[i], Opened());
			// Entry 1 is the rate-app notice, shown through the shared notice panel.
			if (i == 1)
				Assert.StartsWith("Enjoying the game?", Text("Label_DynamicText_Notice_Message"));
			if (aClose[i] != null)
			{
				Do("click " + aClose[i]);
				Assert.False(Shown(aOrder[i]));
			}
		}
		SaveDataForm data = Saved;
		Assert.True(data.IsBoosterUseGuideShown && data.IsLevelUpGuideShown && data.IsFreeGuideShown && data.IsCostumeGuideShown);
		Assert.Equal(1, data.LastRateAppGamePlayCnt);
	}

	[Fact]
	public void MenuTutorials_StayClosedJustBelowTheirThresholds()
	{
		// RestartWith edits the file as last saved, so each change below builds on the earlier
		// ones. For example, the booster guide stays marked as shown in all three cases.
		RestartWith(d => { d.IsBoosterUseGuideShown = true; d.HighScore = 7999; d.GamePlayCnt = 1; d.UserGold = 500; d.UserCash = 9; });
		Reenter();
		Assert.Equal("", Opened());
		// HighScore now reaches 8000, but LastRateAppGamePlayCnt -1, the value saved after the
		// market link is opened, keeps the rate notice shut.
		RestartWith(d => { d.HighScore = 8000; d.LastRateAppGamePlayCnt = -1; d.UserGold = 499; d.UserCash = 4; });
		Reenter();
		Assert.Equal("", Opened());
		RestartWith(d => { d.GamePlayCnt = 5; d.UserGold = 500; d.UserLevel = 2; d.UserCash = 5; });
		Reenter();
		Assert.Equal("", Opened());
	}

	[Fact]
	public void SaveData_MenuChangesSurviveANewStart()
	{
		// Enough gold and cash for one level-up and one costume purchase.
		RestartWith(d => { d.UserGold = 100000; d.UserCash = 30; });
		Reenter();
		Do("click GUIManager EnterLevelUpPopUp");
		Do("click LevelUpManager LevelUpButtonClick");
		Do("click LevelUpManager LevelUpExitClick");
		Do("click GUIManager EnterSelectCostumePopUp");
		// The first click buys costume 2 (cash 30 to 20) and the second selects it, which gives
		// UsingCosIds[0] = 1.
		Do("click SelectCostumeManager Costume2Click");
		Do("click SelectCostumeManager Costume2Click");
		// On the unowned character 1, the costume button buys the character instead of opening the
		// popup.
		Do("click GUIManager CharacterChangeRight");
		Do("click GUIManager EnterSelectCostumePopUp");
		Do("click GUIManager EnterSettingPopUp");
		Do("click SettingManager SettingGameCtrlLeftClick");
		Do("click SettingManager SettingBGMOffClick");
		Do("click SettingManager SettingSFXOffClick");
		SaveDataForm data = Saved;
		Assert.Equal(2, data.UserLevel);
		Assert.Equal(1, data.UsingCharId);
		Assert.True(data.GetOwnCostume(1, 0) && data.GetOwnCostume(0, 1) && data.DidAchievement[(int)ResManager.ACName.LEVEL2]);
		Assert.Equal(1, data.UsingCosIds[0]);
		// GamePlayCnt is 1 from the single run started by Reenter.
		Assert.True(data.GamePlayCnt == 1 && data.IsBoosterUseGuideShown);
		Assert.Equal(20, data.UserCash);
		Assert.False(data.PlayBGMSound || data.PlayEffectSound || data.RightControl);
		string strBefore = JsonConvert.SerializeObject(data);
		Start();
		// A new start must leave the save byte-for-byte as it was, and must rebuild the labels and
		// switches from it.
		Assert.Equal(strBefore, JsonConvert.SerializeObject(Saved));
		Assert.Equal("2", Text("Label_DyamicText_Level"));
		Assert.Equal(Util.Comma3(data.UserGold), Text("Label_DynamicText_Price_Gold"));
		Assert.True(Shown("Container_Switch1_OwnCharacter"));
		Do("click GUIManager EnterSettingPopUp");
		Assert.True(Shown("Container_Switch1_Control_Left") && Shown("Container_Switch1_BGM_Off") && Shown("Container_Switch1_SFX_Off"));
	}
}
