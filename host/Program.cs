// The start: dotnet run --project host -- SAVEDIR
// SAVEDIR holds the save file, so a second start on the same folder continues the same player.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		GameHost.Start(args.Length > 0 ? args[0] : "save");
		Console.Write(GameHost.Show());
		string strLine;
		while ((strLine = Console.ReadLine()) != null)
		{
			if (strLine.Trim() == "quit")
				break;
			Console.Write(GameHost.Execute(strLine));
			if (Engine.QuitRequested)
			{
				Console.WriteLine("the game has quit");
				break;
			}
		}
		return 0;
	}
}
