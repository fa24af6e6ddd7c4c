using System.IO;
using System.Linq;
using Xunit;

namespace Planet.Tests {
	public class OnlineJobTests {
		const string Friends = "UI Root/Shared/Friendship/BackgroundInner";

		// Job 20: the first player (Guest1001) is found by the second, who asks for friendship; the first, back
		// online, sees the request and accepts it, and the second is then listed as a friend.
		[Fact]
		public void Two_players_find_each_other_and_become_friends ()
		{
			using (var server = new StandInServer (47200)) {
				string first = PlayerRunner.NewDataDir (), second = PlayerRunner.NewDataDir ();
				PlayerRunner.Run (first, server.SelectServer, "--development");
				// A request sent shows on the player's row as one to cancel; an accepted one as a friend to teleport
				// to.
				PlayerRunner.Run (second, server.SelectServer +
					"tap UI Root/MainMenu/MainMenu/Buttons/Friendship\nwait 900 " + Friends + "/Players/SearchInput\n" +
					"type \"" + Friends + "/Players/SearchInput\" Guest1001\nwait 900 " + Friends + "/Players/List/ScrollView/0\n" +
					"tap " + Friends + "/Players/List/ScrollView/0\nwait 900 " + Friends + "/Players/List/ScrollView/0/ApproveFriendship\n" +
					"tap " + Friends + "/Players/List/ScrollView/0/ApproveFriendship\nwait 900 " + Friends + "/Players/List/ScrollView/0/CancelFriendship\n", "--development");
				string output = PlayerRunner.Run (first, server.SelectServer +
					"tap UI Root/MainMenu/MainMenu/Buttons/Friendship\nwait 900 " + Friends + "/Players/List/ScrollView/0\n" +
					"tap " + Friends + "/Players/List/ScrollView/0\nwait 900 " + Friends + "/Chat/List/Instructions/MarkButton\n" +
					"tap " + Friends + "/Chat/List/Instructions/MarkButton\nwait 900 " + Friends + "/Players/List/ScrollView/0/Teleport\n" +
					"show " + Friends + "/Players/List", "--development");

				Assert.Contains ("> FIND_USER_SUCCEEDED_EVENT", server.Output);
				Assert.Contains ("[UILabel text=\"Guest1002\"]", output);
				Assert.Contains ("Status [UISprite sprite=Friendship/Buddy]", output);
			}
		}

