/*
 * Keeps a static registry of named integer properties and of achievements that refer to those
 * properties by name. Properties must be defined before any achievement that uses them, because an
 * achievement is registered only when all of its property names already exist. Game code then
 * changes property values with setValue or addValue and calls checkAchievements. That call unlocks
 * each locked achievement whose every property reports isPropertyActive. All state lives in static
 * fields, including a result list that is reused between calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AchievementSystem  {

	/// <summary>
	/// Keyed by PropertyName. The add and define methods never overwrite an entry, so the first
	/// definition of a name wins.
	/// </summary>
	public static Dictionary<string, AchievementProperty> PropsDictionary = new Dictionary<string, AchievementProperty>();
	public static Dictionary<string, GameAchievement> AchievementsDictionary = new Dictionary<string, GameAchievement>();
	/// <summary>
	/// Scratch fields shared by all static methods. tmpAchievementList is the very list that
	/// checkAchievements() returns, and both checkAchievements overloads clear it, so a caller that
	/// keeps the result must copy it.
	/// </summary>
	private static GameAchievement tmpAchievement;
	private static AchievementProperty tmpProperty;
	private static List<GameAchievement> tmpAchievementList = new List<GameAchievement>();
	/// <summary>
	/// Written by all three existence checks and returned straight after.
	/// </summary>
	private static bool isExist;
	private static bool isTagged;

	public static void addProperty(AchievementProperty PropertyToAdd){

		if(!isPropertyExist(new string[] {PropertyToAdd.PropertyName})){
			PropsDictionary[PropertyToAdd.PropertyName] = PropertyToAdd;
		}

	}


	/// <summary>
	/// Properties defined with this overload carry tags, so ResetProperties(string[]) can match
	/// them by tag.
	/// </summary>
	public static void defineProperty(string NewPropertyName, int PropertyInitialValue, AchievementProperty.ActivationCondition PropertyActivationMode, int theValue, string[] theTags){

		if(!isPropertyExist(new string[] {NewPropertyName})){
			PropsDictionary[NewPropertyName] = new AchievementProperty(NewPropertyName, PropertyInitialValue, PropertyActivationMode, theValue, theTags);
		}

	}


	public static void defineProperty(string NewPropertyName, int PropertyInitialValue, AchievementProperty.ActivationCondition PropertyActivationMode, int theValue){
						
		if(!isPropertyExist(new string[] {NewPropertyName})){
			PropsDictionary[NewPropertyName] = new AchievementProperty(NewPropertyName, PropertyInitialValue, PropertyActivationMode, theValue);
		}
		
	}




	public static void addAchievement(GameAchievement AchievementToAdd){

		// isPropertyExist(string[]) is true only when every one of the names exists, so an
		// achievement is registered only once all its properties are defined. The stored
		// achievement is a fresh copy, so later edits to the argument do not reach the registry.
		if(isPropertyExist(AchievementToAdd.AchievementProperty) && !isAchievementExist(AchievementToAdd.AchievementName)){
			AchievementsDictionary[AchievementToAdd.AchievementName] = new GameAchievement(AchievementToAdd.AchievementName, AchievementToAdd.AchievementProperty);
		}

	}

	public static void defineAchievement(string NewAchievementName, string[] theRelatedProps){

		// An achievement name can be registered once. A second definition with the same name is
		// ignored, even when its property list differs.
		if(isPropertyExist(theRelatedProps) && !isAchievementExist(NewAchievementName)){
			AchievementsDictionary[NewAchievementName] = new GameAchievement(NewAchievementName, theRelatedProps);
		}


	}

	// Read value
	public static int getValue(string PropertyName){
		// An unknown name reads as 0 instead of throwing.
		if(!isPropertyExist(PropertyName)){
			return 0;
		}
		return PropsDictionary[PropertyName].CurrentPropertyValue;
	}

	//set Value
	public static void setValue(string PropertyName, int theValue){

		// Unlike getValue, this needs the property to exist. An unknown name throws
		// KeyNotFoundException.
		PropsDictionary[PropertyName].CurrentPropertyValue = theValue;
	}

	//set Value to more than one property
	public static void setValue(string[] PropertyName, int theValue){

		for(int i = 0; i < PropertyName.Length; i++){
			PropsDictionary[PropertyName[i]].CurrentPropertyValue = theValue;
		}
	}


	//add value
	public static void addValue(string[] PropertyToAdd, int theValue){

		for(int i = 0; i < PropertyToAdd.Length; i++){
			// Reads through getValue and writes through setValue, so a value of 4 with theValue 3
			// becomes 7. An unknown name throws in setValue even though getValue would give 0.
			setValue(PropertyToAdd[i],getValue(PropertyToAdd[i]) + theValue);
		}
	}



	public static List<GameAchievement> checkAchievements(){
		int satisfiedAmount;

		tmpAchievementList.Clear();

		for(int i = 0; i < AchievementsDictionary.Count; i++){
			tmpAchievement = AchievementsDictionary[AchievementsDictionary.Keys.ElementAt(i)];
			// Unlocked achievements are skipped, so each one appears in a returned list at most
			// once.
			if(!tmpAchievement.isUnlocked){
				satisfiedAmount = 0;
				for(int j = 0; j < tmpAchievement.AchievementProperty.Length; j++){
					// Throws if an achievement refers to a property that has been removed.
					tmpProperty = PropsDictionary[tmpAchievement.AchievementProperty[j]];
					if(tmpProperty.isPropertyActive()){
						satisfiedAmount += 1;

					}
				}
				// Every referenced property must be active. With 2 of 3 active the achievement
				// stays locked and is tested again on the next call.
				if(satisfiedAmount == tmpAchievement.AchievementProperty.Length){
					tmpAchievement.isUnlocked = true;
					tmpAchievementList.Add(tmpAchievement);
				}
			}
		}
		return tmpAchievementList;
	}


	public static GameAchievement checkAchievements(string achivementName){
		int satisfiedAmount;
		
		tmpAchievementList.Clear();
		
		// An unknown name throws KeyNotFoundException. The achievement is returned whether or not
		// it unlocked, so the caller reads isUnlocked, and this overload adds nothing to the list.
		tmpAchievement = AchievementsDictionary[achivementName];
			if(!tmpAchievement.isUnlocked){
				satisfiedAmount = 0;
				for(int j = 0; j < tmpAchievement.AchievementProperty.Length; j++){
					tmpProperty = PropsDictionary[tmpAchievement.AchievementProperty[j]];
					if(tmpProperty.isPropertyActive()){
						satisfiedAmount += 1;
						
					}
				}
				if(satisfiedAmount == tmpAchievement.AchievementProperty.Length){
					tmpAchievement.isUnlocked = true;
				}
			}
		return tmpAchievement;
	}


	private static bool isPropertyExist(string theProp){
		isExist = false;
		if(PropsDictionary.ContainsKey(theProp)){
			isExist = true;
		}
		return isExist;
	}

	private static bool isPropertyExist(string[] theProp){
		// An empty array yields false, so an achievement with no properties can never be
		// registered.
		isExist = theProp.Length > 0;
		for(int i = 0; i < theProp.Length; i++){
			if(!PropsDictionary.ContainsKey(theProp[i])){
				isExist = false;
			}
		}
		return isExist;
	}

	private static bool isAchievementExist(string theAchievement){
		isExist = false;
		if(AchievementsDictionary.ContainsKey(theAchievement)){
			isExist = true;
		}
		return isExist;
	}

	public static void ResetProperties(string propertyName){
		if(!isPropertyExist(propertyName))
			return;
		PropsDictionary[propertyName].Reset();
	}

	public static void ResetProperties(string[] propertyTags){

		// Resets every property that carries at least one of the given tags.
		for(int i = 0; i < PropsDictionary.Count; i++){
			tmpProperty = PropsDictionary[PropsDictionary.Keys.ElementAt(i)];
			if(hasTag(tmpProperty,propertyTags)){
				tmpProperty.Reset();
			}
		}



	}

	private static bool hasTag(AchievementProperty theProperty, string[] theTags){
		isTagged = false;
		for(int i = 0; i < theTags.Length; i++){
			// A property with null tags never matches, and an empty theTags array also gives
			// false.
			if(theProperty.PropertyTags != null && theProperty.PropertyTags.Contains(theTags[i])){
				isTagged = true;
				break;
			}
		}
		return isTagged;
	}

	public static void RemoveProperties(string[] propsToRemove){

		for(int i = 0; i < propsToRemove.Length; i++){
			// Dictionary.Remove ignores names that are not present.
			PropsDictionary.Remove(propsToRemove[i]);
		}

	}

	public static void RemoveAchievements(string[] achievementToRemove){
		
		for(int i = 0; i < achievementToRemove.Length; i++){
			// Removing an achievement frees its name, so defineAchievement can register it again.
			AchievementsDictionary.Remove(achievementToRemove[i]);
		}
		
	}


}
