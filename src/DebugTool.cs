/*
 * Logging wrappers that forward to Unity's Debug log only while bUseDebugTool is true, which it is
 * not as declared; Toast has an empty body.
 */
using UnityEngine;

public static class DebugTool
{
	private static bool bUseDebugTool = false;

	public static void Toast(string strMsg)
	{
		
	}
	
	public static void Log(string strMsg)
	{	
		if(bUseDebugTool)
		{
			Debug.Log(strMsg);
		}
	}

	public static void LogError(string strMsg)
	{	
		if(bUseDebugTool)
		{
			Debug.LogError(strMsg);
		}
	}
}
