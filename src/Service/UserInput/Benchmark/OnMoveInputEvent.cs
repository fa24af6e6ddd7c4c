/*
 * Reuses the two-float position layout of OnBuildInputEvent under the OnMove header.
 */
namespace Planet.Service.UserInput.Benchmark
{
	public class OnMoveInputEvent : OnBuildInputEvent
	{
		protected override InputEventType Type
		{
			get { return InputEventType.OnMove; }
		}
	} 
}
