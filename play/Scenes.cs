using UnityEngine;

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
			case DishesScene.Name: DishesScene.Build(); break;
			case MainMenuScene.Name: MainMenuScene.Build(); break;
			case LoadingScene.Name: LoadingScene.Build(); break;
			case WorldMapScene.Name: WorldMapScene.Build(); break;
			case SlotMachineScene.Name: SlotMachineScene.Build(); break;
			case UpgradeScene.Name: UpgradeScene.Build(); break;
			case CutsceneScene.Name: CutsceneScene.Build(); break;
			case EndingScene.Name: EndingScene.Build(); break;
			case GameScene.Name: GameScene.Build(); break;
		}
	}

	/// <summary>The camera tagged MainCamera that every scene has.</summary>
	public static GameObject MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>A new object under parent.</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>A new object under parent with a tk2d sprite.</summary>
	public static GameObject Sprite(GameObject parent, string name)
	{
		GameObject sprite = Child(parent, name);
		sprite.AddComponent<tk2dSprite>();
		return sprite;
	}

	/// <summary>A new object under parent with a tk2d text mesh.</summary>
	public static GameObject Text(GameObject parent, string name)
	{
		GameObject text = Child(parent, name);
		text.AddComponent<tk2dTextMesh>();
		return text;
	}
}
