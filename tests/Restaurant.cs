using System;
using UnityEngine;

/// <summary>
/// What the restaurant-day tests do as a player: load a chosen day as the loading screen does, and
/// tap and drag on the RCGame scene (its camera shows one world unit per pixel, centred).
/// </summary>
public static class Restaurant
{
	/// <summary>Splash, then the chosen day, as a day chosen on the world map: through the loading screen.</summary>
	public static LevelController LoadDay(int chapter, int level, bool celebrityBought = false)
	{
		Host.Reset();
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		LevelData.Instance.chapter = chapter;
		LevelData.Instance.level = level;
		LevelData.Instance.levelIndex = chapter * 20 + level - 1;
		GameData.Instance.PurchasedArtists[chapter] = celebrityBought;
		LevelData.Instance.TargetScene = GameScene.Name;
		Application.LoadLevel(LoadingScene.Name);
		EngineHost.RunUntil(() => Application.loadedLevelName == GameScene.Name, 300);
		UnityEngine.Random.seed = 7;
		EngineHost.RunFrames(2);
		return LevelController.Instance;
	}

	public static Vector2 ScreenPoint(Vector3 world)
	{
		return new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
	}

	public static void Tap(Vector3 world)
	{
		EngineHost.Touch(0, ScreenPoint(world), TouchPhase.Began);
		EngineHost.Step();
		EngineHost.Touch(0, ScreenPoint(world), TouchPhase.Ended);
		EngineHost.Step();
	}

	public static void Drag(Vector3 from, Vector3 to)
	{
		EngineHost.Touch(0, ScreenPoint(from), TouchPhase.Began);
		EngineHost.Step();
		EngineHost.Touch(0, ScreenPoint(to), TouchPhase.Moved);
		EngineHost.RunFrames(3);
		EngineHost.Touch(0, ScreenPoint(to), TouchPhase.Ended);
		EngineHost.RunSeconds(0.2f);
	}

	public static readonly Vector3 BowlOnTable = GameScene.TablePosition + new Vector3(0f, 40f, 0f);

	public static Vector3 SlotOf(int ingredientId)
	{
		foreach (IngredientSlots slot in UnityEngine.Object.FindObjectsOfType(typeof(IngredientSlots)))
			if (slot.ingredientID == ingredientId) return slot.transform.position;
		throw new InvalidOperationException("No slot for ingredient " + ingredientId);
	}
}
