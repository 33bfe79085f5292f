/*
 * A serializable record of an achievement's name, the property names it needs, and whether it has
 * been unlocked.
 */
using System;

[System.Serializable]
public class GameAchievement {

	public GameAchievement (){

	}

	public GameAchievement (string NewId, string[] NewRelatedProps) {

		AchievementName = NewId;
		AchievementProperty = NewRelatedProps;
		isUnlocked = false;
	}

	public string AchievementName;
	public bool isUnlocked;


	public string[] AchievementProperty; 
}
