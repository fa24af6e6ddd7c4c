/*
 * Reuses the one-boolean layout of OnFlyDownInputEvent under the OnSneakMode header.
 */
namespace Planet.Service.UserInput.Benchmark
{
	public class OnSneakModeInputEvent : OnFlyDownInputEvent
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnSneakMode; }
		}
	}
}
