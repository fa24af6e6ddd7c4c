// Part of the engine stand-in: a projector (used for blob shadows); it holds whether it is on and projects nothing.
namespace UnityEngine
{
	public sealed class Projector : Behaviour
	{
	}
}
