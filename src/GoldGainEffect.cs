/*
 * Plays a one-shot gold gain effect, muted in Awake when effect sound is off. A vertical offset
 * passed to SetScroll is applied once, on the next UpdateFrame call. UpdateFrame then reports true
 * once both the animation and the audio have stopped.
 */
using UnityEngine;

public class GoldGainEffect : MonoBehaviour 
{
    private int m_nHaveToScroll;

    void Awake()
    {
        if (!ResManager.userData.PlayEffectSound)
        {
            this.GetComponent<AudioSource>().mute = true;
        }
    }

    public void SetScroll(int nScroll)
    {
        m_nHaveToScroll = nScroll;
    }

    public bool UpdateFrame()
    {
        //스크롤 할 위치가 있을 경우
        if (m_nHaveToScroll != 0)
        {
            Utils.TranslateY(this.transform, m_nHaveToScroll);
            // Cleared so the same offset moves the object only once.
            m_nHaveToScroll = 0;
        }
        //사운드도 끝나고, 애니메이션도 끝났는지 
        if (!this.GetComponent<exSpriteAnimation>().IsPlaying("GoldGainEffect")
        && !this.GetComponent<AudioSource>().isPlaying)
        {
            return true;
        }
        return false;
    }
}
