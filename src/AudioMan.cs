/*
 * Assigns each sound type one AudioSource by matching clip names, then plays, stops or pauses
 * sounds by type. SetAudioSource must run first. It mutes every source when effect sound is off.
 * For Attack it uses the clip named by the current character's costume. PauseAll records which
 * sources were playing, so ResumeAll restarts only those.
 */
using UnityEngine;

class AudioMan {
    public enum SoundType {
		Attack,
		Die1,
		Dive,
		HpUp,
		Idle,
		Magnetic,
		Poison,
		PowerUp,
		Triple,
		FeverLetter,
		FeverTime,
		DiveEffect,
		Ready,
		Go,
		HitByObstacle_1,
		HitByObstacle_2,
		Hit,
		Fever,
		NO,
	}
	
    /// <summary>
    /// NO is the last enum value, so both arrays get one slot per real sound type.
    /// </summary>
    private AudioSource[] aSource = new AudioSource[(int)SoundType.NO];
    private bool[] abPlaying = new bool[(int)SoundType.NO];
	public AudioMan() {   }

    public void SetAudioSource(AudioSource[] aAS) {
		bool bMute = ResManager.userData.PlayEffectSound ? false : true;
        foreach (AudioSource source in aAS) {
            source.mute = bMute;
						
            foreach (SoundType type in System.Enum.GetValues(typeof(SoundType))) {
				// When several sources match one type, the last one wins.
				if(type.ToString() == "Attack" && source.clip.name == ResManager.GetCharInfo(ResManager.userData.UsingCharId).CosInfo[ResManager.userData.GetUsingCosId()].CharAttackSound)
				{
					aSource[(int)type] = source;
				}
                else if (source.clip.name == type.ToString())
                    aSource[(int)type] = source;
            }
        }
    }

	public void Play(SoundType st) {
		// Only DiveEffect loops; every other type has looping cleared before it plays.
		if (SoundType.DiveEffect == st)
		    aSource[(int)st].loop = true;
		else
		    aSource[(int)st].loop = false;
        aSource[(int)st].Play();
    }
	
	public void Stop(SoundType st) {
		aSource[(int)st].Stop();
	}
	
	public bool IsPlaying(SoundType st) {
		return aSource[(int)st].isPlaying;
    }

	public void PauseAll() {
		for (int i = 0; i < (int)SoundType.NO; ++i) {
            // Empty slots are skipped here, but Play, Stop and IsPlaying assume SetAudioSource
            // filled them.
            if (aSource[i] && aSource[i].isPlaying) {
                aSource[i].Pause();
				abPlaying[i] = true;
			}
			else {
                abPlaying[i] = false;
			}
        }
    }
    public void ResumeAll() {
        for (int i = 0; i < (int)SoundType.NO; ++i) {
            if (aSource[i] && abPlaying[i])
                aSource[i].Play();
        }
    }

}
