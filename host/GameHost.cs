// Runs the game as the engine would and takes the player's typed commands (click, key, touch,
// frames, pause, resume, show, save); after each command it tells what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class GameHost
{
	/// <summary>
	/// The State() lines as they were last printed. Changes compares the current state against this
	/// list, and Start, show and Changes replace it.
	/// </summary>
	private static List<string> s_lShown = new List<string>();

	/// <summary>Starts the program on a save folder: the menu scene is loaded and its first frame run.</summary>
	public static void Start(string strSaveDir)
	{
		// Uses the invariant culture so numbers format and parse the same on any machine locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		// Resolved to an absolute path against the current directory. Save later lists this same
		// folder.
		Engine.PersistentDataPath = Path.GetFullPath(strSaveDir);
		// Registers the builders first, so LoadScene can find "Scene_MainUI" by name.
		Scenes.Register();
		Engine.LoadScene("Scene_MainUI");
		// One frame is run before the snapshot, so s_lShown matches what Main prints first.
		Engine.Frame();
		s_lShown = State();
	}

	public static string Show()
	{
		return string.Join("\n", State()) + "\n";
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public static string Execute(string strLine)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the empty
		// pieces. For example, "  click  A  B " becomes ["click","A","B"].
		string[] aWords = strLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (aWords.Length == 0)
			return "";
		// Run returns null on success or an error text otherwise. On error s_lShown is left
		// untouched, so the next diff still compares against the last print.
		string strError = Run(aWords);
		if (strError != null)
			return strError + "\n";
		// "show" resets the baseline and prints everything. "save" prints the files without moving
		// the baseline.
		if (aWords[0] == "show")
		{
			s_lShown = State();
			return Show();
		}
		if (aWords[0] == "save")
			return Save();
		return Changes();
	}

	private static string Run(string[] aWords)
	{
		int nValue;
		float x, y;
		KeyCode key;
		switch (aWords[0])
		{
			case "click":
				if (aWords.Length < 3)
					return "usage: click OBJECT METHOD [ARG]";
				GameObject go = GameObject.Find(aWords[1]);
				if (go == null)
					return "no active object named " + aWords[1];
				if (!Engine.HasMethod(go, aWords[2]))
					return aWords[1] + " has no method " + aWords[2];
				object arg = null;
				if (aWords.Length > 3)
					arg = int.TryParse(aWords[3], out nValue) ? (object)nValue : aWords[3];
				go.SendMessage(aWords[2], arg, SendMessageOptions.DontRequireReceiver);
				Engine.Frame();
				return null;
			case "key":
				// Matching ignores case, and KeyCode.None is refused even though it parses.
				if (aWords.Length < 2 || !Enum.TryParse(aWords[1], true, out key) || key == KeyCode.None)
					return "unknown key (Escape, A, D, S)";
				Engine.PressKey(key);
				Engine.Frame();
				return null;
			case "touch":
				if (aWords.Length < 3 || !float.TryParse(aWords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(aWords[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					return "usage: touch X Y";
				Engine.TouchBegan(x, y);
				Engine.Frame();
				return null;
			case "frames":
				if (aWords.Length < 2 || !int.TryParse(aWords[1], out nValue))
					return "usage: frames N";
				// A count of zero or less runs no frame. The loop stops early once the game asks
				// to quit.
				for (int i = 0; i < nValue && !Engine.QuitRequested; i++)
					Engine.Frame();
				return null;
			case "pause":
			case "resume":
				// Pause and resume only flip the pause state; they run no frame.
				Engine.ApplicationPause(aWords[0] == "pause");
				return null;
			case "show":
			case "save":
				return null;
			default:
				return "unknown command " + aWords[0] + " (click, key, touch, frames, pause, resume, show, save, quit)";
		}
	}

	private static string Save()
	{
		StringBuilder sb = new StringBuilder();
		// A missing folder prints nothing. Each file's text is followed by a newline, in the order
		// Directory.GetFiles returns them.
		if (Directory.Exists(Engine.PersistentDataPath))
			foreach (string strFile in Directory.GetFiles(Engine.PersistentDataPath))
				sb.Append(File.ReadAllText(strFile)).Append('\n');
		return sb.ToString();
	}

	/// <summary>The lines of show that are new or changed since the last print, and "- " for those gone.</summary>
	private static string Changes()
	{
		List<string> lNow = State();
		if (lNow[0] != s_lShown[0])
		{
			s_lShown = lNow;
			return Show();
		}
		// Lines are keyed by their text before " = ". A label whose text changed therefore shows
		// as changed, not as removed and added.
		Dictionary<string, string> dicBefore = new Dictionary<string, string>();
		foreach (string strLine in s_lShown)
			dicBefore[Key(strLine)] = strLine;
		HashSet<string> setNow = new HashSet<string>();
		StringBuilder sb = new StringBuilder();
		foreach (string strLine in lNow)
		{
			setNow.Add(Key(strLine));
			string strOld;
			// Prints a line whose key is new, or whose key is known but whose text differs. For
			// example, "LabelHP = 10" becoming "LabelHP = 8" prints the new line.
			if (!dicBefore.TryGetValue(Key(strLine), out strOld) || strOld != strLine)
				sb.Append(strLine).Append('\n');
		}
		foreach (string strLine in s_lShown)
			if (!setNow.Contains(Key(strLine)))
				sb.Append("- ").Append(Key(strLine)).Append('\n');
		s_lShown = lNow;
		return sb.ToString();
	}

	private static string Key(string strLine)
	{
		// A line without " = " (a panel or switch line) is its own key.
		int nEqual = strLine.IndexOf(" = ", StringComparison.Ordinal);
		return nEqual < 0 ? strLine : strLine.Substring(0, nEqual);
	}

	/// <summary>What the player sees: scene, open panels, switches, labels, sliders, the run's figures and fever letters.</summary>
	public static List<string> State()
	{
		List<string> lLines = new List<string>();
		lLines.Add("scene " + Engine.LoadedLevel);
		List<GameObject> lObjects = Engine.ActiveObjects();
		// Counts the active labels per name, to find names that more than one label shares.
		Dictionary<string, int> dicLabelNames = new Dictionary<string, int>();
		foreach (GameObject go in lObjects)
			if (go.GetComponent<UILabel>() != null)
				dicLabelNames[go.name] = dicLabelNames.ContainsKey(go.name) ? dicLabelNames[go.name] + 1 : 1;
		foreach (GameObject go in lObjects)
		{
			if (go.GetComponent<UIPanel>() != null)
				lLines.Add("panel " + go.name);
			if (go.name.StartsWith("Container_Switch", StringComparison.Ordinal))
				lLines.Add("switch " + go.name);
		}
		foreach (GameObject go in lObjects)
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
			{
				// Shared names are prefixed with the parent's name. For example, each booster
				// button's "Label_DynamicText_Price" becomes
				// "Container_Button_Booster_Shield/Label_DynamicText_Price".
				string strName = dicLabelNames[go.name] > 1 && go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
				// Newlines in label text are flattened, so each entry stays a single line for the
				// diff.
				lLines.Add(strName + " = " + label.text.Replace("\n", " "));
			}
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null)
				lLines.Add("slider " + go.name + " = " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
		}
		if (Engine.LoadedLevel == "Scene_Game" && GameMan.m_player)
		{
			Stat stat = GameMan.m_player.m_stat;
			// Shifts x by half the game width so the left edge is 0, then divides by the block
			// size, truncating toward zero.
			int nColumn = (int)((GameMan.m_player.GetPosition().x + GameConfig.nGameWidth / 2) / GameConfig.nBlockSize);
			// The row uses integer division: stat.nGameHeight / nBlockSize, minus one.
			lLines.Add("player = row " + (stat.nGameHeight / GameConfig.nBlockSize - 1) + ", column " + nColumn + ", score " + stat.nScore + ", hp " + (int)stat.fNowHP + ", gold " + stat.nGoldGain);
			List<string> lFever = new List<string>();
			// Lists only the letters whose sprite objects are currently found by GameObject.Find.
			foreach (string strLetter in new string[] { "F", "E1", "V", "E2", "R" })
				if (GameObject.Find("Sprite_Image_Fever_" + strLetter) != null)
					lFever.Add(strLetter);
			// "on" is added while the fever edge effect object is found.
			if (GameObject.Find("Sprite_FeverEdgeEffect") != null)
				lFever.Add("on");
			lLines.Add("fever = " + string.Join(" ", lFever));
		}
		return lLines;
	}
}
