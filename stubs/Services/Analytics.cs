// Stand-in for the Toast analytics service: every trace call is written to the log.
namespace Toast.Analytics
{
	public static class GameAnalytics
	{
		public static void traceMoneyConsumption(string strItem, string strType, double dAmount, int nLevel)
		{
			UnityEngine.Engine.LogServiceCall("GameAnalytics.traceMoneyConsumption " + strItem + " " + strType + " " + dAmount + " " + nLevel);
		}

		public static void traceMoneyAcquisition(string strItem, string strType, double dAmount, int nLevel)
		{
			UnityEngine.Engine.LogServiceCall("GameAnalytics.traceMoneyAcquisition " + strItem + " " + strType + " " + dAmount + " " + nLevel);
		}

		public static void tracePurchase(string strItem, double dPrice, double dLocalPrice, string strCurrency, int nLevel)
		{
			UnityEngine.Engine.LogServiceCall("GameAnalytics.tracePurchase " + strItem + " " + dPrice + " " + strCurrency + " " + nLevel);
		}

		public static void traceLevelUp(int nLevel)
		{
			UnityEngine.Engine.LogServiceCall("GameAnalytics.traceLevelUp " + nLevel);
		}
	}
}
