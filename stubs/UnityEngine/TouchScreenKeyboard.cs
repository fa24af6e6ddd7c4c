// Part of the engine stand-in: the on-screen keyboard of touch devices; the stand-in player types through its commands, so it never shows.
namespace UnityEngine
{
	public sealed class TouchScreenKeyboard
	{
		public static bool visible { get { return false; } }
	}
}
