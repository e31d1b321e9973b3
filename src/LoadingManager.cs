using UnityEngine.SceneManagement;

public static class LoadingManager
{
	public static void LoadScene(int scene)
	{
		SceneManager.LoadScene(scene);
	}
}
