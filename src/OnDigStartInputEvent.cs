/*
 * Reuses the two-float position layout of OnBuildInputEvent under the OnDigStart type header.
 */
using Planet.Service.UserInput.Benchmark;

public class OnDigStartInputEvent : OnBuildInputEvent
{
	protected override InputEventType Type
	{
		get { return InputEventType.OnDigStart; }
	}
}
