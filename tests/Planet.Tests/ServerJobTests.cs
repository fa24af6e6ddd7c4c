using System.Text.RegularExpressions;
using Xunit;

namespace Planet.Tests {
	// The online jobs on the multiplayer stand-in (stubs/Server): the player's --development build opens the
	// server selection screen; the stand-in's address typed into its fields is kept, and Start connects.
	public class ServerJobTests {
		const string Rooms = "UI Root/MainMenu/OwnedRooms/Background";
		const string CreateAndJoinRoom =
			"tap UI Root/MainMenu/MainMenu/Select/List/Items/1\nwait 30\n" +
			"tap " + Rooms + "/Tabs/OwnMapsButton\nwait 20\n" +
			"tap " + Rooms + "/InnerBackground/OwnMapsPartial/CreateButton\nwait 10\n" +
			"type \"" + Rooms + "/InnerBackground/CreatePartial/NameInput\" My Room\n" +
			"tap " + Rooms + "/InnerBackground/CreatePartial/SaveButton\nwait 30\n" +
			"show " + Rooms + "/InnerBackground/OwnMapsPartial/List\n" +
			"tap " + Rooms + "/InnerBackground/OwnMapsPartial/List/ScrollView/0\nwait 200\n";

		// Job 17: a new player registers as a guest and logs in, reaching the online menu with its coins; Survival
		// starts the tutorial, and skipping it goes on into the online Survival room. Started again, the player logs
		// in with the kept credentials, without registering anew.
		[Fact]
		public void A_new_player_registers_logs_in_and_logs_in_again_after_a_restart ()
		{
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				string first = PlayerRunner.Run (data, server.SelectServer + "show UI Root/MainMenu/MainMenu/Buttons/MoreCoins\n" +
					"tap UI Root/ModalWindowsPanel/DailyBonusWindow/NegativeButton\nwait 30\n" +
					"tap UI Root/MainMenu/MainMenu/Select/List/Items/0\nwait 150\n" +
					"tap UI Root/Game/HUD/RandomButton\nwait 10\n" +
					"tap UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\nwait 300\n" +
					"show UI Root/Game/HUD/PositionInfo", "--development");
				PlayerRunner.Run (data, server.SelectServer, "--development");

				Assert.Contains ("Label [UILabel text=\"100\"]", first);
				Assert.Contains ("PositionLabel [UILabel text=\"8, 36, 8", first);
				Assert.Contains ("> JOIN_MAP_SUCCEEDED_EVENT", server.Output);
				Assert.Single (Regex.Matches (server.Output, "> REGISTER_SUCCEEDED_EVENT"));
				Assert.Equal (2, Regex.Matches (server.Output, "> LOGIN_SUCCEEDED_EVENT").Count);
			}
		}

		// Job 18: the player creates an own room, finds it in the own rooms' list and joins it.
		[Fact]
		public void A_player_creates_an_own_room_and_joins_it ()
		{
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				string output = PlayerRunner.Run (data, server.SelectServer + CreateAndJoinRoom, "--development");

				Assert.Contains ("Label [UILabel text=\"My Room\"]", output);
				Assert.Contains ("TYPE_OWN: My Room", server.Output);
				Assert.Contains ("> JOIN_MAP_SUCCEEDED_EVENT", server.Output);
			}
		}

		// Job 19: in the room the world loads around the player, and a chat message comes back from the server
		// with the player's nickname.
		[Fact]
		public void A_player_sees_the_world_load_and_chats ()
		{
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				string output = PlayerRunner.Run (data, server.SelectServer + CreateAndJoinRoom +
					"wait 400\n" +
					"show UI Root/Game/HUD/PositionInfo\n" +
					"tap UI Root/Game/HUD/TopButtons/ChatButton\nwait 10\n" +
					"type \"UI Root/ModalWindowsPanel/ChatInputWindow/TextInput\" Hello there\n" +
					"tap UI Root/ModalWindowsPanel/ChatInputWindow/PositiveButton\nwait 20\n" +
					"show UI Root/Game/HUD/ChatMessagesWindow", "--development");

				Assert.Contains ("> CHUNK_DATA_EVENT", server.Output);
				Assert.Contains ("PositionLabel [UILabel text=\"8, 36, 8", output);
				Assert.Matches ("TextLabel \\[UILabel text=\"Guest\\d+: Hello there\"\\]", output);
			}
		}
	}
}
