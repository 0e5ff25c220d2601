/*
 * Keeps a vertical column of five background sprites under the full-screen anchor and moves them
 * together by the amount that SetScroll records, which UpdateFrame applies once and then clears.
 * When the top sprite rises past the screen, UpdateFrame destroys it, shifts the other entries up
 * one slot, and appends a new sprite below the lowest one. The new sprite's name comes from the
 * accumulated normal-mode scroll distance, or is the fever sprite while fever mode is on. Start
 * must run before UpdateFrame, because the arrays are built there.
 */
using UnityEngine;
using ex2D;

public class BackgroundMan : MonoBehaviour {

    public GameObject m_prefBackground;

    /// <summary>
    /// Parallel to m_aTrfBack: index 0 is the topmost sprite and the last index is the lowest.
    /// </summary>
    private GameObject[] m_aObjBack;
    private Transform[] m_aTrfBack;
    /// <summary>
    /// Pending scroll for the next UpdateFrame; it is reset to 0 after being applied, so a frame
    /// with no SetScroll call does not move anything.
    /// </summary>
    private int m_nHaveToScroll;
    private int m_nObjCount = 5;
    private int m_nBackUp_Height = 270;
    private int m_nBackDown_Height = 405;
    /// <summary>
    /// Normal-mode scroll total. It only grows outside fever mode and selects the sprite tier for
    /// newly appended backgrounds.
    /// </summary>
    private int m_nAccumHeight;
    private bool m_bFeverMode;
    private int m_nAccumHeightForFever;

    private Transform trfFullScreen;

    private GameObject MakeNewSprite(string strSpriteName, float y) {
        GameObject obj = Utils.Instant(m_prefBackground, new Vector3(0, y, GameConfig.zBackground), trfFullScreen);
        exSprite sprite = obj.GetComponent<exSprite>();
        sprite.anchor = exPlane.Anchor.BotCenter;
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(strSpriteName));

        return obj;
    }

	// Use this for initialization
	void Start () {
        trfFullScreen = GameObject.FindGameObjectWithTag("FullScreenAnchor").GetComponent<Transform>();
        m_aObjBack = new GameObject[m_nObjCount];
        m_aTrfBack = new Transform[m_nObjCount];

        // Positions are bottom edges, because MakeNewSprite anchors at BotCenter. For example, if
        // nGameHeight were 960 the sprites would sit at 211, -194, -599, -1004 and -1409.
        int nHeight = GameConfig.nGameHeight / 2 + 1 - m_nBackUp_Height;
        m_aObjBack[0] = MakeNewSprite("back_up", nHeight);
        nHeight -= m_nBackDown_Height;
        m_aObjBack[1] = MakeNewSprite("back_down1", nHeight);
        nHeight -= m_nBackDown_Height;
        m_aObjBack[2] = MakeNewSprite("back_down1", nHeight);
        nHeight -= m_nBackDown_Height;
        m_aObjBack[3] = MakeNewSprite("back_down1", nHeight);
        nHeight -= m_nBackDown_Height;
        m_aObjBack[4] = MakeNewSprite("back_down1", nHeight);

        for (int i = 0; i < m_nObjCount; i++)
            m_aTrfBack[i] = m_aObjBack[i].GetComponent<Transform>();
	}

    public void SetScroll(int nScroll) {
        m_nHaveToScroll = nScroll;
        if (m_bFeverMode)
            m_nAccumHeightForFever += nScroll;
        else
            m_nAccumHeight += nScroll;
    }

    /// <summary>
    /// The fever counter is reset on both entering and leaving fever, so each fever run measures
    /// its own distance.
    /// </summary>
    public void SetFeverMode(bool bFeverMode) {
        m_bFeverMode = bFeverMode;
        m_nAccumHeightForFever = 0;
    }

    public void UpdateFrame() {
        if (m_nHaveToScroll != 0) {
            for (int i = 0; i < m_nObjCount; i++)
                Utils.TranslateY(m_aTrfBack[i], m_nHaveToScroll);

            // Recycling waits until the top sprite is 10 units above nGameHeight.
            if (m_aTrfBack[0].localPosition.y > GameConfig.nGameHeight + 10) {
                GameObject.DestroyObject(m_aObjBack[0]);
                GameObject.DestroyObject(m_aTrfBack[0]);
                for (int i = 0; i < m_nObjCount - 1; i++) {
                    m_aObjBack[i] = m_aObjBack[i + 1];
                    m_aTrfBack[i] = m_aTrfBack[i + 1];
                }

                // After the shift, slot 3 holds the old lowest sprite and slot 4 still points at
                // that same object, so the new sprite goes one m_nBackDown_Height below slot 3. In
                // normal mode, totals below nBlockSize*100 give back_down1, below nBlockSize*200
                // give back_down2, and anything higher gives back_down3.
                float height = m_aTrfBack[m_nObjCount - 2].localPosition.y - m_nBackDown_Height;
                // 평소 상황
                if (!m_bFeverMode) {
                    // 0 ~ 99
                    if (m_nAccumHeight < GameConfig.nBlockSize * 100)
                        m_aObjBack[m_nObjCount - 1] = MakeNewSprite("back_down1", height);
                    // 100 ~ 200
                    else if (m_nAccumHeight < GameConfig.nBlockSize * 200)
                        m_aObjBack[m_nObjCount - 1] = MakeNewSprite("back_down2", height);
                    // 201 ~
                    else
                        m_aObjBack[m_nObjCount - 1] = MakeNewSprite("back_down3", height);

                // FEVER 모드일때
                } else {
                    // fever 시간이 끝났는지 체크
                    if (m_nAccumHeightForFever > GameConfig.nBaseFeverLine * (GameConfig.nBlockSize - 5 * (m_nObjCount + 1)))
                        SetFeverMode(false);

                    // Fever ends once its total exceeds nBaseFeverLine*(nBlockSize-30), since
                    // 5*(5+1)=30. The sprite appended on that same frame is still the fever one,
                    // because only the flag changes.
                    m_aObjBack[m_nObjCount - 1] = MakeNewSprite("back_down_fever", height);
                }
                // Without this, the last transform slot would keep referring to the sprite that
                // now also sits in slot 3.
                m_aTrfBack[m_nObjCount - 1] = m_aObjBack[m_nObjCount - 1].transform;
            }

            m_nHaveToScroll = 0;
        }
    }
}
