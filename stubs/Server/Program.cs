// A stand-in for the game's multiplayer server, which is not part of this project: a console program that
// listens on 127.0.0.1 only and speaks the game's protocol (a 4-byte big-endian length, then a protobuf
// pMessage, with the game's own `protocol` classes). It keeps its state in memory (accounts, rooms, a plain
// generated world with each room's edits, players, chat) and answers the actions that the game's sign-in,
// rooms and online play send. Handlers are methods of the partial class GameServer marked [On(type)], one
// file an area (SignIn.cs, Rooms.cs, Play.cs).
//
//     dotnet run --project stubs/Server -- PORT
using System;

namespace Server {
	public static class Program {
		public static int Main (string[] args)
		{
			int port;
			if (args.Length != 1 || !int.TryParse (args[0], out port)) {
				Console.Error.WriteLine ("usage: Server PORT");
				return 2;
			}
			new GameServer ().Run (port);
			return 0;
		}
	}
}
