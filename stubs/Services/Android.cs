// Stand-in for the Android bridge (the Java side of Google Play Games and of billing): every call
// on the current activity is written to the log and kept in Engine.ServiceCalls. Billing
// (requestBuyingCash) answers unpaid, so no cash is added; only the tests may set
// s_bBillingAnswersPaid, and then the purchase is reported back to the IAB_Manager object with
// IncreaseCash, as the billing side would.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal static bool s_bBillingAnswersPaid;
		private string m_strClassName;

		internal AndroidJavaObject(string strClassName)
		{
			m_strClassName = strClassName;
		}

		public void Call(string strMethod, params object[] args)
		{
			Engine.LogServiceCall("Android." + strMethod + "(" + string.Join(", ", args) + ")");
			if (strMethod == "requestBuyingCash" && s_bBillingAnswersPaid)
			{
				GameObject goIAB = GameObject.Find("IAB_Manager");
				if (goIAB != null)
					goIAB.SendMessage("IncreaseCash", args[0].ToString());
			}
		}
	}

	public class AndroidJavaClass
	{
		private string m_strClassName;

		public AndroidJavaClass(string strClassName)
		{
			m_strClassName = strClassName;
		}

		public T GetStatic<T>(string strField) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(m_strClassName + "." + strField);
		}
	}
}
