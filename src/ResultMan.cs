/*
 * Fills in the result screen after a run. Start looks up labels, switches and the character
 * animation by name, then plays the idle clip for the current character and costume.
 * SetResultLabel reads the player's last Stat, shows either the new-best or the normal score
 * layout, submits a new best to Google Play Games, queues and submits achievements from the run
 * stats, and saves. GoMain and ReStart both add the run's gold, save and report it, then load
 * their scene.
 */
using UnityEngine;
using System.Collections;
using Toast;

public class ResultMan : MonoBehaviour {
	
	/// <summary>
	/// Static fields keep their values across scene loads until Start assigns them again.
	/// </summary>
	static GameObject m_objBestScore;
	static GameObject m_objNoBestScore;
	static GameObject m_objFBConnection;
	
	static UILabel m_lblDistance;
	static UILabel m_lblGold;

	static UILabel m_lblBestScore;
	static UILabel m_lblNormalScore;
	static UILabel m_lblNomalBestScore;

	exSpriteAnimation m_aniCharIdle;
	
	static Stat m_stat;
	
	/// <summary>
	/// Gold from the last run; only GoMain or ReStart adds it to UserGold, so the save written by
	/// SetResultLabel does not include it.
	/// </summary>
	static int m_nGoldVal;

	static int m_nHighScore;



	//best score effect
	public GameObject objTweenBestScoreMark;
	public GameObject objBestScoreEffect;
	public Transform trfBestScoreEffectTransform;

	public bool isPlayTweenBestScoreMark;

	public GooglePlayGame_Manager m_goGooglePlayGame_Manager;

	
	// Use this for initialization
	void Start ()
	{
		m_objBestScore = GameObject.Find("Container_Switch1_IsBestScore");
		m_objNoBestScore = GameObject.Find("Container_Switch1_IsNoBestScore");
		m_objFBConnection = GameObject.Find("Container_Switch2_FaceBookConnection");
		
		m_lblDistance = GameObject.Find("Label_DynamicText_DistanceValue").gameObject.GetComponent<UILabel>();
		m_lblGold = GameObject.Find("Label_DynamicText_GoldValue").gameObject.GetComponent<UILabel>();
		
		
		m_lblBestScore = GameObject.Find("Label_DynamicText_BestScoreValue").gameObject.GetComponent<UILabel>();
		m_lblNormalScore = GameObject.Find("Label_DynamicText_NormalScoreValue").gameObject.GetComponent<UILabel>();
		m_lblNomalBestScore = GameObject.Find("Label_DynamicText_NomalBestScoreValue").gameObject.GetComponent<UILabel>();

		m_aniCharIdle = GameObject.Find("Texture_Character_ResultAnimation").gameObject.GetComponent<exSpriteAnimation>();
		m_goGooglePlayGame_Manager = GameObject.Find("GooglePlayGame_Manager").GetComponent<GooglePlayGame_Manager>();

		m_objBestScore.SetActive(false);
		m_objNoBestScore.SetActive(false);

		SetCharAnimation();
	}
	
