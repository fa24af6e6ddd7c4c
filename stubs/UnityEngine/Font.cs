// Part of the engine stand-in: a font asset; fonts are not shipped, so a font is a blank placeholder.
namespace UnityEngine
{
	public sealed class Font : Object
	{
	}
}
