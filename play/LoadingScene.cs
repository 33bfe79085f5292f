using UnityEngine;

/// <summary>
/// Builds RCLoadingScreen: the loading screen controller with its bar and hint text; it loads
/// LevelData.TargetScene in the background and switches to it once the bar is full.
/// </summary>
public static class LoadingScene
{
	public const string Name = "RCLoadingScreen";

	public static LoadingScreenController Build()
	{
		LoadingScreenController loading = new GameObject("LoadingScreen").AddComponent<LoadingScreenController>();
		loading.LoadingBar = new GameObject("LoadingBar");
		loading.HintText = new GameObject("HintText");
		loading.HintText.AddComponent<tk2dTextMesh>();
		return loading;
	}
}
