using UnityEngine;
using static Scenes;

/// <summary>
/// Builds the first scene, RCSplashScreen, as Unity would load it: the camera, the animated logo,
/// the splash controller, and the persistent singletons that every later scene reaches through
/// Instance.
/// </summary>
public static class SplashScene
{
	public const string Name = "RCSplashScreen";

	public static SplashScreenController Build()
	{
		Scenes.MainCamera();

		GameObject managers = new GameObject("GameManagers");
		LoadXmlData xml = Persistent<LoadXmlData>(managers);
		xml.GameAsset = Resources.Load("DialogData") as TextAsset;
		GameData data = Persistent<GameData>(managers);
		// The inspector keeps the custom profile names empty, not null, until a player names one.
		data.playerCustomName1 = data.playerCustomName2 = data.playerCustomName3 = "";
		// The daily-reward calendar's seven days, which DailyRewardController indexes.
		data.isBonusAvailable = new bool[7];
		data.isBonusClaimed = new bool[7];
		Persistent<LevelData>(managers);
		Persistent<RecipeController>(managers);
		Persistent<CustomerData>(managers);
		Persistent<UpgradeItemData>(managers);
		Persistent<UpgradeTimeSystem>(managers);
		Persistent<SocialPlatformController>(managers);
		Persistent<AdsManager>(managers);
		Persistent<AnalyticsManager>(managers);
		Persistent<NotificationManager>(managers);
		Persistent<UnibillController>(managers);
		Persistent<SocialController>(managers);
		managers.AddComponent<AudioController>();

		BuildLogo();

		return new GameObject("SplashScreen").AddComponent<SplashScreenController>();
	}

	static T Persistent<T>(GameObject holder) where T : SingletonMonoBehaviour<T>
	{
		T singleton = holder.AddComponent<T>();
		singleton.isPersistent = true;
		return singleton;
	}

	static void BuildLogo()
	{
		GameObject logo = new GameObject("Logo");
		LogoAnimationController animation = logo.AddComponent<LogoAnimationController>();
		animation.Spotlight = new Transform[] { Child(logo, "SpotlightLeft").transform, Child(logo, "SpotlightRight").transform };
		animation.StarAnimation = Child(logo, "Star").AddComponent<tk2dSpriteAnimator>();
		animation.TitleGO = Child(logo, "Title");
		animation.TitleGO.SetActive(false);
		animation.TitleAnimation = animation.TitleGO.AddComponent<tk2dSpriteAnimator>();
		animation.NeonAnimation = Child(logo, "Neon");
		animation.NeonAnimation.SetActive(false);
		animation.TitleAnimationDelay = 0.5f;
		animation.NeonAnimationDelay = 1f;

		GameObject tapText = Child(logo, "TapToStart");
		tapText.AddComponent<tk2dTextMesh>();
		AnimateAlpha blink = tapText.AddComponent<AnimateAlpha>();
		blink.alphaValue1 = 0f;
		blink.alphaValue2 = 1f;
		blink.animationTime = 0.5f;
		blink.isPingPong = true;
	}
}
