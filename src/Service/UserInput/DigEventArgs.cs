/*
 * Carries when a dig hold began and the hold delay, both settable so a deserializer can fill them.
 */
namespace Planet.Service.UserInput
{
	public class DigEventArgs
	{
		public DigEventArgs(float timeDigStart, float digTimeDelay)
		{
			TimeDigStart = timeDigStart;
			DigTimeDelay = digTimeDelay;
		}

		public float DigTimeDelay { get; set; }

		public float TimeDigStart { get; set; }
	}
}
