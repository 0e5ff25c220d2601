/*
 * Serializable save record holding the user's progress, currencies, settings, ownership and
 * booster flags, and guide flags. Its helpers read and write the flat costume table and the
 * costume chosen for each character.
 */
using System;

[Serializable()]
public class SaveDataForm
{
	public byte UserLevel;
	public bool IsFirstLogin;
	public int HighScore;
	public int UserGold;
	public int UserCash;
	
	public byte UsingCharId;
	public int NumberOfChar;
	public int NumberOfBooster;
	public bool PlayBGMSound;
	public bool PlayEffectSound;
	public bool LeftControl;
	public bool RightControl;
	public bool[] OwnCostume;
	public bool[] BoosterVal;	    //boosterval[boostercode]
	public bool IsFirstGame;
	
	// GCM
	public string GCM_RegistrationId;
	public bool bGCM_Registration;
	public bool bSentGCM_RegistrationId;
	
	public int[] UsingCosIds;
	public bool[] DidAchievement;

	public int GamePlayCnt;
	
	public bool IsCostumeGuideShown;
	public bool IsLevelUpGuideShown;
	public bool IsFacebookLoginGuideShown;
	public bool IsBoosterUseGuideShown;
	public bool IsFreeGuideShown;

	//for appRating check
	public int LastRateAppGamePlayCnt;

	//for ScoreInfos
	public ScoreInfo[] ScoresInfos;


	//Methods
	public bool GetOwnCostume (int usingCharId, int usingCosId)
	{

		// Costumes are stored ten per character at index charId * 10 + cosId, so character 2,
		// costume 3 is slot 23; cosId must stay below 10 or characters share slots.
		return OwnCostume[usingCharId * 10 + usingCosId];
	}

	public void SetOwnCostume (int usingCharId, int usingCosId, bool bOwn)
	{
		OwnCostume[usingCharId * 10 + usingCosId] = bOwn;	

	}

	public int GetUsingCosId()
	{
		// A value of -1 means no costume has been picked for the character, and it reads as
		// costume 0.
		return UsingCosIds[UsingCharId] == -1 ? 0 : UsingCosIds[UsingCharId];
	}

	public void SetUsingCosId(int cosId)
	{
		// Writes the slot for the current UsingCharId, so that field must be set first.
		UsingCosIds[UsingCharId] = cosId;
	}
}
