/*
 * Tests of the menu's purchase rules, booster toggles, level-ups, shops, settings and notices,
 * each checked on screen, in the save file and in the logged service calls. RestartWith sets the
 * money, levels and flags for each case. Each case is arranged so that one click either takes an
 * exact price or, when short, takes nothing and opens a notice. BackFromRun produces a later menu
 * entry by going through a full run. Prices traced here include 300/500/400/400 gold for the
 * boosters, 3000 and 8000 gold for characters 1 and 2, 300 and 500 gold for the first level-ups
 * and 10 cash for costume 2.
 */
using UnityEngine;
using Xunit;

public class MenuShopTests : GameTest
{
	private void BackFromRun()
	{
		// Unlike MenuFlowTests' Reenter, this passes the first-game guide through StartRun. It
		// also plays a few frames and pauses with OnClickStop before leaving, then runs one more
		// frame before checking the level.
		StartRun();
		Do("frames 5");
		Do("click GameMan OnClickStop");
		Do("click GameMan OnClickPausedMain");
		Do("frames 1");
		Assert.Equal("Scene_MainUI", Application.loadedLevelName);
	}

	private void AssertNotice(string strText)
	{
		Assert.True(Shown("Panel_PopUpWindow_Notice"));
		Assert.Equal(strText, Text("Label_DynamicText_Notice_Message"));
	}

