using Planet.Ads;
using Planet.Tools.NGUIExtensions;
using UnityEngine;
using Xunit;

namespace Planet.Tests {
	public class NGUIExtensionsTests {
		[Fact]
		public void A_click_message_raises_Clicked_only_while_the_button_is_enabled ()
		{
			var button = new GameObject ("Button").AddComponent<UIButtonAdv> ();
			var clicks = 0;
			button.Clicked += () => clicks++;

			button.gameObject.SendMessage ("OnClick");
			button.enabled = false;
			button.gameObject.SendMessage ("OnClick");

			Assert.Equal (1, clicks);
		}

		[Fact]
		public void A_vertical_offset_is_measured_from_the_original_anchors_and_moves_away_from_the_banner ()
		{
			var target = new GameObject ("Target").transform;
			var widget = new GameObject ("Widget").AddComponent<UIWidget> ();
			widget.SetUnifiedAnchor (target, new[] { 0, 0, 10, 60 }, NGUIExtensions.AnchorRelative.LeftRightBottom);
			var original = widget.GetAnchorsAdvanced ();

			widget.SetVerticalOffset (original, 50);
			widget.SetVerticalOffset (original, 50);
			Assert.Equal (60, widget.bottomAnchor.absolute);
			Assert.Equal (110, widget.topAnchor.absolute);
			Assert.Equal (1f, widget.rightAnchor.relative);

			widget.SetVerticalOffset (original, 50, true, OffsetDirection.Top);
			Assert.Equal (10, widget.bottomAnchor.absolute);
			Assert.Equal (10, widget.topAnchor.absolute);
		}

		[Fact]
		public void SubmitInput_submits_from_inside_the_fields_own_change_handler ()
		{
			var input = new GameObject ("Input").AddComponent<UIInputAdvanced> ();
			var submitted = 0;
			EventDelegate.Add (input.onSubmit, () => submitted++);
			EventDelegate.Add (input.onChange, () => {
				if (input.value.Contains ("\n")) input.SubmitInput ();
			});

			input.value = "hello\n";

			Assert.Equal (1, submitted);
		}

		[Fact]
		public void A_positioned_table_lays_out_again_when_a_row_is_hidden ()
		{
			var table = new GameObject ("Table").AddComponent<UITablePositioned> ();
			var rows = new UIWidget[3];
			for (var i = 0; i < rows.Length; i++) {
				rows[i] = new GameObject ("Row" + i).AddComponent<UIWidget> ();
				rows[i].transform.parent = table.transform;
			}
			table.columns = 1;
			table.Reposition ();
			var secondRowY = rows[1].transform.localPosition.y;

			rows[1].gameObject.SetActive (false);
			table.SendMessage ("Update");

			Assert.Equal (secondRowY, rows[2].transform.localPosition.y);
		}
	}
}
