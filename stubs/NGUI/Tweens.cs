// Stand-in for NGUI's tweens: a tween keeps its progress only. An enabled tween plays forward from
// its start over its duration, then turns itself off and sends callWhenFinished (set in the scene,
// as the inspector wires it) to its object.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;
	public string callWhenFinished;

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
	}

	public void PlayForward()
	{
		enabled = true;
	}

	internal override void Tick(float fDeltaTime)
	{
		if (!enabled)
			return;
		tweenFactor = duration > 0f ? Mathf.Min(1f, tweenFactor + fDeltaTime / duration) : 1f;
		if (tweenFactor >= 1f)
		{
			enabled = false;
			if (!string.IsNullOrEmpty(callWhenFinished))
				gameObject.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class TweenAlpha : UITweener { }
public class TweenColor : UITweener { }
public class TweenHeight : UITweener { }
public class TweenOrthoSize : UITweener { }
public class TweenPosition : UITweener { }
public class TweenRotation : UITweener { }
public class TweenScale : UITweener { }
public class TweenTransform : UITweener { }
public class TweenVolume : UITweener { }
public class TweenWidth : UITweener { }

public class UIPlayTween : MonoBehaviour
{
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public GameObject tweenTarget;
	public bool includeChildren;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay;
}
