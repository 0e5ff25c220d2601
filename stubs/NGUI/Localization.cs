// Stand-in for NGUI's localization: one language, read from the "key = value" lines of
// Resources/English.txt; UILocalize writes the text of its key into the label beside it.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	private static Localization s_instance;
	private Dictionary<string, string> m_dicValues = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new Localization();
				TextAsset asset = Resources.Load("English") as TextAsset;
				foreach (string strLine in asset.text.Split('\n'))
				{
					int nEqual = strLine.IndexOf('=');
					if (nEqual > 0)
						s_instance.m_dicValues[strLine.Substring(0, nEqual).Trim()] = strLine.Substring(nEqual + 1).Trim().Replace("\\n", "\n");
				}
			}
			return s_instance;
		}
	}

	/// <summary>The text of the key, or the key itself when the table has no such entry.</summary>
	public string Get(string strKey)
	{
		string strValue;
		return m_dicValues.TryGetValue(strKey, out strValue) ? strValue : strKey;
	}

	public static string Localize(string strKey)
	{
		return instance.Get(strKey);
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		OnLocalize(Localization.instance);
	}

	void OnLocalize(Localization loc)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
			label.text = loc.Get(key);
	}
}

public static class NGUITools
{
	/// <summary>Every active component of the type in the scene.</summary>
	public static T[] FindActive<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>();
	}

	/// <summary>Sends the message to every active object of the scene.</summary>
	public static void Broadcast(string strFunction, object param)
	{
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			go.SendMessage(strFunction, param, SendMessageOptions.DontRequireReceiver);
	}
}