		// Job 21: in the store's skin pack, a skin dearer than the coins is refused, a cheaper one is bought with
		// coins (100 - 50), the rewarded video finds no ad and pays nothing, and a rewarded task opens its link, then
		// pays its coins (50 + 20); the in-app coin packs stay unpaid. At the next start, once the gender and age are
		// answered, three torches bought in the survival room's store fill the first hotbar slot.
		[Fact]
		public void A_player_buys_a_skin_with_coins_and_claims_a_reward ()
		{
			const string Store = "UI Root/Shared/Store", Skins = "UI Root/Shared/SkinList", Modal = "UI Root/ModalWindowsPanel";
			using (var server = new StandInServer (47200)) {
				string data = PlayerRunner.NewDataDir ();
				// The purchases' and the reward's answers change only texts and sprites, so their waits are fixed.
				string output = PlayerRunner.Run (data, server.SelectServer +
					"tap UI Root/MainMenu/MainMenu/Buttons/Store\nwait 900 " + Store + "/Items/Grid/1000\n" +
					"tap " + Store + "/Items/Grid/1000\nwait 900 " + Skins + "/ListBackground/Items/1003\n" +
					"tap " + Skins + "/ListBackground/Items/1003\nwait 900 " + Modal + "/BuySkinItemWindow/PositiveButton\n" +
					"tap " + Modal + "/BuySkinItemWindow/PositiveButton\nwait 900 " + Modal + "/DialogWindow/NegativeButton\n" +
					"show " + Modal + "/DialogWindow/MessageLabel\ntap " + Modal + "/DialogWindow/NegativeButton\nwait 5\n" +
					"tap " + Skins + "/ListBackground/Items/1001\nwait 900 " + Modal + "/BuySkinItemWindow/PositiveButton\n" +
					"tap " + Modal + "/BuySkinItemWindow/PositiveButton\nwait 15\n" +
					"show " + Skins + "/Header/Coins\ntap " + Skins + "/BackButton\nwait 900 " + Store + "/Header/Coins\n" +
					"tap " + Store + "/Header/Coins\nwait 900 " + Store + "/Items/Grid/1\n" +
					"tap " + Store + "/Items/Grid/1\nwait 900 " + Modal + "/MessageWindow/NegativeButton\n" +
					"show " + Modal + "/MessageWindow/MessageLabel\ntap " + Modal + "/MessageWindow/NegativeButton\nwait 5\n" +
					"tap " + Store + "/Items/Grid/-2147483648\nwait 900 " + Store + "/Items/1\n" +
					"tap " + Store + "/Items/1\nwait 900 " + Modal + "/MessageWindow/NegativeButton\n" +
					"show " + Modal + "/MessageWindow/MessageLabel\ntap " + Modal + "/MessageWindow/NegativeButton\nwait 5\n" +
					"log on\ntap " + Store + "/Items/7\nwait 15\nlog off\nshow " + Store + "/Header/Coins", "--development");
				string game = PlayerRunner.Run (data, server.SelectServer +
					"tap UI Root/MainMenu/MainMenu/Buttons/Options\nwait 900 " + Modal + "/GenderAgeSelectionWindow/MaleButton\n" +
					"tap " + Modal + "/GenderAgeSelectionWindow/MaleButton\n" +
					"set " + Modal + "/GenderAgeSelectionWindow/AgeInput 25\ntap " + Modal + "/GenderAgeSelectionWindow/PositiveButton\n" +
					"wait 900 UI Root/Shared/Options/GroupsButtons/Background/Table/ControlsGroupButton\n" +
					"tap UI Root/Shared/Options/GroupsButtons/Background/Table/ControlsGroupButton\n" +
					"wait 900 UI Root/Shared/Options/Groups/Panel/ControlsGroup/TutorialEnabled\n" +
					"tap UI Root/Shared/Options/Groups/Panel/ControlsGroup/TutorialEnabled\ntap UI Root/Shared/Options/BackButton\n" +
					"wait 900 UI Root/MainMenu/MainMenu\nwait 30\n" +
					"tap UI Root/MainMenu/MainMenu/Select/List/Items/0\n" + PlayerRunner.WorldLoaded +
					"tap UI Root/Game/HUD/TopButtons/StoreButton\nwait 900 " + Store + "/Items/Grid/2001\n" +
					"tap " + Store + "/Items/Grid/2001\nwait 900 " + Modal + "/BuyQuantitativeStoreItemWindow/InnerBackground/TextInput\n" +
					"set " + Modal + "/BuyQuantitativeStoreItemWindow/InnerBackground/TextInput 3\n" +
					"tap " + Modal + "/BuyQuantitativeStoreItemWindow/PositiveButton\nwait 20\n" +
					"tap " + Store + "/BackButton\nwait 900 UI Root/Game/HUD/TopButtons/MenuButton\n" +
					"show UI Root/Game/Toolbox/Hotbar/InnerBackground/0000", "--development");

				Assert.Contains ("[UILabel text=\"InsufficientFunds\"]", output);
				Assert.Contains ("CountLabel [UILabel text=\"50\"]", output);
				Assert.Contains ("[UILabel text=\"StorePurchaseError\"]", output);
				Assert.Contains ("[UILabel text=\"UnableToLoadRewardedVideo\"]", output);
				int link = output.IndexOf ("Application.OpenURL: https://community.blocks.example/");
				Assert.True (link >= 0 && output.IndexOf ("CountLabel [UILabel text=\"70\"]") > link, output);
				Assert.Contains ("> OLD_PURCHASE_SUCCEEDED_EVENT", server.Output);
				Assert.DoesNotContain ("INAPP", server.Output);
				Assert.Contains ("CountLabel [UILabel text=\"3\"]", game);
			}
		}

		// Job 22: in a world, MediaShare asks to sign in to Facebook, the screenshot window opens, a message is
		// typed and Post (once for the publish permission, once to send) keeps the photo and its message.
		[Fact]
		public void A_screenshot_is_shared_with_a_message ()
		{
			string data = PlayerRunner.NewDataDir ();
			string output = PlayerRunner.Run (data,
				PlayerRunner.NewWorld (5, "w1") +
				"tap UI Root/Game/HUD/MediaShare/ActionButton\n" +
				"wait 900 UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" +
				"tap UI Root/ModalWindowsPanel/DialogWindow/PositiveButton\n" +
				"wait 900 UI Root/ModalWindowsPanel/ScreenshotWindow/TextInput\n" +
				"show UI Root/ModalWindowsPanel/ScreenshotWindow\n" +
				"type \"UI Root/ModalWindowsPanel/ScreenshotWindow/TextInput\" Look at my house\n" +
				"tap UI Root/ModalWindowsPanel/ScreenshotWindow/PositiveButton\n" +
				"wait 5\n" +
				"tap UI Root/ModalWindowsPanel/ScreenshotWindow/PositiveButton\n" +
				"wait 5\n" +
				"show UI Root/ModalWindowsPanel");

			Assert.Contains ("[UILabel text=\"Post\"]", output);
			string[] photos = Directory.GetFiles (Path.Combine (data, "Facebook", "photos"), "*.png");
			Assert.Single (photos);
			Assert.Equal (new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, File.ReadAllBytes (photos[0]).Take (4));
			Assert.Equal ("Look at my house", File.ReadAllText (Path.ChangeExtension (photos[0], ".txt")));
			Assert.DoesNotContain ("ScreenshotWindow", output.Substring (output.LastIndexOf ("UI Root/ModalWindowsPanel")));
		}
	}
}
