/*
 * Helpers that format a number with the current culture's group separators, and that log a network
 * error and return to the title scene.
 */
using UnityEngine;

public static class Util
{
	public static string Comma3(int nInt)
	{
		return string.Format("{0:n0}", nInt);
	}
	public static void ProcNetworkFailed(string error)
	{
		DebugTool.LogError(error);
		Application.LoadLevel("TitlePageScene");
	}
}
