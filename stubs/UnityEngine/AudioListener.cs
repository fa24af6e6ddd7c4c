// Part of the engine stand-in: the ears of the scene; it is switched on and off and hears nothing.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
	}
}
