// Part of the engine stand-in (UnityEngine): scene loading; src/ only imports this namespace (the one scene is made by the player).
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
	}
}
