/// <summary>
/// The scene-loaded hook: builds the objects of the scene the game's code loaded, as Unity does
/// with a scene file. Program and the tests hand it to EngineHost.SceneLoaded.
/// </summary>
public static class Scenes
{
	public static void Build(string scene)
	{
		switch (scene)
		{
			case SplashScene.Name: SplashScene.Build(); break;
			case GameScene.Name: GameScene.Build(); break;
			case LoadingScene.Name: LoadingScene.Build(); break;
		}
	}
}
