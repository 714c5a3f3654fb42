// Starts the game and runs the steps of the command line:
//   host [--storage DIR] [--lang en|ja] [--server DIR] STEP...
// A number N runs N frames with no input; up down left right select cancel press that button for
// one frame; tap:X,Y touches the 960x640 screen for one frame; show prints the last frame.
using System;
using System.Collections.Generic;

public static class Program
{
	public static int Main(string[] args)
	{
		string storage = "save";
		bool japanese = false;
		List<string> steps = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--storage" && i + 1 < args.Length)
			{
				storage = args[++i];
			}
			else if (args[i] == "--lang" && i + 1 < args.Length)
			{
				japanese = args[++i] == "ja";
			}
			else if (args[i] == "--server" && i + 1 < args.Length)
			{
				UnityEngine.WWW.server_folder = args[++i];
			}
			else
			{
				steps.Add(args[i]);
			}
		}
		Host host = new Host(storage, japanese);
		foreach (string word in steps)
		{
			host.step(word);
			if (host.ended)
			{
				Console.WriteLine("the game ended");
				break;
			}
		}
		Console.Write(host.screen());
		return 0;
	}
}
