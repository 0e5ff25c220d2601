/*
 * Forwards leaderboard, achievement, login and score requests to methods on the current Android
 * activity, which Awake fetches once through UnityPlayer. Every forwarding call is skipped on
 * other platforms, where that reference stays unset.
 */
using UnityEngine;

public class GooglePlayGame_Manager : MonoBehaviour {

	private AndroidJavaObject	androidJavaObject;
	
	// Use this for initialization
	void Awake () {
		// The activity is only looked up on Android, so androidJavaObject stays null elsewhere and
		// each public method repeats the same platform check before using it.
		if(GameConfig.IsAndroid())
		{
		AndroidJavaClass	jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		androidJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	/// <summary>
	/// 구글 리더보드 UI 보기 
	/// </summary>

	public void	OpenLeaderBoard()
	{
		if(GameConfig.IsAndroid())
			androidJavaObject.Call("openLeaderboard");
	}
	
	public void	Login()
	{
		if(GameConfig.IsAndroid())
			androidJavaObject.Call("requestGGPlayLogin");
	}
	
	public void			OpenAchievement()
	{
		if(GameConfig.IsAndroid())
			androidJavaObject.Call("openAchievement");
	}
	
	public void			SubmitScore(int nScore)
	{
		// The score goes as an int argument to the Java method requestSubmitScore.
		if(GameConfig.IsAndroid())
			androidJavaObject.Call("requestSubmitScore", nScore);
	}
	
	public void			UnlockAchievement(string ACID)
	{
		if(GameConfig.IsAndroid())
			androidJavaObject.Call("requestUnlockAchievement", ACID);		
	}
	
	public void	CloseClick()
	{
		// This has no platform check because it only closes the "GooglePlay" UI panel.
		GUIManager.CloseRootPanel("GooglePlay");
	}
}
