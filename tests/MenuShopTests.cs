using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's shops and services: daily reward, premium shop, free stuff, social, notifications.</summary>
public class MenuShopTests
{
	/// <summary>Splash, then start: the menu of profile 0 as its save left it.</summary>
	static MainMenuController OpenMenu()
	{
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunSeconds(0.5f);
		GameObject.Find("SplashScreen").SendMessage("OnStartGame");
		EngineHost.RunFrames(8);
		return MainMenuController.Instance;
	}

	/// <summary>A returning player whose calendar was last checked yesterday.</summary>
	static void SaveReturningPlayer(int dailyBonusCounter, bool[] claimed)
	{
		System.DateTime yesterday = System.DateTime.Now.AddDays(-1);
		ES2.Save(false, "firstTimePlay0");
		ES2.Save(yesterday.Day, "lastCheckedDay0");
		ES2.Save(yesterday.Month, "lastCheckedMonth0");
		ES2.Save(dailyBonusCounter, "dailyBonusCounter0");
		ES2.Save(new bool[7], "isBonusAvailable0");
		ES2.Save(claimed, "isBonusClaimed0");
	}

	[Fact]
	public void AReturningPlayerGetsTheDailyRewardOfTheNewDay()
	{
		Host.Reset();
		SaveReturningPlayer(2, new[] { true, true, false, false, false, false, false });
		OpenMenu();

		DailyRewardController reward = Object.FindObjectOfType<DailyRewardController>();
		Assert.Equal(3, GameData.Instance.dailyBonusCounter);
		Assert.True(reward.claimButton[2].activeSelf);
		Assert.False(reward.claimButton[3].activeSelf);
		Assert.True(reward.checkList[1].activeSelf);
		int diamonds = (int)GameData.Instance.diamond;

		reward.gameObject.SendMessage("OnButtonClaim", 3);
		Assert.Equal(diamonds + 1, (int)GameData.Instance.diamond);
		Assert.False(reward.claimButton[2].activeSelf);
		Assert.True(reward.checkList[2].activeSelf);
		Assert.Equal(diamonds + 1, ES2.Load<int>("diamond0"));
		Assert.Equal(System.DateTime.Now.Day, ES2.Load<int>("lastCheckedDay0"));
		Assert.Empty(EngineHost.Errors);
	}
}
