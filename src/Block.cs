/*
 * Holds a block's code and HP and shows the animation frame that matches the remaining HP. When HP
 * reaches zero it plays a break animation and a hit sound. It can also shake horizontally or
 * vertically after a delay. UpdateFrame is driven from outside: it returns 0 before Start and
 * during normal play, 1 while the break effects play, and 2 once both the animation and the sound
 * have stopped. SetBlockInfo should come before Start, since Start already picks a frame from the
 * code and HP.
 */
using UnityEngine;
using ex2D;

public class Block : MonoBehaviour {
	private exSprite m_sprite;
    private exSpriteAnimation m_spriteAnim;
    /// <summary>
    /// Step size of each wave move. Each eight-step wave adds up to zero, so the block ends where
    /// it began.
    /// </summary>
    private float m_fWaveAmp = 8;

    private byte m_nBlockCode;
    private int m_nBlockHP;
    /// <summary>
    /// Time that must pass before HP changes show, including the switch to breaking;
    /// ShowSuitableSprite counts it down on each call.
    /// </summary>
    private float m_fDelayBreak;
    /// <summary>
    /// One delay shared by both waves, so calling SetVWave and then SetHWave restarts the delay for
    /// both.
    /// </summary>
    private float m_fDelayWave;
    private bool m_bDestroy;
    private int m_nVWave;
    private int m_nHWave;
    /// <summary>
    /// Stays false until Start has fetched the components, which keeps UpdateFrame from touching
    /// null references.
    /// </summary>
    private bool m_bInit;

	// Sound
	private AudioSource audioHit;
	
	void Start() {
		m_sprite = GetComponent<exSprite>();
		m_spriteAnim = GetComponent<exSpriteAnimation>();
		audioHit = GetComponent<AudioSource> ();
		ShowSuitableSprite();
		m_bInit = true;
	}

    public void SetBlockInfo(byte nInitBlockCode, int nInitBlockHP) {
        m_nBlockCode = nInitBlockCode;
        m_nBlockHP = nInitBlockHP;
    }

    /// <summary>
    /// Returns the new HP, which may go negative. The sprite and the break only follow on a later
    /// UpdateFrame.
    /// </summary>
    public int ReduceHP(int nReduceHPAmount) {
        m_nBlockHP -= nReduceHPAmount;
        return m_nBlockHP;
    }

    public int GetBlockHP() {
        return m_nBlockHP;
    }

    public int UpdateFrame() {
        if (!m_bInit)
            return 0;
        if (m_bDestroy)
		{
			// The clip name is zero-padded to two digits: code 3 gives "BlockBreak03".
			if(!m_spriteAnim.IsPlaying (string.Format("BlockBreak{0:d2}", m_nBlockCode)) && !audioHit.isPlaying)
				return 2;
			else
				return 1;
		}
        // Once m_bDestroy is set, this is no longer reached, so the break animation and sound
        // start only once.
        ShowSuitableSprite();
        if (m_fDelayWave > 0) {
            m_fDelayWave -= Time.deltaTime;
        } else {
            // Moves right, right, left four times, then right, right. With an amplitude of 8 the
            // offset goes +16, then -16, then back to 0.
            if (m_nHWave > 0) {
                if (m_nHWave == 8)
                    Utils.TranslateX(transform, m_fWaveAmp);
                else if (m_nHWave == 7)
                    Utils.TranslateX(transform, m_fWaveAmp);
                else if (m_nHWave == 6)
                    Utils.TranslateX(transform, -m_fWaveAmp);
                else if (m_nHWave == 5)
                    Utils.TranslateX(transform, -m_fWaveAmp);
                else if (m_nHWave == 4)
                    Utils.TranslateX(transform, -m_fWaveAmp);
                else if (m_nHWave == 3)
                    Utils.TranslateX(transform, -m_fWaveAmp);
                else if (m_nHWave == 2)
                    Utils.TranslateX(transform, m_fWaveAmp);
                else if (m_nHWave == 1)
                    Utils.TranslateX(transform, m_fWaveAmp);
                m_nHWave--;
            }

            // Same pattern as the horizontal wave but mirrored: down, down, up four times, down,
            // down.
            if (m_nVWave > 0) {
                if (m_nVWave == 8)
                    Utils.TranslateY(transform, -m_fWaveAmp);
                else if (m_nVWave == 7)
                    Utils.TranslateY(transform, -m_fWaveAmp);
                else if (m_nVWave == 6)
                    Utils.TranslateY(transform, +m_fWaveAmp);
                else if (m_nVWave == 5)
                    Utils.TranslateY(transform, +m_fWaveAmp);
                else if (m_nVWave == 4)
                    Utils.TranslateY(transform, +m_fWaveAmp);
                else if (m_nVWave == 3)
                    Utils.TranslateY(transform, +m_fWaveAmp);
                else if (m_nVWave == 2)
                    Utils.TranslateY(transform, -m_fWaveAmp);
                else if (m_nVWave == 1)
                    Utils.TranslateY(transform, -m_fWaveAmp);
                m_nVWave--;
            }
        }
        return 0;
    }

