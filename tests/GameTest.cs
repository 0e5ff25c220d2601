// Base of the tests: each test is a new start of the program on its own save folder, driven by the
// host's typed commands; a script exception fails the command that caused it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	private static Dictionary<FieldInfo, object> s_dicInitialStatics;
	protected readonly string m_strSaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Start();
	}

	/// <summary>Starts the program again on the same folder, as after a quit: static state is new.</summary>
	protected void Start()
	{
		ResetStatics();
		AndroidJavaObject.s_bBillingAnswersPaid = false;
		UnityEngine.Random.InitState(7);
		GameHost.Start(m_strSaveDir);
		AssertNoErrors();
	}

	public void Dispose()
	{
		if (Directory.Exists(m_strSaveDir))
			Directory.Delete(m_strSaveDir, true);
	}

	protected string Do(string strCommand)
	{
		string strOutput = GameHost.Execute(strCommand);
		AssertNoErrors();
		return strOutput;
	}

	protected static void AssertNoErrors()
	{
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	/// <summary>The save file as it is on disk.</summary>
	protected SaveDataForm Saved
	{
		get { return JsonConvert.DeserializeObject<SaveDataForm>(File.ReadAllText(Path.Combine(m_strSaveDir, "SaveData.json"))); }
	}

	/// <summary>Changes the save file on disk and starts the program again on it.</summary>
	protected void RestartWith(Action<SaveDataForm> change)
	{
		SaveDataForm data = Saved;
		change(data);
		File.WriteAllText(Path.Combine(m_strSaveDir, "SaveData.json"), JsonConvert.SerializeObject(data));
		Start();
	}

	protected static string Text(string strName)
	{
		return GameObject.Find(strName).GetComponent<UILabel>().text;
	}

	protected static bool Shown(string strName)
	{
		return GameObject.Find(strName) != null;
	}

	protected static int Calls(string strPrefix)
	{
		return Engine.ServiceCalls.FindAll(s => s.StartsWith(strPrefix, StringComparison.Ordinal)).Count;
	}

	/// <summary>Starts a run from the menu, past the first-game guide when it shows.</summary>
	protected void StartRun()
	{
		Do("click GUIManager GameStart");
		if (Shown("Panel_GameGuide"))
			Do("click TutorialMan GameStartAgree");
	}

	/// <summary>Runs frames until the condition holds; fails after the given number of frames.</summary>
	protected void RunUntil(Func<bool> condition, int nMaxFrames)
	{
		for (int i = 0; i < nMaxFrames && !condition(); i++)
			Do("frames 1");
		Assert.True(condition(), "condition not reached in " + nMaxFrames + " frames");
	}

	/// <summary>Every static field of the game and its stand-ins back to its value at the first start.</summary>
	private static void ResetStatics()
	{
		Assembly asm = typeof(GUIManager).Assembly;
		if (s_dicInitialStatics == null)
		{
			s_dicInitialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in asm.GetTypes())
			{
				if (type.IsGenericTypeDefinition)
					continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo fi in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!fi.IsLiteral && !fi.IsInitOnly)
						s_dicInitialStatics[fi] = Copy(fi.GetValue(null));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> kv in s_dicInitialStatics)
			kv.Key.SetValue(null, Copy(kv.Value));
	}

	private static object Copy(object value)
	{
		if (value is Array)
			return ((Array)value).Clone();
		if (value is IList && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}
}
