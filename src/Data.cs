/*
 * Static run-wide state: the selected character code and the booster bonuses for the current run.
 * InitBoosterData zeroes four bonus fields. Then, for each of the four purchase flags in
 * ResManager.userData.BoosterVal that is set, it reports the gold spent to analytics and copies
 * one bonus from the BoosterInfo at the same index. Clear resets every booster field, and
 * ReplayMan calls it right after clearing the flags, both when a run continues and when it ends.
 */
using UnityEngine;

// 전역으로 쓰이는 데이터들을 보관하는 클래스
public static class Data{
	public static int nSelectedCharCode = 0;

	public static class Booster
	{
		public static int StartDiveLine;
		
		public static int ShieldCount;
		public static int IncMaxHP;
		
		public static int IncAttackPower;
		public static float IncBuffTime;
		public static int IncFeverLine;

		public static bool FeverLetterAppearPropUp;

		public static int GoldGainMultiply;

		public static bool NoPoisonPotion;

		public static bool DiveWithMagnetic;
		/// <summary>
		/// Only StartDiveLine, ShieldCount, IncMaxHP and IncAttackPower are reset here; the other
		/// six fields keep their values until Clear runs.
		/// </summary>
		public static void InitBoosterData()
		{
			int nInitVal = 0;
			ShieldCount = nInitVal;
			IncAttackPower = nInitVal;
			IncMaxHP = nInitVal;
			StartDiveLine = nInitVal;

			// The flag index and the booster index are the same. Slot 0 supplies attack power,
			// slot 1 the start dive distance, slot 2 shields and slot 3 max HP, so BoosterVal must
			// hold at least four entries.
			if ( ResManager.userData.BoosterVal[0] )
			{

				Toast.Analytics.GameAnalytics.traceMoneyConsumption("Booster_PowerUp", "1", ResManager.GetBoosterInfo(0).ReqBoosterGold, ResManager.userData.UserLevel);
				IncAttackPower = ResManager.GetBoosterInfo(0).IncAttackPower;
			}
			if ( ResManager.userData.BoosterVal[1] )
			{

				Toast.Analytics.GameAnalytics.traceMoneyConsumption("Booster_StartDive", "1", ResManager.GetBoosterInfo(1).ReqBoosterGold, ResManager.userData.UserLevel);
				StartDiveLine = ResManager.GetBoosterInfo(1).StartDiveDistance;
			}
			if ( ResManager.userData.BoosterVal[2] )
			{

				Toast.Analytics.GameAnalytics.traceMoneyConsumption("Booster_Shield", "1", ResManager.GetBoosterInfo(2).ReqBoosterGold, ResManager.userData.UserLevel);
				ShieldCount = ResManager.GetBoosterInfo(2).ShieldCount;
			}
			if ( ResManager.userData.BoosterVal[3] )
			{

				Toast.Analytics.GameAnalytics.traceMoneyConsumption("Booster_IncMaxHP", "1", ResManager.GetBoosterInfo(3).ReqBoosterGold, ResManager.userData.UserLevel);
				IncMaxHP = ResManager.GetBoosterInfo(3).IncMaxHP;
			}
		}
		public static void Clear()
		{
			StartDiveLine=0;
			
			ShieldCount=0;
			IncMaxHP=0;
			IncAttackPower=0;
			IncFeverLine=0;
			IncBuffTime=0;
			FeverLetterAppearPropUp=false;

			GoldGainMultiply=0;
			NoPoisonPotion=false;
			
			DiveWithMagnetic=false;
		}
	}
}
