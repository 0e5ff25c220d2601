/*
 * Runs the settings panel. On Start it mirrors the saved control side, music and effect-sound
 * flags from ResManager.userData into toggle objects. Each click handler updates its toggles,
 * writes the flag and saves at once. Music is switched through the AudioSource on the GUIManager
 * object. Effect sounds are switched by setting the volume of every UIPlaySound on the objects
 * collected in Awake. The language panel is shown or hidden, and when shown it is registered with
 * the EscapeManager.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {

	public GameObject p_wdCtrlBoth;
	public GameObject p_wdCtrlLeft;
	public GameObject p_wdCtrlRight;
	
	public GameObject p_wdBGMOff;
	public GameObject p_wdBGMOn;
	
	public GameObject p_wdSFXOff;
	public GameObject p_wdSFXon;
	
	public GameObject p_wdFBLogin;
	public GameObject p_wdFBLogout;
	
	private static GameObject	m_objSelectLangPanel;
	private GameObject 			m_objGUIManager;
	
	public AudioClip clickSound;	
	public float clickSoundVolume = 1.0f;
	public float clickSoundMute = 0f;
	
	
	private GameObject[] allObj;
	
	private GameObject escapeManager;
	
	
	void Awake()
	{
		// The list is captured once; FindObjectsOfType returns only active loaded objects, so
		// objects created or activated later are never reached by SwitchEffectSound.
		allObj = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
		
		m_objSelectLangPanel = GameObject.Find("Panel_PopUpWindow_Setting_LanguageChange");
	}
	
	void OnEnable()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
		m_objGUIManager = GameObject.Find("GUIManager");
		
		// A single true flag selects that side. Both true or both false show the "both" toggle,
		// which matches SettingGameCtrlBothClick setting both flags to true.
		if(ResManager.userData.RightControl && !ResManager.userData.LeftControl)
		{
			p_wdCtrlBoth.SetActive(false);
			p_wdCtrlLeft.SetActive(false);
			p_wdCtrlRight.SetActive(true);
			
		}
		else if(!ResManager.userData.RightControl && ResManager.userData.LeftControl)
		{
			p_wdCtrlBoth.SetActive(false);
			p_wdCtrlLeft.SetActive(true);
			p_wdCtrlRight.SetActive(false);
			
		}
		else
		{
			p_wdCtrlBoth.SetActive(true);
			p_wdCtrlLeft.SetActive(false);
			p_wdCtrlRight.SetActive(false);
		}
		
		if(!ResManager.userData.PlayBGMSound)
		{
			p_wdBGMOff.SetActive(true);
			p_wdBGMOn.SetActive(false);
		}
		else
		{
			p_wdBGMOff.SetActive(false);
			p_wdBGMOn.SetActive(true);			
		}
		
		if(!ResManager.userData.PlayEffectSound)
		{
			p_wdSFXOff.SetActive(true);
			p_wdSFXon.SetActive(false);
		}
		else
		{
			p_wdSFXOff.SetActive(false);
			p_wdSFXon.SetActive(true);			
		}
		
		escapeManager	= GameObject.Find("EscapeManager");
	}
	
	public void	SettingExitClick()
	{
		GUIManager.CloseRootPanel("Setting");
	}
	
	public void	SettingGameCtrlBothClick()
	{
		p_wdCtrlBoth.SetActive(true);
		p_wdCtrlLeft.SetActive(false);
		p_wdCtrlRight.SetActive(false);
		
		// Both flags true is the "both sides" state that Start reads back.
		ResManager.userData.LeftControl = true;
		ResManager.userData.RightControl = true;
		ResManager.WriteSaveData();
	}
	
	public void	SettingGameCtrlLeftClick()
	{
		p_wdCtrlBoth.SetActive(false);
		p_wdCtrlLeft.SetActive(true);
		p_wdCtrlRight.SetActive(false);
		
		ResManager.userData.LeftControl = true;
		ResManager.userData.RightControl = false;
		ResManager.WriteSaveData();
	}
	
	public void	SettingGameCtrlRightClick()
	{
		p_wdCtrlBoth.SetActive(false);
		p_wdCtrlLeft.SetActive(false);
		p_wdCtrlRight.SetActive(true);
		
		ResManager.userData.LeftControl = false;
		ResManager.userData.RightControl = true;
		ResManager.WriteSaveData();
	}
	
	public void	SettingBGMOffClick()
	{
		p_wdBGMOff.SetActive(true);
		p_wdBGMOn.SetActive(false);
		
		// Stop and Play act on the AudioSource of the GUIManager object found in Start, so these
		// handlers need Start to have run.
		m_objGUIManager.GetComponent<AudioSource>().Stop();
		
		ResManager.userData.PlayBGMSound = false;
		ResManager.WriteSaveData();
	}
	
	public void	SettingBGMOnClick()
	{
		p_wdBGMOff.SetActive(false);
		
		m_objGUIManager.GetComponent<AudioSource>().Play();
		
		p_wdBGMOn.SetActive(true);
		ResManager.userData.PlayBGMSound = true;
		ResManager.WriteSaveData();
	}

	public void	SettingSFXOffClick()
	{
		p_wdSFXOff.SetActive(true);
		p_wdSFXon.SetActive(false);
		
		ResManager.userData.PlayEffectSound = false;
		ResManager.WriteSaveData();
		
		// The flag is saved before this call because SwitchEffectSound reads PlayEffectSound to
		// choose between clickSoundVolume and clickSoundMute.
		SwitchEffectSound();
	}
	
	public void	SettingSFXOnClick()
	{
		p_wdSFXOff.SetActive(false);
		p_wdSFXon.SetActive(true);		
		
		ResManager.userData.PlayEffectSound = true;
		ResManager.WriteSaveData();
		
		SwitchEffectSound();
	}
	
	public void SwitchSelectLanguage()
	{
		// The toggle tests activeInHierarchy, so a panel hidden by an inactive parent counts as
		// closed and gets activated again.
		if(m_objSelectLangPanel.activeInHierarchy)
		{
			m_objSelectLangPanel.SetActive(false);
		}
		else
		{
			m_objSelectLangPanel.SetActive(true);
			//---- 핸드폰 뒤로가기 버튼 누르면 창 닫기 실행하라고 오브젝트 등록.
			escapeManager.GetComponent<EscapeManager>().AddUIObj(m_objSelectLangPanel);
		}
	}

	private void SwitchEffectSound()
	{
		foreach(GameObject obj in allObj)
		{
			// The null check skips objects destroyed since Awake filled the list.
			if(obj != null && obj.GetComponents<UIPlaySound>()!=null)
			{
				UIPlaySound[] temp = obj.GetComponents<UIPlaySound>();
				
				if(temp != null)
				{
					foreach(UIPlaySound t in temp)
					{
						// Volumes change only when clickSound is assigned; with no clip set, the
						// loop leaves every UIPlaySound as it is.
						if(clickSound != null)
						{
							if(ResManager.userData.PlayEffectSound)
							{
								t.volume = clickSoundVolume;
							}
							else
							{
								// Muting uses clickSoundMute, which defaults to 0, so the volume
								// drops to 0 unless that field is changed on the component.
								t.volume = clickSoundMute;
							}
						}
					}	
				}
			}
		}
	}
}
