/*
 * Runs the loading scene the way the game reaches it: the splash goes first, a target scene is
 * set, and the loading scene is loaded. After two frames it shows a localized hint and a partly
 * filled bar. Three frames later the bar is full but the scene is still the loading scene, and
 * about 0.6 seconds after that the target scene is loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The loading screen: a hint, the bar filling while LevelData.TargetScene loads, then that scene.</summary>
public class LoadingScreenTests
{
	[Fact]
	public void TheLoadingScreenShowsAHintFillsTheBarAndEndsInTheTargetScene()
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		LevelData.Instance.TargetScene = "RCWorldMap";
		Application.LoadLevel(LoadingScene.Name);
		EngineHost.RunFrames(2);

		LoadingScreenController loading = Object.FindObjectOfType<LoadingScreenController>();
		string hint = loading.HintText.GetComponent<tk2dTextMesh>().text;
		Assert.Contains(hint, Enumerable.Range(1, 23).Select(i => Localization.Get("hint" + i)));
		Assert.DoesNotContain("hint", hint);
		Assert.InRange(loading.LoadingBar.transform.localScale.x, 0.01f, 0.99f);

		EngineHost.RunFrames(3);
		Assert.Equal(1f, loading.LoadingBar.transform.localScale.x);
		Assert.Equal(LoadingScene.Name, Application.loadedLevelName);

		EngineHost.RunSeconds(0.6f);
		Assert.Equal("RCWorldMap", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}
}
