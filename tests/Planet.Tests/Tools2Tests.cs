using Planet.Tools;
using UnityEngine;
using Xunit;

namespace Planet.Tests {
	public class Tools2Tests {
		[Fact]
		public void A_nickname_check_points_at_the_first_character_a_nickname_may_not_hold ()
		{
			// Spaces pass: the callers trim the name only after the check.
			Assert.Equal (-1, " Steve_the-2nd ".ValidateUserName ());
			Assert.Equal (-1, "Стив".ValidateUserName ());
			Assert.Equal (3, "Ste[v]e!".ValidateUserName ());
		}

		[Fact]
		public void A_world_name_must_be_plain_ascii_and_usable_as_a_folder_name ()
		{
			Assert.True ("My World 2".IsASCIIString ());
			Assert.False ("Welt Süd".IsASCIIString ());
			Assert.True ("My World 2".IsAllowedName ());
			Assert.False ("worlds/mine".IsAllowedName ());
			Assert.False ("what?".IsAllowedName ());
		}

		[Fact]
		public void A_fishing_line_runs_from_start_to_end_and_bends_toward_the_control_point ()
		{
			var points = new Vector3[5];
			var start = new Vector3 (0f, 2f, 0f);
			var control = new Vector3 (2f, 2f, 0f);
			var end = new Vector3 (4f, 0f, 0f);

			BezierCurve.GetCurve (start, control, end, ref points);

			Assert.Equal (start, points[0]);
			Assert.Equal (end, points[4]);
			// Halfway: a quarter of each end and half the control point.
			Assert.Equal (2f, points[2].x, 4);
			Assert.Equal (1.5f, points[2].y, 4);
			// Above the straight line between the ends, on the control point's side.
			Assert.True (points[1].y > 1.5f);
		}
	}
}
