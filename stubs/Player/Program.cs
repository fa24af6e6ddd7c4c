// The stand-in player: the engine's part of starting the game. Its issue gives it the frame loop.
using System;

namespace Player {
	public static class Program {
		public static int Main (string[] args)
		{
			Console.WriteLine ("The engine stand-in is not there yet: nothing to start.");
			return 0;
		}
	}
}
