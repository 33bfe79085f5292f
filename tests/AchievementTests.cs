/*
 * Each test resets the host, loads the splash scene, builds an AchievementInspector by hand and
 * then feeds it property updates. It checks what UpdateAchievementProperties prints to the console
 * and the state left in AchievementSystem and ES2. The inspector is set up on an inactive holder
 * so that its arrays are in place before its start-up messages run.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The local achievements: an AchievementInspector registers its properties and achievements and unlocks them as values change.</summary>
public class AchievementTests
{
	static AchievementInspector Inspector(AchievementProperty[] properties, GameAchievement[] achievements)
	{
		// The splash scene is loaded and run for two frames before each inspector is built, so
		// whatever it sets up exists by the time the inspector starts.
		EngineHost.LoadScene(SplashScene.Name);
		EngineHost.RunFrames(2);
		GameObject holder = new GameObject("Achievements");
		// In this engine a component added to an inactive object gets no Awake or OnEnable until
		// the object is activated, so the arrays assigned below are already there when the
		// inspector first runs.
		holder.SetActive(false);
		AchievementInspector inspector = holder.AddComponent<AchievementInspector>();
		inspector.achievementProperty = properties;
		inspector.gameAchievement = achievements;
		holder.SetActive(true);
		return inspector;
	}

	/// <summary>What UpdateAchievementProperties logs: the names of the achievements it unlocked.</summary>
	static string Update(AchievementInspector inspector, string property, int value)
	{
		// The console is swapped only around the single call and restored in finally, so an
		// exception from the update cannot leave later tests writing into this StringWriter.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { inspector.UpdateAchievementProperties(property, value); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	[Fact]
	public void AnUpdateThatMeetsTheRuleUnlocksTheAchievementAndSaves()
	{
		Host.Reset();
		AchievementInspector inspector = Inspector(
			new[] { new AchievementProperty("job_served", 0, AchievementProperty.ActivationCondition.ACTIVE_IF_GREATER_EQUAL_THAN, 3) },
			new[] { new GameAchievement("job_threeServed", new[] { "job_served" }) });

		// Nothing is saved for chapter 0 until the first update, and the update itself writes it.
		Assert.False(ES2.Exists("chapter0"));
		// The rule is value >= 3. After the first update the stored value is 2, so nothing
		// unlocks. The second update passes 1, and the test expects that to unlock, so it expects
		// the update to add to the stored 2, giving 3.
		Assert.DoesNotContain("job_threeServed", Update(inspector, "job_served", 2));
		Assert.Equal(2, AchievementSystem.getValue("job_served"));
		Assert.True(ES2.Exists("chapter0"));
		Assert.Contains("job_threeServed", Update(inspector, "job_served", 1));
		Assert.True(AchievementSystem.AchievementsDictionary["job_threeServed"].isUnlocked);
	}

	[Fact]
	public void AnAchievementUnlocksOnlyWhenAllItsPropertiesHoldAndOnlyOnce()
	{
		Host.Reset();
		AchievementInspector inspector = Inspector(
			new[] {
				new AchievementProperty("rule_days", 0, AchievementProperty.ActivationCondition.ACTIVE_IF_GREATER_THAN, 1),
				new AchievementProperty("rule_hearts", 0, AchievementProperty.ActivationCondition.ACTIVE_IF_EQUALS_TO, 3) },
			new[] { new GameAchievement("rule_both", new[] { "rule_days", "rule_hearts" }) });

		// Days at 2 meets "greater than 1", but hearts is still 0, not 3, so the achievement stays
		// locked until both hold.
		Assert.DoesNotContain("rule_both", Update(inspector, "rule_days", 2));
		Assert.False(AchievementSystem.AchievementsDictionary["rule_both"].isUnlocked);
		Assert.Contains("rule_both", Update(inspector, "rule_hearts", 3));
		// Once unlocked, updates that break either rule neither lock the achievement again nor log
		// it a second time.
		Assert.DoesNotContain("rule_both", Update(inspector, "rule_days", 1));
		Assert.DoesNotContain("rule_both", Update(inspector, "rule_hearts", 1));
		Assert.True(AchievementSystem.AchievementsDictionary["rule_both"].isUnlocked);
	}

	[Fact]
	public void AnAchievementWithAnUndefinedPropertyIsNotRegisteredAndUpdatesGoOn()
	{
		Host.Reset();
		AchievementInspector inspector = Inspector(
			new[] { new AchievementProperty("half_served", 0, AchievementProperty.ActivationCondition.ACTIVE_IF_GREATER_EQUAL_THAN, 1) },
			new[] { new GameAchievement("half_broken", new[] { "half_served", "half_undefined" }) });

		// One of its two properties is never defined, so the achievement is left out of the
		// dictionary entirely, and updates to its defined property still store values.
		Assert.False(AchievementSystem.AchievementsDictionary.ContainsKey("half_broken"));
		Assert.DoesNotContain("half_broken", Update(inspector, "half_served", 1));
		Assert.Equal(1, AchievementSystem.getValue("half_served"));
	}
}
