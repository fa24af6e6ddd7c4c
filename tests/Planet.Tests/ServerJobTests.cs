using System.Text.RegularExpressions;
using Xunit;

namespace Planet.Tests {
	// The online jobs on the multiplayer stand-in (stubs/Server): the player's --development build opens the
	// server selection screen; the stand-in's address typed into its fields is kept, and Start connects.
	public class ServerJobTests {
		const string Rooms = "UI Root/MainMenu/OwnedRooms/Background";
		const string CreateAndJoinRoom =
			"tap UI Root/MainMenu/MainMenu/Select/List/Items/1\nwait 900 " + Rooms + "/Tabs/OwnMapsButton\n" +
			"tap " + Rooms + "/Tabs/OwnMapsButton\nwait 900 " + Rooms + "/InnerBackground/OwnMapsPartial/CreateButton\n" +
			"tap " + Rooms + "/InnerBackground/OwnMapsPartial/CreateButton\nwait 900 " + Rooms + "/InnerBackground/CreatePartial/NameInput\n" +
			"type \"" + Rooms + "/InnerBackground/CreatePartial/NameInput\" My Room\n" +
			"tap " + Rooms + "/InnerBackground/CreatePartial/SaveButton\nwait 900 " + Rooms + "/InnerBackground/OwnMapsPartial/List/ScrollView/0\n" +
			"show " + Rooms + "/InnerBackground/OwnMapsPartial/List\n" +
			"tap " + Rooms + "/InnerBackground/OwnMapsPartial/List/ScrollView/0\n" + PlayerRunner.WorldLoaded;

		// Job 17: a new player registers as a guest and logs in, reaching the online menu with its coins; Survival
		// starts the tutorial, and skipping it goes on into the online Survival room. Started again, the player logs
		// in with the kept credentials, without registering anew.
		[Fact]
		public void A_new_player_registers_logs_in_and_logs_in_again_after_a_restart ()
		{
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				string first = PlayerRunner.Run (data, server.SelectServer + "show UI Root/MainMenu/MainMenu/Buttons/MoreCoins\n" +
					"tap UI Root/ModalWindowsPanel/DailyBonusWindow/NegativeButton\n" +
					"tap UI Root/MainMenu/MainMenu/Select/List/Items/0\nwait 1800 UI Root/Game/HUD/RandomButton\n" +
					"tap UI Root/Game/HUD/RandomButton\nwait 900 UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" +
					"tap UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" + PlayerRunner.WorldLoaded +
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
		// with the player's nickname; one with a bad word is refused.
		[Fact]
		public void A_player_sees_the_world_load_and_chats ()
		{
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				string output = PlayerRunner.Run (data, server.SelectServer + CreateAndJoinRoom +
					"show UI Root/Game/HUD/PositionInfo\n" +
					"tap UI Root/Game/HUD/TopButtons/ChatButton\nwait 900 UI Root/ModalWindowsPanel/ChatInputWindow/TextInput\n" +
					"type \"UI Root/ModalWindowsPanel/ChatInputWindow/TextInput\" Hello fuck there\n" +
					"tap UI Root/ModalWindowsPanel/ChatInputWindow/PositiveButton\nwait 900 UI Root/Game/HUD/TopButtons/ChatButton\n" +
					"tap UI Root/Game/HUD/TopButtons/ChatButton\nwait 900 UI Root/ModalWindowsPanel/ChatInputWindow/TextInput\n" +
					"type \"UI Root/ModalWindowsPanel/ChatInputWindow/TextInput\" Hello there\n" +
					// The server answers in order: the refusal of the first message comes before the second one.
					"tap UI Root/ModalWindowsPanel/ChatInputWindow/PositiveButton\nwait 900 UI Root/Game/HUD/ChatMessagesWindow/ScrollView/Items/0000000\n" +
					"show UI Root/Game/HUD/ChatMessagesWindow\nshow UI Root/Game/HUD/SystemMessagesWindow", "--development");

				Assert.Contains ("> CHUNK_DATA_EVENT", server.Output);
				Assert.Contains ("PositionLabel [UILabel text=\"8, 36, 8", output);
				Assert.Matches ("TextLabel \\[UILabel text=\"Guest\\d+: Hello there\"\\]", output);
				Assert.Contains ("TextLabel [UILabel text=\"BadWord\"]", output);
				Assert.DoesNotContain ("fuck", output);
			}
		}

		// Job 19: in the renewable creative world, building on the spawn asks to go elsewhere; its teleport lands on
		// the nearest free chunk with the HUD back, and the map's home button brings the player back to the spawn.
		[Fact]
		public void A_player_teleports_from_the_spawn_to_a_free_chunk_and_home ()
		{
			const string Position = "show UI Root/Game/HUD/PositionInfo/PositionLabel\n";
			using (var server = new StandInServer ()) {
				string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), server.SelectServer +
					"tap UI Root/ModalWindowsPanel/DailyBonusWindow/NegativeButton\n" +
					"tap UI Root/MainMenu/MainMenu/Select/List/Items/3\n" + PlayerRunner.WorldLoaded + "touch 640 150 3\n" +
					"wait 900 UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NeutralButton\n" +
					"show UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/WindowLabel\n" +
					"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NeutralButton\n" + PlayerRunner.WorldLoaded + Position +
					"tap UI Root/Game/HUD/PositionInfo/Position/Frame\nwait 900 UI Root/Game/Windows/MapWindow/Background/HomeButton\n" +
					"tap UI Root/Game/Windows/MapWindow/Background/HomeButton\n" + PlayerRunner.WorldLoaded + Position, "--development");

				int spawnZone = output.IndexOf ("[UILabel text=\"SpawnZoneBuild\"]");
				int free = output.IndexOf ("PositionLabel [UILabel text=\"-8, 33, 8", spawnZone + 1);
				Assert.True (spawnZone >= 0 && free > spawnZone, output);
				Assert.Contains ("PositionLabel [UILabel text=\"8, 36, 8", output.Substring (free + 1));
				Assert.Equal (2, Regex.Matches (server.Output, "> TELEPORT_SUCCEEDED_EVENT").Count);
			}
		}
	}
}
