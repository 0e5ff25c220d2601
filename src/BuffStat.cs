/*
 * Holds timed buff and poison state for the character and counts each timer down once per frame.
 * Init must supply the CharEffectMan before UpdateFrame runs. Reset finds the gauge and HP sprites
 * by name and sets them to white. A timer with less time left than the frame's delta turns its
 * effect off. Poison also tints both sprites green while it runs and white when it ends.
 */
using UnityEngine;

class BuffStat {
	private CharEffectMan charEffectMan;

	public int   nBlockBreakCount;
	public float fDurationTimeBlockBreakCount;
	
	public float fVelSuperDive;
	public float fDurationTimeSuperPower;
	
	public float fDurationTimeMagnet;
	public short nMagnetRangeL;
	public short nMagnetRangeR;
	public short nMagnetRangeT;
	public short nMagnetRangeB;
	
	public int nHaveToGoDiveLines;
	
	public float fDurationTimePoisoned;

	private UISprite m_uiGauge;
    
	public BuffStat() { }
	
	public void Init(CharEffectMan cem) {
		charEffectMan = cem;
	}

	public void Reset() {
		m_uiGauge = GameObject.Find("Sprite_Image_ForeGround").GetComponent<UISprite>();
		nBlockBreakCount = 0;
		fDurationTimeBlockBreakCount = 0;
		
		fVelSuperDive = 0.0f;
		fDurationTimeSuperPower = 0.0f;
		
		fDurationTimeMagnet = 0.0f;
		nMagnetRangeT = nMagnetRangeB = nMagnetRangeL = nMagnetRangeR = 0;
		
		nHaveToGoDiveLines = 0;
		
		fDurationTimePoisoned = 0.0f;
		m_uiGauge.color = Color.white;
		
		UISprite uiHP = GameObject.Find("Sprite_Image_HP_Unit").GetComponent<UISprite>();
		uiHP.color = Color.white;
	}

	public void UpdateFrame() {
		if(fDurationTimeBlockBreakCount > 0.0f) {
			// The check runs before the subtraction, so the effect ends on the last frame the
			// timer is positive. With 0.01 left and a delta of 0.016, the effect turns off and the
			// timer drops to -0.006, which stops further checks.
			if(fDurationTimeBlockBreakCount < Time.deltaTime) {
				nBlockBreakCount = 0;
				charEffectMan.TurnOff(CharEffectMan.EffectType.Triple);
			}
			
			fDurationTimeBlockBreakCount -= Time.deltaTime;
		}
		if(fDurationTimeSuperPower > 0.0f) {
			if(fDurationTimeSuperPower < Time.deltaTime) {
				charEffectMan.TurnOff(CharEffectMan.EffectType.SuperPower);
			} 
			
			fDurationTimeSuperPower -= Time.deltaTime;
		}
		if(fDurationTimeMagnet > 0.0f) {
			if(fDurationTimeMagnet < Time.deltaTime) {
				charEffectMan.TurnOff(CharEffectMan.EffectType.Magnetic);
			}
			
			fDurationTimeMagnet -= Time.deltaTime;
		}
		
		if(fDurationTimePoisoned > 0.0f) {
			// The gauge sprite is looked up again on every poisoned frame, not taken from Reset.
			m_uiGauge = GameObject.Find("Sprite_Image_ForeGround").GetComponent<UISprite>();
			if(fDurationTimePoisoned < Time.deltaTime) {
				if(m_uiGauge)	
				m_uiGauge.color = Color.white;
				UISprite uiHP = GameObject.Find("Sprite_Image_HP_Unit").GetComponent<UISprite>();
				uiHP.color = Color.white;
				charEffectMan.TurnOff(CharEffectMan.EffectType.Poison);
			}
			else
			{
				if(m_uiGauge)	m_uiGauge.color = Color.green;
				UISprite uiHP = GameObject.Find("Sprite_Image_HP_Unit").GetComponent<UISprite>();
				uiHP.color = Color.green;
			}
			fDurationTimePoisoned -= Time.deltaTime;
		}
	}

}
