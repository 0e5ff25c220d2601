/*
 * Runs the level-up panel. Start finds its labels and two switchable containers by scene name,
 * fills the texts and shows either the level-up or the max-level container. A level-up click
 * checks the cap and the gold cost from ResManager. With enough gold it spends the gold, raises
 * the level, saves, logs analytics, queues level achievements, refreshes labels and spawns an
 * effect. When gold is short it opens the Notice panel and closes itself. The widget fields are
 * static, so they hold the references found by the most recent Start.
 */
using UnityEngine;

public class LevelUpManager : MonoBehaviour {
	
	public static GameObject	wdLevelUp;
	public static GameObject	wdMaxLevel;
	public static UILabel 		wUserLevel;
	public static UILabel 		wNextLevel;
	public static UILabel 		wMaxLevel;
	public static UILabel		wReqGold;
	
	public GameObject		objLevelUpEffect;
	public Transform		trfLevelUpEffectTransform;

	void Start () {
		wdLevelUp = GameObject.Find ("Container_Switch1_NoMaxLevel");
		wdMaxLevel = GameObject.Find ("Container_Switch1_MaxLevel");
		wUserLevel = GameObject.Find ("Label_DynamicText_CurrentLevel").GetComponent<UILabel>();
		wNextLevel = GameObject.Find ("Label_DynamicText_NextLevel").GetComponent<UILabel>();
		wMaxLevel = GameObject.Find ("Label_DynamicText_MaxLevel").GetComponent<UILabel>();
		wReqGold = GameObject.Find ("Label_DynamicText_LevelUp_Price").GetComponent<UILabel>();
		SetLevelUpLabel();
		CallMaxLevelWidget();
	}
	
	public void LevelUpExitClick()
	{
		GUIManager.CloseRootPanel("LevelUp");
	}

	public void LevelUpButtonClick()
	{
		int tempUserLevel = ResManager.userData.UserLevel;
		// At or above MAXLEVEL the else branch only swaps to the max-level container and never
		// touches gold.
		if(tempUserLevel < ResManager.MAXLEVEL)
		{
			int tempGold = ResManager.userData.UserGold;
			wdLevelUp.SetActive(true);
			wdMaxLevel.SetActive(false);		
			
			// The cost is looked up for the level before it is raised. For example, at level 3
			// with a cost of 500 and 700 gold, the user ends at level 4 with 200 gold.
			int reqGold = ResManager.GetNextLevelNeedGold(ResManager.userData.UserLevel);
			//골드가 요구골드보다 적으면 넘어가지마
			if(tempGold >= reqGold)
			{
				//레벨업값만큼 골드소모해주고
				ResManager.userData.UserGold -= reqGold;
				//레벨 올려줘.
				ResManager.userData.UserLevel++;
				
				//바뀐 레벨값과 게임도데이터를 핸드폰에 저장해준다.
				// 골드 소모 로깅
				ResManager.WriteSaveData();
				Toast.Analytics.GameAnalytics.traceLevelUp(ResManager.userData.UserLevel);
				// The level is already incremented at this point, so subtracting one logs the
				// level the gold was spent at.
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("LevelUp", "1", reqGold, ResManager.userData.UserLevel-1);
				
				// These checks use >= and are not exclusive, so reaching level 50 queues all three
				// achievements. They are only sent together by SubmitReserved.
				if( ResManager.userData.UserLevel >= 2 )
					AchievementMan.ReserveUnlockAchievement( ResManager.ACName.LEVEL2 );
				
				if( ResManager.userData.UserLevel >= 25 )
					AchievementMan.ReserveUnlockAchievement( ResManager.ACName.LEVEL25 );
				
				if( ResManager.userData.UserLevel >= 50 )
					AchievementMan.ReserveUnlockAchievement( ResManager.ACName.LEVEL50 );
				
				AchievementMan.SubmitReserved();
				
				//레벨업했으므로 갱신시켜줌.
				GUIManager.InitGoldCashLabel();
				
				//레벨업 위젯에 다음필요골드 출력해줌
				SetLevelUpLabel();
				
				//이펙트 보여줌.
				ShowLevelUpEffect();
				//레벨업했는데 맥스레벨이면 맥스레벨 위젯 보여줌.
				if(ResManager.userData.UserLevel >= ResManager.MAXLEVEL)
				{
					CallMaxLevelWidget();
				}
			}
			else
			{
				//못산다는 팝업 보여주고
				NoticeManager.SetNoticeLabel(NoticeManager.NoticeType.GoShop_Gold);
				// The notice code set on the line above also decides what this popup's yes button
				// does, which here is opening the gold shop.
				GUIManager.OpenRootPanel("Notice");
				NoticeManager.NoticePopUpType(true);
				//이페이지를 닫는다.
				LevelUpExitClick();
			}
		}
		else
		{
			wdLevelUp.SetActive(false);
			wdMaxLevel.SetActive(true);
		}
	}

	//맥스레벨이면 맥스레벨 위젯을 켜준다.
	void CallMaxLevelWidget()
	{
		// Only a level exactly equal to MAXLEVEL shows the max-level container; any other level,
		// including one above it, shows the level-up container.
		if(ResManager.userData.UserLevel == ResManager.MAXLEVEL)
		{
			wdLevelUp.SetActive(false);
			wdMaxLevel.SetActive(true);
			Debug.Log("here is max Level..");
		}
		else
		{
			wdLevelUp.SetActive(true);
			wdMaxLevel.SetActive(false);
			Debug.Log("Not max Level..");
		}
	}
	
	//다음 필요골드 표시
	void SetLevelUpLabel()
	{
		wUserLevel.text	= ResManager.userData.UserLevel.ToString();
		wNextLevel.text	= (ResManager.userData.UserLevel + 1).ToString();
		wMaxLevel.text	= ResManager.MAXLEVEL.ToString();
		
		// At max level the price label keeps its previous text, since there is no next level to
		// price.
		if(ResManager.userData.UserLevel < ResManager.MAXLEVEL)
		{
			Debug.Log("update label : " + ResManager.GetNextLevelNeedGold(ResManager.userData.UserLevel));
			wReqGold.text	= ResManager.Int2String( ResManager.GetNextLevelNeedGold(ResManager.userData.UserLevel) );
		}
	}
	
	void ShowLevelUpEffect()
	{
		//레벨업 이펙트 생성해주고
		GameObject objLevelUp = Instantiate(objLevelUpEffect) as GameObject;
		//레벨업 이펙트는 신컨테이너의 자식으로 붙여주자.
		objLevelUp.transform.parent = trfLevelUpEffectTransform;
		//이펙트 부모들도 업데이트해주고
		objLevelUp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// Scale and position are reset after reparenting so the effect sits at the container's
		// origin at its own size, whatever the parent's transform is.
		objLevelUp.transform.localPosition = new Vector3(0.0f,0.0f, 0.0f);
	}
}
