// Part of the engine stand-in: how an animation state goes on at the end of its clip.
namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4
	}
}
