/*
 * Registers the inspector-set achievement properties and then the achievement definitions with
 * AchievementSystem on Awake, properties before definitions. UpdateAchievementProperties adds a
 * value to one named property, logs each achievement that checkAchievements returns, and then
 * saves progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementInspector : MonoBehaviour {

    public AchievementProperty[] achievementProperty;
    public GameAchievement[] gameAchievement;

    private List<GameAchievement> tmpAchievement;

    void Awake() {
        InitProperty();
        InitAchievements();
    }

    public void InitProperty() {
        for(int i = 0; i < achievementProperty.Length; i++) {
            AchievementSystem.addProperty(achievementProperty[i]);
        }
    }
    
    public void InitAchievements() {
        for(int i = 0; i < gameAchievement.Length; i++) {
            AchievementSystem.defineAchievement(gameAchievement[i].AchievementName, gameAchievement[i].AchievementProperty);
        }
    }
    
    public void UpdateAchievementProperties(string PropertyName, int IncrementValue) {
        // The increment is applied before the check, so an achievement reached by this very update
        // is logged in the same call.
        AchievementSystem.addValue(new string[1] { PropertyName }, IncrementValue);
        var toUnlockList = AchievementSystem.checkAchievements();

        if(toUnlockList.Count > 0) {
            for(int i = 0; i < toUnlockList.Count; i++) {
                Debug.Log(toUnlockList[i].AchievementName);
            }
        }

        GameData.Instance.SaveProgress(); 
    }
    
}
