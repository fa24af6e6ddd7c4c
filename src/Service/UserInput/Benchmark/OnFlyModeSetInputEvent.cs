/*
 * Reuses the one-boolean layout of OnFlyDownInputEvent under the OnFlyModeSet header.
 */
namespace Planet.Service.UserInput.Benchmark
{
	public class OnFlyModeSetInputEvent : OnFlyDownInputEvent
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnFlyModeSet; }
		}
	}
}
