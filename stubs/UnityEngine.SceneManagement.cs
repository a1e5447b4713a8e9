// Stand-in for Unity's scene loading (namespace UnityEngine.SceneManagement): LoadScene destroys the
// scene's objects and builds the scene from the host's table at the start of the next frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
	}
}