    public void SetDelayBreak(float fDelay) {
        m_fDelayBreak = fDelay;
    }

    public void SetVWave(float fDelay) {
        m_fDelayWave = fDelay;
        m_nVWave = 8;
    }

    public void SetHWave(float fDelay) {
        m_fDelayWave = fDelay;
        m_nHWave = 8;
    }

    private void ShowSuitableSprite() {
        string blockName = string.Format("Block{0:d2}", m_nBlockCode);

        m_fDelayBreak -= Time.deltaTime;
        // While the delay is positive, neither the frame nor the break changes, even if HP is
        // already at or below zero.
        if (m_fDelayBreak <= 0) {
            if (m_nBlockHP > 0) {
                int nFrame = 0;

                // Each extra stage is about 99 to 110 HP. For example, code 4 at 300 HP fails the
                // 327 check but passes >=228, giving frame 2. Code 1, and any code outside 1 to 6,
                // always shows frame 0.
                if (m_nBlockCode == 1) {

                } else if (m_nBlockCode == 2) {
                    // Code 2 shows frame 1 only at exactly 109 HP; any other positive HP falls
                    // back to frame 0.
                    if (m_nBlockHP == 109)
                        nFrame = 1;

                } else if (m_nBlockCode == 3) {
                    if (m_nBlockHP == 218)
                        nFrame = 2;
                    else if (m_nBlockHP >= 119)
                        nFrame = 1;

                } else if (m_nBlockCode == 4) {
                    if (m_nBlockHP == 327)
                        nFrame = 3;
                    else if (m_nBlockHP >= 228)
                        nFrame = 2;
                    else if (m_nBlockHP >= 129)
                        nFrame = 1;

                } else if (m_nBlockCode == 5) {
                    if (m_nBlockHP == 437)
                        nFrame = 4;
                    else if (m_nBlockHP >= 338)
                        nFrame = 3;
                    else if (m_nBlockHP >= 239)
                        nFrame = 2;
                    else if (m_nBlockHP >= 140)
                        nFrame = 1;
                
                } else if (m_nBlockCode == 6) {
                    // 최대 HP
                    if (m_nBlockHP == 1386)
                        nFrame = 13;
                    else if (m_nBlockHP >= 1287)
                        nFrame = 12;
                    else if (m_nBlockHP >= 1188)
                        nFrame = 11;
                    else if (m_nBlockHP >= 1089)
                        nFrame = 10;
                    else if (m_nBlockHP >= 990)
                        nFrame = 9;
                    else if (m_nBlockHP >= 891)
                        nFrame = 8;
                    else if (m_nBlockHP >= 792)
                        nFrame = 7;
                    else if (m_nBlockHP >= 693)
                        nFrame = 6;
                    else if (m_nBlockHP >= 594)
                        nFrame = 5;
                    else if (m_nBlockHP >= 495)
                        nFrame = 4;
                    else if (m_nBlockHP >= 396)
                        nFrame = 3;
                    else if (m_nBlockHP >= 297)
                        nFrame = 2;
                    else if (m_nBlockHP >= 198)
                        nFrame = 1;
                }
                // Selects a frame of the clip named like "Block04", without playing it.
                m_spriteAnim.SetFrame(blockName, nFrame);
            } else {
                m_bDestroy = true;
                m_spriteAnim.Play(string.Format("BlockBreak{0:d2}", m_nBlockCode));
				// If the sound setting is off, audioHit never plays, so UpdateFrame's return of 2
				// depends only on the animation.
				if(ResManager.userData.PlayEffectSound)
					audioHit.Play ();
            }
        }
    }
}
