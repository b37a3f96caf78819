// The start: runs the game (or a scene whose name follows the save folder) in real time and reads typed commands (screen, click <path>, type <path>=<text>, wait <seconds>, quit).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Player
{
	public static class Program
	{
		/// <summary>
		/// Target frame length, about 16.7 ms; the sleep at the end of the loop pads each pass out
		/// to it.
		/// </summary>
		private const float FrameTime = 1f / 60f;

		public static int Main(string[] args)
		{
			string save = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
			UnityEngine.Debug.Verbose = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
			BlockingCollection<string> commands = new BlockingCollection<string>();
			// Reads stdin on its own thread so frames keep stepping while nothing is typed. End of
			// input queues quit, so a piped script always ends the run, and as a background thread
			// it cannot keep the process alive.
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					commands.Add(line);
				commands.Add("quit");
			}) { IsBackground = true };
			GameHost.Start(save, args.Length > 1 ? args[1] : GameHost.LoadingScene);
			reader.Start();
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			double waitUntil = 0;
			while (true)
			{
				double now = clock.Elapsed.TotalSeconds;
				// Steps by the real time since the last step, capped at 0.1 s, so a slow command
				// or a pause never makes one large jump.
				GameHost.Step((float)Math.Min(now - last, 0.1));
				last = now;
				// During a wait, frames still step but commands stay queued; at most one command
				// runs per frame.
				if (now >= waitUntil && commands.TryTake(out string command))
				{
					string[] parts = command.Trim().Split(' ', 2);
					string arg = parts.Length > 1 ? parts[1].Trim() : "";
					switch (parts[0])
					{
						case "":
							break;
						case "screen":
							Console.Write(GameHost.Screen());
							Console.WriteLine("--");
							break;
						case "click":
							Console.WriteLine(GameHost.Click(arg) ? "clicked " + arg : "no active object at " + arg);
							break;
						case "type":
							string[] typed = arg.Split('=', 2);
							Console.WriteLine(typed.Length == 2 && GameHost.Type(typed[0], typed[1]) ? "typed into " + typed[0] : "no active input at " + typed[0]);
							break;
						case "wait":
							waitUntil = now + double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
							break;
						case "quit":
							GameHost.Quit();
							Console.WriteLine("saved to " + UnityEngine.Application.persistentDataPath);
							return 0;
						default:
							Console.WriteLine("commands: screen | click <path> | type <path>=<text> | wait <seconds> | quit");
							break;
					}
					Console.Out.Flush();
				}
				// Sleeps the rest of the frame: with last at 2.000 s and the clock at 2.010 s,
				// 6.67 ms remain, cut to 6; a late frame sleeps 0.
				Thread.Sleep(Math.Max(0, (int)((last + FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
			}
		}
	}
}
