using System;
using System.IO;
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

		// Job 17: a guest registers an e-mail account (the e-mail and a nickname) and the stand-in mails its password;
		// from another data folder a wrong password is refused with the dialog that offers the reset, and the mailed
		// one signs in to the same account, the menu showing the e-mail.
		[Fact]
		public void An_e_mail_account_is_registered_and_its_mailed_password_signs_in_elsewhere ()
		{
			const string Modal = "UI Root/ModalWindowsPanel", Window = Modal + "/MultipleInputWindow";
			const string Bonus = "tap " + Modal + "/DailyBonusWindow/NegativeButton\nwait 30\n";
			const string EmailWindow = "tap UI Root/MainMenu/MainMenu/Account/LogOutButton\nwait 900 " + Window + "\n";
			Func<string, string> fields = second => "set " + Window + "/TextInput alice@example.com\nset " + Window + "/SecondTextInput " + second +
				"\ntap " + Window + "/PositiveButton\n";
			Func<string, string> accountId = data => Regex.Match (File.ReadAllText (Path.Combine (data, "PlayerPrefs.txt")), "AkkaServerAuthId\t(\\d+)").Groups[1].Value;
			using (var server = new StandInServer ()) {
				string first = PlayerRunner.NewDataDir (), second = PlayerRunner.NewDataDir ();
				PlayerRunner.Run (first, server.SelectServer + Bonus + EmailWindow + "tap " + Window + "/NeutralButton\nwait 900 " + Window + "\n" +
					fields ("Alice") + "wait 90\n", "--development");
				string password = Regex.Match (server.Output, "Mail to: alice@example.com \\| .*your password is (\\w+)").Groups[1].Value;
				string output = PlayerRunner.Run (second, server.SelectServer + Bonus +
					EmailWindow + fields ("wrong") + "wait 900 " + Modal + "/DialogWindow\nshow " + Modal + "/DialogWindow\n" +
					"tap " + Modal + "/DialogWindow/NegativeButton\nwait 30\n" +
					EmailWindow + fields (password) + "wait 90\nshow UI Root/MainMenu/MainMenu/Account/AccountLabel", "--development");

				Assert.NotEmpty (password);
				Assert.Contains ("[UILabel text=\"WrongPasswordMessage\"]", output);
				Assert.Contains ("[UILabel text=\"ResetPasswordButton\"]", output);
				Assert.Contains ("AccountLabel [UILabel text=\"alice@example.com\"]", output);
				Assert.NotEmpty (accountId (first));
				Assert.Equal (accountId (first), accountId (second));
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
		// the nearest free chunk with the HUD back, and the map's home button brings the player back to the spawn. The
		// map's chunk numbers then take the player to a far chunk and from there to the one beside it.
		[Fact]
		public void A_player_teleports_from_the_spawn_to_a_free_chunk_and_home ()
		{
			const string Position = "show UI Root/Game/HUD/PositionInfo/PositionLabel\n", Map = "UI Root/Game/Windows/MapWindow/Background";
			Func<int, int, string> toChunk = (x, z) => "tap UI Root/Game/HUD/PositionInfo/Position/Frame\nwait 900 " + Map + "/TeleportButton\n" +
				"set " + Map + "/XInput " + x + "\nset " + Map + "/ZInput " + z + "\ntap " + Map + "/TeleportButton\n" + PlayerRunner.WorldLoaded;
			using (var server = new StandInServer ()) {
				string output = PlayerRunner.Run (PlayerRunner.NewDataDir (), server.SelectServer +
					"tap UI Root/ModalWindowsPanel/DailyBonusWindow/NegativeButton\n" +
					"tap UI Root/MainMenu/MainMenu/Select/List/Items/3\n" + PlayerRunner.WorldLoaded + "touch 640 150 3\n" +
					"wait 900 UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NeutralButton\n" +
					"show UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/WindowLabel\n" +
					"tap UI Root/ModalWindowsPanel/ThreeButtonsDialogWindow/NeutralButton\n" + PlayerRunner.WorldLoaded + Position +
					"tap UI Root/Game/HUD/PositionInfo/Position/Frame\nwait 900 UI Root/Game/Windows/MapWindow/Background/HomeButton\n" +
					"tap UI Root/Game/Windows/MapWindow/Background/HomeButton\n" + PlayerRunner.WorldLoaded + Position +
					toChunk (-12, 8) + toChunk (-11, 8) + Position, "--development");

				int spawnZone = output.IndexOf ("[UILabel text=\"SpawnZoneBuild\"]");
				int free = output.IndexOf ("PositionLabel [UILabel text=\"-8, 33, 8", spawnZone + 1);
				Assert.True (spawnZone >= 0 && free > spawnZone, output);
				Assert.Contains ("PositionLabel [UILabel text=\"8, 36, 8", output.Substring (free + 1));
				// The last position shown, after the second teleport by chunk numbers: chunk -11, 8.
				Assert.Matches ("^-168, \\d+, 136 ", Regex.Match (output, "PositionLabel \\[UILabel text=\"(.*?)\"", RegexOptions.RightToLeft).Groups[1].Value);
				Assert.Equal (4, Regex.Matches (server.Output, "> TELEPORT_SUCCEEDED_EVENT").Count);
			}
		}

		// Job 19: in the creative world with chunks to rent, a chunk rented for five days is given a title in the rented
		// chunks list; at the next start the list shows it.
		[Fact]
		public void A_rented_chunk_keeps_its_title_after_a_restart ()
		{
			const string Modal = "UI Root/ModalWindowsPanel", Rent = "UI Root/Game/HUD/RentChunk", Menu = "UI Root/Game/Windows/GameMenu/Content/";
			const string List = "UI Root/Game/Windows/RentedChunksListWindow/Background/ItemsList/ScrollView";
			const string Bonus = "tap " + Modal + "/DailyBonusWindow/NegativeButton\nwait 30\n";
			const string Join = "tap UI Root/MainMenu/MainMenu/Select/List/Items/2\n" + PlayerRunner.WorldLoaded + "tap UI Root/Game/HUD/TopButtons/MenuButton\n";
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				PlayerRunner.Run (data, server.SelectServer + Bonus + Join + "wait 900 " + Menu + "3.BuyChunkButton\ntap " + Menu + "3.BuyChunkButton\n" +
					"wait 900 " + Rent + "/Buttons/ChunkButton\ntap " + Rent + "/Buttons/ChunkButton#1\ntap " + Rent + "/RentButton\n" +
					"wait 900 " + Modal + "/SliderWindow\nset " + Modal + "/SliderWindow/TextInput 5\ntap " + Modal + "/SliderWindow/PositiveButton\n" +
					"wait 900 " + Modal + "/DialogWindow\ntap " + Modal + "/DialogWindow/NegativeButton\ntap " + Rent + "/ChunkListButton\n" +
					"wait 900 " + List + "/0\ntap " + List + "/0/ChangeTitleButton\nwait 900 " + Modal + "/InputWindow\n" +
					"type \"" + Modal + "/InputWindow/TextInput\" My Chunk\ntap " + Modal + "/InputWindow/PositiveButton\nwait 30\n", "--development");
				// The second login brings up the first-time setup, the gender and age prompt over the options.
				string output = PlayerRunner.Run (data, server.SelectServer + Bonus + "tap " + Modal + "/GenderAgeSelectionWindow/NegativeButton\n" +
					"wait 900 UI Root/Shared/Options/BackButton\ntap UI Root/Shared/Options/BackButton\nwait 900 UI Root/MainMenu/MainMenu\nwait 30\n" +
					Join + "wait 900 " + Menu + "2.RentedChunksButton\n" +
					"tap " + Menu + "2.RentedChunksButton\nwait 900 " + List + "/0\nshow " + List, "--development");

				Assert.Contains ("> SET_CHUNK_TITLE_SUCCEEDED_EVENT", server.Output);
				Assert.Contains ("Label [UILabel text=\"My Chunk\"]", output);
			}
		}
	}
}