	private static string LastGoldChange()
	{
		// Gold-change labels are created as clones. The last one found is taken as the newest
		// change.
		UILabel[] aLabels = System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.name == "Label_ChangeProcess_Gold(Clone)");
		return aLabels[aLabels.Length - 1].text;
	}

	[Fact]
	public void MenuStart_LaterEntrySubmitsHighScoreInsteadOfLoggingIn()
	{
		RestartWith(d => d.HighScore = 5000);
		BackFromRun();
		// The later entry still shows one login request in total, and submits the saved high score
		// instead.
		Assert.Equal(1, Calls("Android.requestGGPlayLogin"));
		Assert.Equal(1, Calls("Android.requestSubmitScore(5000)"));
		Assert.Equal("5,000", Text("Label_DynamicText_BestScore"));
		Assert.True(Shown("Panel_Tutorial_BoosterUseGuide"));
		Assert.True(Saved.IsBoosterUseGuideShown);
	}

	[Fact]
	public void MenuStart_BoosterLeftOnByUnusualCloseIsRefunded()
	{
		// Boosters left on at start are paid for but unused, so their prices come back. StartDive
		// (500) plus HPUp (400) takes 100 to 1000, and all flags are cleared.
		RestartWith(d => { d.UserGold = 100; d.BoosterVal[1] = true; d.BoosterVal[3] = true; });
		Assert.Equal(1000, Saved.UserGold);
		Assert.DoesNotContain(true, Saved.BoosterVal);
		Assert.Equal("1,000", Text("Label_DynamicText_Price_Gold"));
		Assert.True(Shown("Container_Switch1_StartDive_Off"));
		Assert.False(Shown("Container_Switch1_StartDive_On"));
		// With the flags already cleared, a second start refunds nothing more.
		Start();
		Assert.Equal(1000, Saved.UserGold);
	}

	[Fact]
	public void Characters_SwitchWrapsAndBuyingTakesTheGold()
	{
		RestartWith(d => d.UserGold = 5000);
		// Left from character 0 wraps to character 2, and right from 2 wraps back to 0, so the ids
		// run 0 to 2.
		Do("click GUIManager CharacterChangeLeft");
		Assert.Equal(2, Saved.UsingCharId);
		Assert.True(Shown("Container_Switch1_NonOwnCharacter"));
		Assert.Equal("8,000", Text("Label_DynamicText_Character_Price"));
		Do("click GUIManager CharacterChangeRight");
		Assert.Equal(0, Saved.UsingCharId);
		Assert.True(Shown("Container_Switch1_OwnCharacter"));
		Do("click GUIManager CharacterChangeRight");
		Assert.Equal("3,000", Text("Label_DynamicText_Character_Price"));
		Assert.Equal("450", Text("Label_DynamicText_Value_HP"));
		// For an unowned character this click buys it rather than opening the costume popup: 5000
		// − 3000 = 2000.
		Do("click GUIManager EnterSelectCostumePopUp");
		Assert.True(Shown("Effect_BuyCharacter(Clone)"));
		Assert.True(Shown("Container_Switch1_OwnCharacter"));
		Assert.False(Shown("Panel_PopUpWindow_SelectCostume"));
		SaveDataForm data = Saved;
		Assert.Equal(2000, data.UserGold);
		Assert.True(data.GetOwnCostume(1, 0));
		Assert.Equal("2,000", Text("Label_DynamicText_Price_Gold"));
	}

	[Fact]
	public void Costumes_BuyWithCashThenSelectAndSave()
	{
		RestartWith(d => d.UserCash = 15);
		Do("click GUIManager EnterSelectCostumePopUp");
		Assert.True(Shown("Panel_PopUpWindow_SelectCostume"));
		Assert.Equal("10", Text("Label_DynamicText_CostumePrice_2"));
		// The first click on an unowned costume buys it (15 − 10 = 5 cash) and unlocks
		// BUYCHARACTER, but leaves the worn costume at id 0.
		Do("click SelectCostumeManager Costume2Click");
		Assert.True(Shown("Container_Switch1_SelectCostume_2"));
		Assert.True(Shown("Effect_BuyCostume(Clone)"));
		Assert.Equal("5", Text("Label_DynamicText_Price_Cash"));
		SaveDataForm data = Saved;
		Assert.Equal(5, data.UserCash);
		Assert.True(data.GetOwnCostume(0, 1));
		Assert.Equal(0, data.UsingCosIds[0]);
		Assert.True(data.DidAchievement[(int)ResManager.ACName.BUYCHARACTER]);
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(BUYCHARACTER)"));
		// The second click on the now-owned costume selects id 1 and closes the popup without
		// charging again.
		Do("click SelectCostumeManager Costume2Click");
		Assert.False(Shown("Panel_PopUpWindow_SelectCostume"));
		Assert.Equal(1, Saved.UsingCosIds[0]);
		Assert.Equal(5, Saved.UserCash);
		Do("click GUIManager EnterSelectCostumePopUp");
		// Costume 1 is already owned, so it selects id 0 at no cost.
		Do("click SelectCostumeManager Costume1Click");
		Assert.Equal(0, Saved.UsingCosIds[0]);
		Assert.False(Shown("Panel_PopUpWindow_SelectCostume"));
	}

	[Fact]
	public void Boosters_EachTogglePaysAndRefundsItsPrice()
	{
		RestartWith(d => d.UserGold = 2000);
		string[] aClicks = { "PowerUpClick", "StartDiveClick", "ShieldClick", "HpUpClick" };
		string[] aNames = { "PowerUp", "StartDive", "Shield", "HPUp" };
		// All four cost 1600 together, so 2000 falls to 400 (checked at 1178).
		int[] aPrices = { 300, 500, 400, 400 };
		int nGold = 2000;
		Assert.True(Shown("Container_Switch1_NoSelectBooster"));
		for (int i = 0; i < 4; i++)
		{
			Do("click GUIManager " + aClicks[i]);
			nGold -= aPrices[i];
			Assert.Equal(nGold, Saved.UserGold);
			Assert.True(Saved.BoosterVal[i]);
			Assert.True(Shown("Container_Switch1_" + aNames[i] + "_On"));
			// The change label shows the signed price, and these values have no separator.
			Assert.Equal("-" + aPrices[i], LastGoldChange());
			Assert.True(Shown("Container_Switch1_SelectBooster"));
			// The name and description always follow the booster clicked last.
			Assert.Equal(Localization.Localize("Booster_" + aNames[i] + "_Name"), Text("Label_DynamicText_BoosterName"));
			Assert.Equal(Localization.Localize("Booster_" + aNames[i] + "_Desc"), Text("Label_DynamicText_BoosterDescription"));
		}
		Assert.Equal("400", Text("Label_DynamicText_Price_Gold"));
		// Turning them off in the same order refunds each price: 400, 700, 1200, 1600, 2000.
		for (int i = 0; i < 4; i++)
		{
			Do("click GUIManager " + aClicks[i]);
			nGold += aPrices[i];
			Assert.Equal(nGold, Saved.UserGold);
			Assert.False(Saved.BoosterVal[i]);
			Assert.Equal("+" + aPrices[i], LastGoldChange());
			Assert.True(Shown("Container_Switch1_" + aNames[i] + "_Off"));
			Assert.False(Shown("Container_Switch1_" + aNames[i] + "_On"));
		}
		Assert.True(Shown("Container_Switch1_NoSelectBooster"));
		Assert.Equal("2,000", Text("Label_DynamicText_Price_Gold"));
	}

	[Fact]
	public void LevelUp_PaysTheCostRaisesTheLevelAndUnlocksLevel2Once()
	{
		RestartWith(d => d.UserGold = 1000);
		Do("click GUIManager EnterLevelUpPopUp");
		Assert.Equal("1", Text("Label_DynamicText_CurrentLevel"));
		Assert.Equal("2", Text("Label_DynamicText_NextLevel"));
		Assert.Equal("300", Text("Label_DynamicText_LevelUp_Price"));
		string strHP = Text("Label_DynamicText_Value_HP");
		Do("click LevelUpManager LevelUpButtonClick");
		// Level 1 to 2 costs 300 and level 2 to 3 costs 500, so 1000 becomes 700 and then 200.
		Assert.Equal(1000 - 300, Saved.UserGold);
		Assert.Equal(2, Saved.UserLevel);
		Assert.Equal("2", Text("Label_DyamicText_Level"));
		Assert.Equal("2", Text("Label_DynamicText_CurrentLevel"));
		Assert.Equal("500", Text("Label_DynamicText_LevelUp_Price"));
		Assert.NotEqual(strHP, Text("Label_DynamicText_Value_HP"));
		Assert.True(Shown("Effect_LevelUp(Clone)"));
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(LEVEL2)"));
		Assert.True(Saved.DidAchievement[(int)ResManager.ACName.LEVEL2]);
		Do("click LevelUpManager LevelUpButtonClick");
		Assert.Equal(200, Saved.UserGold);
		Assert.Equal(3, Saved.UserLevel);
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(LEVEL2)"));
		// No other achievement is unlocked, for example none at level 3.
		Assert.Equal(1, Calls("Android.requestUnlockAchievement"));
		// At 200 gold the next level-up cannot be paid. The popup closes behind a go-to-gold-shop
		// notice, and nothing is taken.
		Do("click LevelUpManager LevelUpButtonClick");
		AssertNotice(Localization.Localize("Notice_GoShop_Gold"));
		Assert.False(Shown("Panel_PopUpWindow_LevelUp"));
		Assert.Equal(200, Saved.UserGold);
		Assert.Equal(3, Saved.UserLevel);
		// The exit click still runs without error after the popup has closed.
		Do("click LevelUpManager LevelUpExitClick");
	}

	[Fact]
	public void Shop_GoldPacksAreBoughtWithCash()
	{
		// Gold starts at 0 here, since buying the 1100-gold pack leaves exactly 1100. Slot 2 costs
		// 10 of the 12 cash.
		RestartWith(d => d.UserCash = 12);
		Do("click GUIManager EnterGoldShop");
		Assert.True(Shown("Container_Switch1_GoldShop"));
		Assert.False(Shown("Container_Switch1_CashShop"));
		Assert.Equal("1,100", Text("Label_DynamicText_Count_Gold_2"));
		Assert.Equal("10", Text("Label_DynamicText_Price_Gold_2"));
		Do("click ShopManager GoldShopSlot2");
		SaveDataForm data = Saved;
		Assert.Equal(1100, data.UserGold);
		Assert.Equal(2, data.UserCash);
		Assert.Equal("1,100", Text("Label_DynamicText_Price_Gold"));
		Assert.Equal("2", Text("Label_DynamicText_Price_Cash"));
		// With 2 cash left, slot 1 is refused with an OK-only notice, and neither amount changes.
		Do("click ShopManager GoldShopSlot1");
		AssertNotice(Localization.Localize("Notice_NoCash"));
		Assert.True(Shown("Container_Switch1_OK"));
		Assert.Equal(1100, Saved.UserGold);
		Assert.Equal(2, Saved.UserCash);
		Do("click NoticeManager NoticeConfirmClick");
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
		Do("click ShopManager ShopExitClick");
		Assert.False(Shown("Panel_PopUpWindow_Shop"));
	}

	[Fact]
	public void Shop_CashPacksGoToBillingAndAreAddedWhenPaid()
	{
		RestartWith(d => d.UserCash = 3);
		Do("click GUIManager EnterCashShop");
		Assert.True(Shown("Container_Switch1_CashShop"));
		Assert.False(Shown("Container_Switch1_GoldShop"));
		Assert.Equal("48", Text("Label_DynamicText_Count_Cash_3"));
		// The cash pack only sends a billing request with the slot, product and price. An unpaid
		// answer adds nothing.
		Do("click ShopManager CashShopSlot3");
		Assert.Equal(1, Calls("Android.requestBuyingCash(8, cash_048, 3.99)"));
		Assert.Equal(3, Saved.UserCash);
		Assert.Equal("3", Text("Label_DynamicText_Price_Cash"));
		// GameTest.Start resets this flag at every start. Once it is set, the same pack adds 48
		// cash: 3 + 48 = 51.
		AndroidJavaObject.s_bBillingAnswersPaid = true;
		Do("click ShopManager CashShopSlot3");
		Assert.Equal(51, Saved.UserCash);
		Assert.Equal("51", Text("Label_DynamicText_Price_Cash"));
		Do("click ShopManager GoldShopMenuClick");
		Assert.True(Shown("Container_Switch1_GoldShop"));
		Assert.False(Shown("Container_Switch1_CashShop"));
	}

	[Fact]
	public void Settings_EachSwitchShowsItsWidgetAppliesAndSaves()
	{
		Do("click GUIManager EnterSettingPopUp");
		Assert.True(Shown("Container_Switch1_Control_Both"));
		Do("click SettingManager SettingGameCtrlLeftClick");
		Assert.True(Shown("Container_Switch1_Control_Left"));
		Assert.False(Shown("Container_Switch1_Control_Both"));
		Assert.True(Saved.LeftControl && !Saved.RightControl);
		Do("click SettingManager SettingGameCtrlRightClick");
		Assert.True(Shown("Container_Switch1_Control_Right"));
		Assert.False(Shown("Container_Switch1_Control_Left"));
		Assert.True(!Saved.LeftControl && Saved.RightControl);
		Do("click SettingManager SettingGameCtrlBothClick");
		Assert.True(Shown("Container_Switch1_Control_Both"));
		Assert.True(Saved.LeftControl && Saved.RightControl);

		// The menu music plays from GUIManager's AudioSource; the switch stops and restarts it.
		AudioSource bgm = GameObject.Find("GUIManager").GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying);
		Do("click SettingManager SettingBGMOffClick");
		Assert.False(bgm.isPlaying);
		Assert.True(Shown("Container_Switch1_BGM_Off"));
		Assert.False(Saved.PlayBGMSound);
		Do("click SettingManager SettingBGMOnClick");
		Assert.True(bgm.isPlaying);
		Assert.True(Shown("Container_Switch1_BGM_On"));
		Assert.True(Saved.PlayBGMSound);

		// The effects switch is checked through a button's tap-sound volume, which goes to 0 and
		// back to 1.
		UIPlaySound tap = GameObject.Find("Sprite_Button_GameStart").GetComponent<UIPlaySound>();
		Do("click SettingManager SettingSFXOffClick");
		Assert.Equal(0f, tap.volume);
		Assert.True(Shown("Container_Switch1_SFX_Off"));
		Assert.False(Saved.PlayEffectSound);
		Do("click SettingManager SettingSFXOnClick");
		Assert.Equal(1f, tap.volume);
		Assert.True(Shown("Container_Switch1_SFX_On"));
		Assert.True(Saved.PlayEffectSound);

		// The same click opens and closes the language popup.
		Do("click SettingManager SwitchSelectLanguage");
		Assert.True(Shown("Panel_PopUpWindow_Setting_LanguageChange"));
		Do("click SettingManager SwitchSelectLanguage");
		Assert.False(Shown("Panel_PopUpWindow_Setting_LanguageChange"));
		Do("click SettingManager SettingExitClick");
		Assert.False(Shown("Panel_PopUpWindow_Setting"));
	}

	[Fact]
	public void Notices_QuitNoticeQuitsOrCloses()
	{
		// Both No and the exit button close the quit notice without asking the program to quit.
		foreach (string strClose in new string[] { "NoticeNoClick", "NoticeExitClick" })
		{
			Do("key Escape");
			AssertNotice(Localization.Localize("Notice_Quit"));
			Do("click NoticeManager " + strClose);
			Assert.False(Shown("Panel_PopUpWindow_Notice"));
		}
		Assert.False(Engine.QuitRequested);
		Do("key Escape");
		Do("click NoticeManager NoticeYesClick");
		Assert.True(Engine.QuitRequested);
		Assert.Equal(1, Calls("Application.Quit"));
	}

	[Fact]
	public void Notices_RateAppOnALaterEntryOpensTheMarket()
	{
		// With the guide already marked as shown, a high score of 9000 opens the rate-app notice
		// on the later entry.
		RestartWith(d => { d.HighScore = 9000; d.IsBoosterUseGuideShown = true; });
		BackFromRun();
		AssertNotice(Localization.Localize("Notice_GameReviewGuide"));
		Assert.Equal(1, Saved.LastRateAppGamePlayCnt);
		Do("click NoticeManager NoticeYesClick");
		Assert.Equal(1, Calls("Application.OpenURL " + GameConfig.GetMarketURL()));
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
		// After the market link is opened the mark becomes -1, and the next return shows no
		// notice.
		Assert.Equal(-1, Saved.LastRateAppGamePlayCnt);
		BackFromRun();
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
	}

	[Fact]
	public void Notices_NoCharacterNoticeBuysItOrOffersTheGoldShop()
	{
		// Character 1 costs 3000, leaving 500. Character 2's 8000 is then out of reach, so Yes
		// leads to a yes/no gold-shop notice instead.
		RestartWith(d => d.UserGold = 3500);
		Do("click GUIManager CharacterChangeRight");
		Do("click GUIManager GameStart");
		AssertNotice(Localization.Localize("Notice_NoHaveCharacterPlay"));
		Do("click NoticeManager NoticeYesClick");
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
		Assert.True(Saved.GetOwnCostume(1, 0));
		Assert.Equal(500, Saved.UserGold);
		Do("click GUIManager CharacterChangeRight");
		Do("click GUIManager GameStart");
		Do("click NoticeManager NoticeYesClick");
		AssertNotice(Localization.Localize("Notice_GoShop_Gold"));
		Assert.True(Shown("Container_Switch1_YesOrNo"));
		Assert.False(Saved.GetOwnCostume(2, 0));
		Assert.Equal(500, Saved.UserGold);
		Do("click NoticeManager NoticeYesClick");
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
		Assert.True(Shown("Container_Switch1_GoldShop"));
	}

	[Fact]
	public void Rules_ShortOfGoldForABoosterOrOfMoneyForABuyTakesNothing()
	{
		RestartWith(d => { d.UserGold = 450; d.UserCash = 15; });
		// StartDive costs 500, which is more than the 450 held, so its switch stays off.
		Do("click GUIManager StartDiveClick");
		AssertNotice(Localization.Localize("Notice_GoShop_Gold"));
		Assert.True(Shown("Container_Switch1_StartDive_Off"));
		Assert.False(Saved.BoosterVal[1]);
		Assert.Equal(450, Saved.UserGold);
		Do("click NoticeManager NoticeNoClick");
		// PowerUp goes on (450 to 150), off again (back to 450) and on again (150), so the 400
		// Shield is refused.
		Do("click GUIManager PowerUpClick");
		Assert.Equal(150, Saved.UserGold);
		Do("click GUIManager PowerUpClick");
		Assert.Equal(450, Saved.UserGold);
		Do("click GUIManager PowerUpClick");
		Do("click GUIManager ShieldClick");
		AssertNotice(Localization.Localize("Notice_GoShop_Gold"));
		Assert.Equal(150, Saved.UserGold);
		Do("click NoticeManager NoticeYesClick");
		Assert.True(Shown("Container_Switch1_GoldShop"));
		Do("click ShopManager ShopExitClick");

		// Character 1's 3000 is more than 150, so no buy takes place.
		Do("click GUIManager CharacterChangeRight");
		Do("click GUIManager EnterSelectCostumePopUp");
		AssertNotice(Localization.Localize("Notice_GoShop_Gold"));
		Assert.False(Saved.GetOwnCostume(1, 0));
		Assert.Equal(150, Saved.UserGold);
		Do("click NoticeManager NoticeNoClick");

		Do("click GUIManager CharacterChangeLeft");
		Do("click GUIManager EnterSelectCostumePopUp");
		// Costume 3 costs more than the 15 cash held. The popup closes behind a cash-shop notice,
		// and no achievement is unlocked.
		Do("click SelectCostumeManager Costume3Click");
		AssertNotice(Localization.Localize("Notice_GoShop_Cash"));
		Assert.False(Shown("Panel_PopUpWindow_SelectCostume"));
		Assert.False(Saved.GetOwnCostume(0, 2));
		Assert.Equal(15, Saved.UserCash);
		Assert.Equal(0, Calls("Android.requestUnlockAchievement"));
		Do("click NoticeManager NoticeYesClick");
		Assert.True(Shown("Container_Switch1_CashShop"));
		Assert.False(Shown("Panel_PopUpWindow_Notice"));
	}

	[Fact]
	public void Rules_MaxLevelShowsTheMaxWidgetAndStops()
	{
		// From level 49, one level-up costs 9900 and reaches the maximum of 50. Further clicks
		// take no gold and unlock LEVEL50 only once.
		RestartWith(d => { d.UserLevel = 49; d.UserGold = 20000; });
		Do("click GUIManager EnterLevelUpPopUp");
		Assert.True(Shown("Container_Switch1_NoMaxLevel"));
		Do("click LevelUpManager LevelUpButtonClick");
		int nGold = 20000 - 9900;
		Assert.Equal(nGold, Saved.UserGold);
		Assert.Equal(50, Saved.UserLevel);
		Assert.True(Shown("Container_Switch1_MaxLevel"));
		Assert.False(Shown("Container_Switch1_NoMaxLevel"));
		Assert.Equal("50", Text("Label_DynamicText_MaxLevel"));
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(LEVEL50)"));
		Do("click LevelUpManager LevelUpButtonClick");
		Assert.Equal(nGold, Saved.UserGold);
		Assert.Equal(50, Saved.UserLevel);
		Assert.True(Shown("Container_Switch1_MaxLevel"));
		Assert.Equal("50", Text("Label_DyamicText_Level"));
		Assert.Equal(1, Calls("Android.requestUnlockAchievement(LEVEL50)"));
	}
}
