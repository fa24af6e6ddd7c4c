using Planet.Tools;
using Xunit;

namespace Planet.Tests {
	public class UiTests {
		[Fact]
		public void Day_ticks_start_at_six_in_the_morning_and_reach_midnight_at_three_quarters ()
		{
			Assert.Equal (0.25f, new TimeDate (0u).Normalized, 3);
			Assert.Equal (0.5f, new TimeDate (6000u).Normalized, 3);
			Assert.Equal (0f, new TimeDate (18000u).Normalized, 3);
			// A whole day later the clock shows the same time.
			Assert.Equal (new TimeDate (1000u).Normalized, new TimeDate (25000u).Normalized, 3);
			Assert.Equal (12000u, new TimeDate (18, 0, 0).Ticks);
		}

		[Fact]
		public void A_looping_period_runs_over_midnight_and_measures_progress_across_it ()
		{
			var night = new TimeDatePeriod (new TimeDate (22, 0, 0), new TimeDate (2, 0, 0), Loop: true);

			Assert.True (night.Contains (new TimeDate (23, 30, 0)));
			Assert.True (night.Contains (new TimeDate (1, 0, 0)));
			Assert.False (night.Contains (new TimeDate (12, 0, 0)));
			Assert.False (night.Contains (new TimeDate (2, 0, 0)));
			Assert.Equal (0.5f, night.InverseLerp (new TimeDate (0, 0, 0)), 3);
			Assert.Equal (1f, night.InverseLerp (new TimeDate (3, 0, 0)), 3);

			var day = new TimeDatePeriod (new TimeDate (6, 0, 0), new TimeDate (18, 0, 0), Loop: true);
			Assert.True (day.Contains (new TimeDate (12, 0, 0)));
			Assert.False (day.Contains (new TimeDate (23, 0, 0)));
			Assert.Equal (0.25f, day.InverseLerp (new TimeDate (9, 0, 0)), 3);
		}
	}
}
