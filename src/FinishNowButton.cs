/*
 * Keeps the finish-now price text current. Each UpdateFinishNowPriceText message replaces the text
 * with its data, which must be a string.
 */
using UnityEngine;
using com.ootii.Messages;

public class FinishNowButton : MonoBehaviour {

	public tk2dTextMesh FinishNowPriceText;

	void Awake () 
	{
		MessageDispatcher.AddListener ("UpdateFinishNowPriceText", UpdateFinishNowPriceText, true);
	}
	
	void OnDestroy()
	{
		MessageDispatcher.RemoveListener ("UpdateFinishNowPriceText", UpdateFinishNowPriceText, true);
	}
	
	void UpdateFinishNowPriceText(IMessage message)
	{
		FinishNowPriceText.text = (string) message.Data;
	}
}
