/*
 * Destroys its own GameObject when a tween finishes or on disable.
 */
using UnityEngine;

public class SelfDestroyer : MonoBehaviour
{
	public void OnFinishedTween()
	{
		DestroyObject(gameObject);
	}
	
	void OnDisable()
	{
		DestroyObject(gameObject);
	}	
}
