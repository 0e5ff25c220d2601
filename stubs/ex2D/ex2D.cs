// Stand-in for the ex2D sprite library: sprites and sprite animations keep their state only
// (sprite name, colour, flip, the playing clip and its time); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace ex2D
{
}

namespace ex2D.Details
{
}

public class exPlane : MonoBehaviour
{
	public enum Anchor
	{
		TopLeft,
		TopCenter,
		TopRight,
		MidLeft,
		MidCenter,
		MidRight,
		BotLeft,
		BotCenter,
		BotRight
	}

	public Anchor anchor = Anchor.MidCenter;
}

public class exAtlas : Object
{
	public List<string> elementNames = new List<string>();

	public int GetIndexByName(string strName)
	{
		return elementNames.IndexOf(strName);
	}
}

public class exSprite : exPlane
{
	public Color color = Color.white;
	public exAtlas atlas;
	public string spriteName = "";
	[SerializeField] private bool m_bHFlipped;

	public bool isHFlipped
	{
		get { return m_bHFlipped; }
	}

	public void HFlip()
	{
		m_bHFlipped = !m_bHFlipped;
	}

	public void SetSprite(exAtlas newAtlas, int nIndex)
	{
		atlas = newAtlas;
		spriteName = nIndex >= 0 && nIndex < newAtlas.elementNames.Count ? newAtlas.elementNames[nIndex] : "";
	}
}

public class exSpriteAnimClip : ScriptableObject
{
	/// <summary>Seconds one play lasts.</summary>
	public float length = 0.3f;
	public bool loop;
}

/// <summary>
/// Plays clips by name. A clip that the object does not hold plays for the default clip length,
/// so the scripts that wait for an animation to end go on as they would with the art in place.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	[SerializeField] private List<string> m_lNames = new List<string>();
	private string m_strPlaying;
	private float m_fTime;
	private float m_fLength;
	private bool m_bLoop;
	public int frame;

	public void AddAnimation(string strName, exSpriteAnimClip clip)
	{
		animations.Add(clip);
		m_lNames.Add(strName);
	}

	public void RemoveAnimation(exSpriteAnimClip clip)
	{
		int nIndex = animations.IndexOf(clip);
		if (nIndex < 0)
			return;
		animations.RemoveAt(nIndex);
		if (nIndex < m_lNames.Count)
			m_lNames.RemoveAt(nIndex);
	}

	public void Play(string strName)
	{
		int nIndex = m_lNames.IndexOf(strName);
		exSpriteAnimClip clip = nIndex >= 0 ? animations[nIndex] : null;
		m_strPlaying = strName;
		m_fTime = 0f;
		m_fLength = clip != null ? clip.length : 0.3f;
		m_bLoop = clip != null && clip.loop;
		frame = 0;
	}

	public void Stop()
	{
		m_strPlaying = null;
	}

	public bool IsPlaying(string strName)
	{
		return m_strPlaying != null && m_strPlaying == strName;
	}

	public void SetFrame(string strName, int nFrame)
	{
		frame = nFrame;
	}

	internal override void Tick(float fDeltaTime)
	{
		if (m_strPlaying == null || m_bLoop)
			return;
		m_fTime += fDeltaTime;
		if (m_fTime >= m_fLength)
			m_strPlaying = null;
	}
}
