/*
 * Shows one tutorial panel per topic and remembers it so CloseTutorial can hide it. lastType
 * records the open topic and goes back to Empty on close.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public enum Tutorial_Type { 
		Empty = 0,
		Free = 1,
		Boosters = 2,
		FacebookLogin = 3,
		LevelUp = 4,
		Costume = 5
	};
	

	public GameObject panelFree;
	public GameObject panelBooster;
	public GameObject panelFacebookLogin;
	public GameObject panelLevelUp;
	public GameObject panelCostume;
	
	/// <summary>
	/// Still set after closing, so a second close hides the same panel again.
	/// </summary>
	private GameObject panelLast = null;
	
	public LayerMask layerMaskEverything;
	
	public Tutorial_Type lastType = Tutorial_Type.Empty;
	
	EscapeManager escapeManager;
	
	// Use this for initialization
	void Start () {
		lastType = Tutorial_Type.Empty;
		escapeManager = GameObject.Find("EscapeManager").GetComponent<EscapeManager>();
	}
	
	public void OpenTutorial(Tutorial_Type tt)
	{
		lastType = tt;
		
		switch(tt)
		{
			case Tutorial_Type.Free:
				panelLast = panelFree;
				break;
			case Tutorial_Type.Boosters:
				panelLast = panelBooster;
				break;
			case Tutorial_Type.Costume:
				panelLast = panelCostume;
				break;
			case Tutorial_Type.FacebookLogin:
				panelLast = panelFacebookLogin;
				break;
			case Tutorial_Type.LevelUp:
				panelLast = panelLevelUp;
				break;
		}
		
		panelLast.SetActive(true);
		// Each open is reported to the escape manager that Start finds by name.
		escapeManager.AddUIObj();
	}
	
	public void CloseTutorial()
	{
		// Nothing has been opened yet, so there is nothing to hide.
		if(panelLast == null)
		{
			return;
		}
		
		lastType = Tutorial_Type.Empty;
		panelLast.SetActive(false);
	}
}
