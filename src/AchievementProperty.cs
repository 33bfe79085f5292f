using System;
using UnityEngine;

#region AchievementProperty
[Serializable]
public class AchievementProperty {
    public enum ActivationCondition {
        ACTIVE_IF_GREATER_THAN,
        ACTIVE_IF_LESS_THAN,
        ACTIVE_IF_EQUALS_TO,
        ACTIVE_IF_GREATER_EQUAL_THAN,
        ACTIVE_IF_LESS_EQUAL_THAN
    }
	/// The Name of the Property.
	public string PropertyName;
	
	/// The Tags for this Property. Add any Tag you like.
	public string[] PropertyTags;
	
	/// The Current value of the Property.
	public int CurrentPropertyValue;
	
	/// Based on the value, the Behaviour of the activation state.
	public ActivationCondition Activation;
	
	/// The Value the Property needs to have for the Activation.
	public int ActivationValue;
	
	/// The Initial Value.
	public int StartValue;

    public AchievementProperty() { }
	
    /// Constructor
	public AchievementProperty(String NewName, int NewInitialValue, ActivationCondition NewActivation, int NewActivationValue) {
		PropertyName       = NewName;
		Activation         = NewActivation;
        ActivationValue    = NewActivationValue;
		StartValue         = NewInitialValue;
		PropertyTags       = new String[] { String.Empty };
		Reset();
	}
	
	/// Constructor with Tags
	public AchievementProperty(String NewName, int NewInitialValue, ActivationCondition NewActivation, int NewActivationValue, String[] NewTags) {
		PropertyName       = NewName;
		Activation         = NewActivation;
        ActivationValue    = NewActivationValue;
		StartValue         = NewInitialValue;
		PropertyTags       = NewTags;
		Reset();
	}
	
	/// Is this Propertiy Active?
	public bool isPropertyActive() {
		bool didActivate = false;

        switch(Activation) {
            case ActivationCondition.ACTIVE_IF_GREATER_THAN : 
                didActivate = CurrentPropertyValue > ActivationValue;
                break;
            case ActivationCondition.ACTIVE_IF_LESS_THAN :
                didActivate = CurrentPropertyValue < ActivationValue;
                break;
            case ActivationCondition.ACTIVE_IF_EQUALS_TO :
                didActivate = CurrentPropertyValue == ActivationValue;
                break;
            case ActivationCondition.ACTIVE_IF_GREATER_EQUAL_THAN :
                didActivate = CurrentPropertyValue >= ActivationValue;
                break;
            case ActivationCondition.ACTIVE_IF_LESS_EQUAL_THAN :
                didActivate = CurrentPropertyValue <= ActivationValue;
                break;
        }

		return didActivate;
	}
	
	/// Resets the Value to its initial Value.
	public void Reset() {
		CurrentPropertyValue = StartValue;
	}
}
#endregion
