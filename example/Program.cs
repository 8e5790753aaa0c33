// The start: dotnet run --project example -- [--lite] [--prefs FILE] [SCENE]
// Loads the scene, then runs the commands read from standard input, one a line.
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			bool lite = false;
			string prefs = null, scene = "Menu";
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--lite") lite = true;
				else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else scene = args[i];
			}
			var runner = new Runner(lite, prefs, Console.WriteLine);
			runner.Start(scene);
			string line;
			while (!runner.HasQuit && (line = Console.ReadLine()) != null) runner.Command(line);
			return 0;
		}
	}
}
