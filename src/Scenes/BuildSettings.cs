/*
 * The build's scene list, in order: Loading, GameScene, IAP Demo.
 */
using UnityEngine.SceneManagement;

public static class BuildSettings
{
	public static void Register()
	{
		SceneManager.ClearBuild();
		SceneManager.AddToBuild("Loading", LoadingScene.Build);
		SceneManager.AddToBuild("GameScene", GameScene.Build);
		SceneManager.AddToBuild("IAP Demo", IAPDemoScene.Build);
	}
}
