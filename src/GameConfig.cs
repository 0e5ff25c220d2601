/*
 * Fixed game constants: UI and play-field sizes, the block grid width, z-depth layers per object
 * type, score and fever values, and the store link, plus a platform check. The static constructor
 * runs before the first use of any member and keeps the screen from sleeping.
 */
using UnityEngine;
/// <summary>
/// 게임에서 고정으로 사용되는 값들을 모아두는 클래스
/// </summary>
public static class GameConfig
{
	public static int nGameUIHeight = 1280;
	public static int nGameUIWidth = 720;
	public static int nGameHeight = 800;  //GameObject height
	public static int nGameWidth = 450;   //GameObject width
	public static int nMaxMapBufferLine = 100000;
	public static int nBlockColCnt = 5;
	/// <summary>
	/// Computed once at type initialisation from the two fields above: 450 / 5 = 90. Changing
	/// either field later does not update the block size.
	/// </summary>
	public static int nBlockSize = nGameWidth / nBlockColCnt;	//90


	public static int zPlayer = 5;
	public static int zBlock = 8;
	public static int zObject = 7;
	public static int zIcicle = -3;
	public static int zGoldGainEffect = -2;
	public static int zBlackTexture = -8;
	public static int zBackground = 10;

	public static int nBaseFeverLine = 121;

	public static string IMG_TYPE_BASE = "1";
	public static string IMG_TYPE_ALBUM = "3";

	public static int nUltimatePower = 10000;


	//Screen Multiply Ratio
	public static float fScreenMultiplyRatio = 0f;

	//click sound
	public static AudioClip acSoundTap;

	//application ID
	public static string GooglePlayStoreURL = "market://details?id=com.briderel.fallinggirlslite_global";


	static GameConfig()
	{
		//sleep 무력화
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public static void Init()
	{

	}
	
	/// <summary>
	/// IAB_ManagerScript uses this check to guard each of its Android Java calls.
	/// </summary>
	public static bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}
	
	public static string GetMarketURL()
	{
		return GameConfig.GooglePlayStoreURL;
	}
}
