/*
 * Applies one-time UI defaults at scene start. Start walks every GameObject found, skipping those
 * that carry NoInitialSetting or are listed in ignoreObj, and also processes each object in
 * unconditionalAddObj without those checks. For each one it sets every NGUI tween's duration to
 * tweenDuration, points on-click play-tweens at this object, adds a click sound, and makes labels
 * use the normal font style. Finally it adds its own TweenPosition lasting clickDelay, so each
 * retargeted click plays that short tween here.
 */
using UnityEngine;

public class InitialSetting : MonoBehaviour {
	
	public AudioClip clickSound;
	public GameObject[] unconditionalAddObj;
	public GameObject[] ignoreObj;
	public float tweenDuration = 0.1f;
	public float clickDelay = 0.05f;

	GameObject[] allObj;
	
	void Awake(){
	}
	
	void Start () {
		// Unity returns only active objects here, so objects inactive at start keep their tween
		// durations unless they are listed in unconditionalAddObj.
		allObj = FindObjectsOfType<GameObject>();
		
		foreach(GameObject obj in allObj){
			if(obj.GetComponent<NoInitialSetting>() != null)
				continue;
			
			if(IsInIgnoreObj(obj) == true)
				continue;
			
			SetTweenAnimation(obj);
			SetFont(obj);
		}
		
		// Runs with no NoInitialSetting or ignore-list check.
		foreach(GameObject obj in unconditionalAddObj){
			SetTweenAnimation(obj);
			SetFont(obj);
		}
		
		// Releases the array so the scene objects are no longer referenced once start-up is done.
		allObj = null;
		// Added after both loops, so SetTweenAnimation never sets this tween's duration;
		// clickDelay decides it instead.
		gameObject.AddComponent("TweenPosition");
		GetComponent<TweenPosition>().duration = clickDelay;
	}
	
	/// <summary>
	/// Linear search by reference through ignoreObj; returns false when the list is empty.
	/// </summary>
	bool IsInIgnoreObj(GameObject targetObj){
		bool bIsInIgnoreObj = false;
		foreach(GameObject tempObj in ignoreObj){
			if(targetObj == tempObj){
				bIsInIgnoreObj = true;
				break;
			}
		}
		
		return bIsInIgnoreObj;
	}
	
	void SetTweenAnimation(GameObject targetObj){
		if(targetObj.GetComponent<TweenAlpha>() != null){
			targetObj.GetComponent<TweenAlpha>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenColor>() != null){
			targetObj.GetComponent<TweenColor>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenHeight>() != null){
			targetObj.GetComponent<TweenHeight>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenOrthoSize>() != null){
			targetObj.GetComponent<TweenOrthoSize>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenPosition>() != null){
			targetObj.GetComponent<TweenPosition>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenRotation>() != null){
			targetObj.GetComponent<TweenRotation>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenScale>() != null){
			targetObj.GetComponent<TweenScale>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenTransform>() != null){
			targetObj.GetComponent<TweenTransform>().duration = tweenDuration;
		}
		if(targetObj.GetComponent<TweenVolume>() != null){
			targetObj.GetComponent<TweenVolume>().duration = tweenDuration;
		}	
		if(targetObj.GetComponent<TweenWidth>() != null){
			targetObj.GetComponent<TweenWidth>().duration = tweenDuration;
		}
		
		// GetComponents gives an array that is empty when there are none, and the loop then does
		// nothing.
		if(targetObj.GetComponents<UIPlayTween>() != null){
			UIPlayTween[] tweens = targetObj.GetComponents<UIPlayTween>();
			foreach(UIPlayTween tempTween in tweens){
				// Only OnClick triggers change: from now on they play this object's TweenPosition
				// forward from its start instead of their former target.
				if(tempTween.trigger == AnimationOrTween.Trigger.OnClick){
					tempTween.tweenTarget = gameObject;
					tempTween.includeChildren = false;
					tempTween.playDirection = AnimationOrTween.Direction.Forward;
					tempTween.resetOnPlay = true;
					
					// The two move buttons get no click sound. The volume follows the effect-sound
					// setting as read now, so changing that setting later does not update these
					// sounds.
					if(clickSound != null && targetObj.name!="Container_Button_Move_Right" && targetObj.name!="Container_Button_Move_Left"){
						targetObj.AddComponent<UIPlaySound>();
						targetObj.GetComponent<UIPlaySound>().audioClip = clickSound;
						if(ResManager.userData.PlayEffectSound)
							targetObj.GetComponent<UIPlaySound>().volume = 1.0f;
						else
							targetObj.GetComponent<UIPlaySound>().volume = 0.0f;
					}
				}
			}
		}
	}
	
	void SetFont(GameObject targetObj){
		if(targetObj.GetComponent<UILabel>() != null){
			targetObj.GetComponent<UILabel>().fontStyle = FontStyle.Normal;
		}
	}
}
