/*
 * Gives a character one animated sprite child per effect and shows or hides each by setting its
 * alpha to 1 or 0. Per-effect flags record which effects are wanted; while TurnOffAll's hidden
 * state holds, TurnOn only sets the flag, and TurnOnAdapted later shows flagged effects.
 * Initialize must run first.
 */
using UnityEngine;

internal class CharEffectMan {
    public enum EffectType { Magnetic, Poison, SuperPower, Triple,
												Shield, NO}

	bool m_bTurnOffAll;
    GameObject m_prefCharEffect;
    /// <summary>
    /// Indexed by EffectType cast to int; NO is the count, five.
    /// </summary>
    GameObject[] m_aEffects = new GameObject[(int)EffectType.NO];
    bool[] m_abTurnOn = new bool[(int)EffectType.NO];
	
	public string[] m_aStrEffectName = new string[(int)EffectType.NO] {
		"MagneticEffect", "PoisonEffect", "SuperPowerEffect", "TripleEffect",
		"ShieldEffect"};


    public	void Initialize(GameObject character, GameObject prefCharEffect) {
        m_prefCharEffect = prefCharEffect;
        for (int i = 0; i < (int)EffectType.NO; ++i) {
            // Depth drops 0.1 per index, e.g. index 2 sits at z -1.2, so children don't share a
            // depth.
            m_aEffects[i] = Utils.Instant(m_prefCharEffect, new Vector3(0, 0, -1 - .1f*i),
                character.transform);
            m_aEffects[i].GetComponent<exSpriteAnimation>().
                Play(m_aStrEffectName[i]);
            m_abTurnOn[i] = false;
        }
        TurnOffAll();
		m_bTurnOffAll = false;
    }


    public	void TurnOn(EffectType et) {
        m_abTurnOn[(int)et] = true;
		if(!m_bTurnOffAll)
			m_aEffects[(int)et].GetComponent<exSprite>().color = 
				new Color(1, 1, 1, 1);
    }

    public	void TurnOff(EffectType et) {
        m_abTurnOn[(int)et] = false;
        m_aEffects[(int)et].GetComponent<exSprite>().color =
            new Color(1, 1, 1, 0);
    }

    public void TurnOffAll() {
        for (int i = 0; i < (int)EffectType.NO; ++i) {
            m_aEffects[i].GetComponent<exSprite>().color = new Color(1, 1, 1, 0);
        }
		m_bTurnOffAll= true;
    }

	public void TurnOnAdapted() {
        for (int i = 0; i < (int)EffectType.NO; ++i) {
            if (m_abTurnOn[i])
                m_aEffects[i].GetComponent<exSprite>().color = new Color(1, 1, 1, 1);
        }
		m_bTurnOffAll = false;
	}

    public void Reset() {
        for (int i = 0; i < (int)EffectType.NO; ++i)
            m_abTurnOn[i] = false;

        TurnOffAll();
		// Clears the hidden state TurnOffAll set, so later TurnOn calls show at once.
		m_bTurnOffAll = false;
    }
}