	public void SetResultLabel()
	{
		/***
		 * get last play data from Player
		 ***/
		GameMan.SwitchPanelType("Replay",false);
		
		m_stat = GameMan.m_player.m_stat;
		
		// The shown distance is the stat minus 10; for example, nDistance 1010 gives 1000 and
		// meets the AVOIDALL threshold below.
		int dist = m_stat.nDistance-10;
		m_nGoldVal = m_stat.nGoldGain;
		int score = m_stat.nScore;
		
		
		
		
		//check best score 
		m_nHighScore = ResManager.userData.HighScore;
		// A tie counts as a best score, so the best layout appears and the score is submitted
		// again.
		if (score >= m_nHighScore)
		{
			m_objBestScore.SetActive(true);
			m_objNoBestScore.SetActive(false);
			m_lblBestScore.text = ResManager.Int2String(score);
			ResManager.userData.HighScore = score;
			
			// The flag stops the effect from starting twice if this runs again in the same scene;
			// ReStart clears it.
			if(isPlayTweenBestScoreMark == false)
			{
				isPlayTweenBestScoreMark = true;
				StartCoroutine("PlayBestScoreEffect");
			}

			m_goGooglePlayGame_Manager.SubmitScore(score);

		}	
		else 
		{
			m_objBestScore.SetActive(false);
			m_objNoBestScore.SetActive(true);
			m_lblNormalScore.text = ResManager.Int2String(score);
			m_lblNomalBestScore.text = ResManager.Int2String(m_nHighScore);
		}
		
		// The thresholds are independent, so 1000 gold queues all three gold achievements.
		if(m_nGoldVal >= 100)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.GOLD100);
		if(m_nGoldVal >= 500)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.GOLD500);
		if(m_nGoldVal >= 1000)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.GOLD1000);
		if(m_stat.bAttackedByObstacle == false && dist >= 1000)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.AVOIDALL);
		if(m_stat.bGain180GoldInFeverTime == true)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.FEVERGOLD180);
		if(m_stat.nFeverCnt >= 5)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.FEVER5);
		if(m_stat.nBuffBoxCnt >= 5)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.RANDOMBOX5);
		if(dist <= 100)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.BELOW100);
		// nStarightDown is multiplied by 5 before the test against 150, so a count of 30 or more
		// qualifies.
		if(m_stat.nStarightDown * 5 >= 150)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.ONEWAY150);
		if(score >= 9000 && m_stat.bSelectBooster == false && m_stat.bItemGained == false)
			AchievementMan.ReserveUnlockAchievement(ResManager.ACName.NOITEM9000);
		if(m_stat.bSuperBooster == true)AchievementMan.ReserveUnlockAchievement(ResManager.ACName.BOOSTER4);
		// Sends everything queued above in one call.
		AchievementMan.SubmitReserved();
		
		m_lblDistance.text = ResManager.Int2String(dist)+" m";
		
		m_lblGold.text = "+ " + ResManager.Int2String(m_nGoldVal);
		
		
		// Stores the new high score; the gold total has not changed yet at this point.
		ResManager.WriteSaveData();
	}
	
	
	
	void SetCharAnimation()
	{
		int usingCharId = ResManager.userData.UsingCharId;
		int usingCosId = ResManager.userData.GetUsingCosId();

		// The clip name is built from the ids: character 2 wearing costume 1 plays
		// Char2_1_Idle_HD.
		m_aniCharIdle.Play("Char" + usingCharId + "_" + usingCosId + "_Idle_HD");
	}
	
	
	public void GoMain()
	{
		ResManager.userData.UserGold += m_nGoldVal;
		ResManager.WriteSaveData();
		Toast.Analytics.GameAnalytics.traceMoneyAcquisition("GameResult","1",m_nGoldVal,ResManager.userData.UserLevel);
		Player.g_bIsDie = false;
		Application.LoadLevel("Scene_MainUI");
	}
	
	public void ReStart()
	{
		ResManager.userData.UserGold += m_nGoldVal;
		ResManager.WriteSaveData();
		Toast.Analytics.GameAnalytics.traceMoneyAcquisition("GameResult","1",m_nGoldVal,ResManager.userData.UserLevel);

		isPlayTweenBestScoreMark = false;

		Application.LoadLevel("Scene_Game");
	}

	/// <summary>
	/// Waits 0.2 seconds, spawns the effect under the given transform at unit scale with a fixed
	/// offset, then replays both tweens on the mark from their start.
	/// </summary>
	IEnumerator PlayBestScoreEffect()
	{
		yield return new WaitForSeconds(0.2f);
		
		GameObject effectBestScore = Instantiate(objBestScoreEffect) as GameObject;
		effectBestScore.transform.parent = trfBestScoreEffectTransform;
		effectBestScore.transform.localScale = new Vector3(1f,1f,1f);
		effectBestScore.transform.localPosition = new Vector3(0f,-16f,0);
		
		objTweenBestScoreMark.GetComponent<TweenPosition>().ResetToBeginning();
		objTweenBestScoreMark.GetComponent<TweenScale>().ResetToBeginning();
		objTweenBestScoreMark.GetComponent<TweenPosition>().PlayForward();
		objTweenBestScoreMark.GetComponent<TweenScale>().PlayForward();
	}
}
