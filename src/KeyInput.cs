/*
 * Turns touches and keys into one pending input, held in static state. UpdateFrame must run every
 * frame. It reads the user's left or right control setting, clears any state older than 0.3
 * seconds, and then sets Escape on the Escape key. Otherwise it maps a new single touch in the
 * lower half of the screen to Left or Right, and when there is not exactly one touch it maps the
 * A, D and S keys. Callers read the state with GetTouch and pass true to consume it.
 */
using UnityEngine;

public static class KeyInput
{
	public enum Type
	{
		None,
		Escape,
		Left,
		Right,
		Down,
	}
	
	private static bool m_bReadData = false;

	private static bool m_bRight;
	private static bool m_bLeft;
	
	private static float m_fScreenWidthQuarter;
	
	public static void UpdateFrame()
	{
		m_bRight = ResManager.userData.RightControl;
		m_bLeft = ResManager.userData.LeftControl;

		// Integer division happens before the float conversion; a screen 1080 pixels wide gives
		// 270.
		m_fScreenWidthQuarter = Screen.width/4;

		m_bReadData = true;

		fElapsedTime += Time.deltaTime;
		// The timer keeps growing while the state is None; SetInputState restarts it whenever a
		// new state is set.
		if(fElapsedTime >= 0.3f && inputState!=KeyInput.Type.None)
			ResetTouch();

		if (Input.GetKeyDown(KeyCode.Escape)) {
			inputState = KeyInput.Type.Escape;
		}
		else if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				Vector2 touchPos = Input.GetTouch(0).position;
				if(touchPos.y<Screen.height/2)
				{
	
					// In the right-only layout, only touches on the right half count, split at
					// three quarters of the width. With width 1080, x = 700 gives Left and x = 900
					// gives Right. The left-only branch below mirrors this on the left half, split
					// at one quarter.
					if(m_bRight && !m_bLeft)
					{
						if(touchPos.x>Screen.width/2)
						{
							if(touchPos.x<m_fScreenWidthQuarter*3)
							{
								SetInputState(KeyInput.Type.Left);
							}
							else
							{
								SetInputState(KeyInput.Type.Right);
							}
						}
					}
					else if(!m_bRight && m_bLeft)
					{
						if(touchPos.x<Screen.width/2)
						{
							if(touchPos.x<m_fScreenWidthQuarter)
							{
								SetInputState(KeyInput.Type.Left);
							}
							else
							{
								SetInputState(KeyInput.Type.Right);
							}
						}
					}
					else if(touchPos.x<Screen.width/2)
					{
						SetInputState(KeyInput.Type.Left);
					}
					else 
					{
						SetInputState(KeyInput.Type.Right);
					}
				}
			}
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			SetInputState(KeyInput.Type.Right);
		}
		
		else if (Input.GetKeyDown(KeyCode.A))
		{
			SetInputState(KeyInput.Type.Left);
		}
		else if (Input.GetKeyDown(KeyCode.S))
		{
			SetInputState(KeyInput.Type.Down);
		}
	}
	
	public static float fElapsedTime = 0f;
	
	private static Type inputState = KeyInput.Type.None;
	
	/// <summary>
	/// Restarts the 0.3-second expiry window for the new state.
	/// </summary>
	public static void SetInputState(KeyInput.Type setValue)
	{
		inputState = setValue;
		fElapsedTime = 0f;
	}
	
	public static void ResetTouch()
	{
		fElapsedTime = 0f;
		inputState = KeyInput.Type.None;
	}

	/// <summary>
	/// With bReset false the state stays until it is read with true or expires in UpdateFrame.
	/// </summary>
	public static KeyInput.Type GetTouch(bool bReset)
	{
		
		Type retValue = inputState;
		
		if(bReset) 
			ResetTouch();
			
		return retValue;
	}
}
