using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 업적을 예약해 두었다가 한번에 구글 플레이로 보내는 클래스
/// </summary>
public static class AchievementMan
{
	private static List<ResManager.ACName> m_lReserved = new List<ResManager.ACName>();

	/// <summary>
	/// Remembers the achievement once; one already unlocked in the save is not reserved again.
	/// </summary>
	public static void ReserveUnlockAchievement(ResManager.ACName acName)
	{
		if (m_lReserved.Contains(acName) || ResManager.userData.DidAchievement[(int)acName])
			return;

		m_lReserved.Add(acName);
	}

	/// <summary>
	/// Unlocks every reserved achievement through the GooglePlayGame_Manager of the scene, marks it
	/// in the save and saves.
	/// </summary>
	public static void SubmitReserved()
	{
		if (m_lReserved.Count == 0)
			return;

		GooglePlayGame_Manager gm = GameObject.Find("GooglePlayGame_Manager").GetComponent<GooglePlayGame_Manager>();

		foreach (ResManager.ACName acName in m_lReserved)
		{
			gm.UnlockAchievement(acName.ToString());
			ResManager.userData.DidAchievement[(int)acName] = true;
		}

		m_lReserved.Clear();
		ResManager.WriteSaveData();
	}
}
