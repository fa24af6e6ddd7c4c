using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Planet.Tests {
	public class MenuJobTests {
		const string Notifications = "UI Root/Shared/Options/Groups/Panel/ProfileGroup/EnableNotifications";

		// Menus and options: the options show their texts on first show, and a setting changed there is
		// kept when the game starts again on the same data.
		[Fact]
		public void An_option_set_in_the_menu_is_kept_across_a_restart ()
		{
			string data = PlayerRunner.NewDataDir ();
			string openOptions = PlayerRunner.ToMainMenu + "tap UI Root/MainMenu/MainMenu/Buttons/Options\nwait 900 " + Notifications + "\n";

			string first = PlayerRunner.Run (data, openOptions + "tap " + Notifications + "\nwait 5\nshow " + Notifications);
			Assert.Contains ("Label [UILabel text=\"EnableNotifications\"]", first);
			Assert.Contains ("Value [UILabel text=\"No\"]", first);

			string second = PlayerRunner.Run (data, openOptions + "show " + Notifications);
			Assert.Contains ("Value [UILabel text=\"No\"]", second);
		}

		// The help windows: a problem report typed in the help menu reaches the report server (the stand-in, the
		// player's HTTP proxy) with its e-mail and message, its window closes, and the confirmation's answer closes it too.
		[Fact]
		public void A_problem_report_reaches_the_report_server_and_its_confirmation_closes ()
		{
			using (var reports = new StandInServer (47400, "ReportServer.exe")) {
				string output = PlayerRunner.RunWithProxy ("http://127.0.0.1:" + reports.Port, PlayerRunner.NewDataDir (), PlayerRunner.ToMainMenu +
					"tap UI Root/MainMenu/MainMenu/Buttons/QuestionMark\n" +
					"wait 900 UI Root/MainMenu/OnlineHelp/Items/Container/ProblemReport\n" +
					"tap UI Root/MainMenu/OnlineHelp/Items/Container/ProblemReport\n" +
					"wait 900 UI Root/ModalWindowsPanel/ReportProblem/MessageInput\n" +
					"log on\n" +
					"type \"UI Root/ModalWindowsPanel/ReportProblem/MessageInput\" The chest does not open\n" +
					"type \"UI Root/ModalWindowsPanel/ReportProblem/TextInput\" player@mail.example\n" +
					"tap UI Root/ModalWindowsPanel/ReportProblem/PositiveButton\n" +
					"wait 900 UI Root/ModalWindowsPanel/DialogWindow/NegativeButton\n" +
					"show UI Root/ModalWindowsPanel\n" +
					// The report goes from its request's thread, with no sign on the screen.
					"tap UI Root/ModalWindowsPanel/DialogWindow/NegativeButton\nwait 30\n" +
					"log off\n" +
					"show UI Root/ModalWindowsPanel");

				Assert.Contains ("Problem report: type=General email=player@mail.example message=The chest does not open", reports.Output);
				Assert.DoesNotContain ("Problem report (General) not sent", output);
				Assert.Contains ("WindowLabel [UILabel text=\"ConfirmProblemReport\"]", output);
				Assert.DoesNotContain ("ReportProblem\n", output.Replace ("\r", ""));
				Assert.EndsWith ("UI Root/ModalWindowsPanel\n", output.Replace ("\r", ""));
			}
		}

		// A low rating's feedback that cannot be sent (the player's HTTP proxy a closed port): Ok on the failure message
		// shows the form again with the text typed, and leaving that form goes on to the chosen game. The RateUs window
		// comes before an online game once GamesStarted reaches the rating period (a first start below build 53 resets it).
		[Fact]
		public void A_bad_review_that_fails_to_send_and_is_left_goes_on_to_the_chosen_game ()
		{
			const string Form = "UI Root/ModalWindowsPanel/BadReviewInputWindow";
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			int closedPort = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop ();
			using (var server = new StandInServer ()) {
				string data = PlayerRunner.NewDataDir ();
				File.WriteAllText (Path.Combine (data, "PlayerPrefs.txt"), "i\tBuildNumber\t53\ni\tGamesStarted\t100\n");
				string output = PlayerRunner.RunWithProxy ("http://127.0.0.1:" + closedPort, data, server.SelectServer +
					"tap UI Root/MainMenu/MainMenu/Select/List/Items/2\n" +
					"wait 900 UI Root/ModalWindowsPanel/RateUsWindow/Slider\n" +
					"set UI Root/ModalWindowsPanel/RateUsWindow/Slider 0.2\n" +
					"tap UI Root/ModalWindowsPanel/RateUsWindow/PositiveButton\n" +
					"wait 900 " + Form + "/PositiveButton\n" +
					"type \"" + Form + "/TextInput\" player@mail.example\n" +
					"type \"" + Form + "/SecondTextInput\" The nights are too dark\n" +
					"tap " + Form + "/PositiveButton\n" +
					"wait 900 UI Root/ModalWindowsPanel/FancyMessageWindow/NegativeButton\n" +
					"show UI Root/ModalWindowsPanel/FancyMessageWindow/MessageLabel\n" +
					"tap UI Root/ModalWindowsPanel/FancyMessageWindow/NegativeButton\n" +
					"wait 900 " + Form + "/NegativeButton\n" +
					"show " + Form + "/SecondTextInput\n" +
					"tap " + Form + "/NegativeButton\n" +
					PlayerRunner.WorldLoaded +
					"show UI Root/Game/HUD/TopButtons/MenuButton", "--development");

				Assert.Contains ("MessageLabel [UILabel text=\"SendEmailFailed\"]", output);
				Assert.Contains ("SecondTextInput [UISprite sprite=] [UIInputAdvanced value=The nights are too dark]", output);
				Assert.Contains ("UI Root/Game/HUD/TopButtons/MenuButton [UISprite", output);
			}
		}
	}
}
