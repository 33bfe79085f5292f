/*
 * Drives an upgrade progress bar and its countdown text from two messages: SetLoadingText supplies
 * the finish time, SetFillValue a start fill and the seconds left. The bar's x scale is tweened to
 * full over those seconds, and each tween step rewrites the countdown.
 */
using UnityEngine;
using com.ootii.Messages;
using DG.Tweening;
using System;
public class UpgradeLoadingBar : MonoBehaviour {

	public tk2dClippedSprite FillBar;
	public tk2dTextMesh remainingTime;
	private DateTime? remainingWaitDateTime;
	private TimeSpan remainingTimeSpan;

	void Awake(){
		MessageDispatcher.AddListener("SetFillValue", SetFillValue, true);
		MessageDispatcher.AddListener("SetLoadingText", SetLoadingText, true);
	}
	void OnDestroy(){
		MessageDispatcher.RemoveListener("SetFillValue", SetFillValue, true);
		MessageDispatcher.RemoveListener("SetLoadingText", SetLoadingText, true);
	}
	void SetFillValue(IMessage message){
		// Data is {start fraction, seconds left}; with seconds left above zero the bar shows and
		// grows to 1, otherwise it is hidden.
		float[] fillvalue = (float[])message.Data;
		FillBar.ClipRect = new Rect(0f, 0f, 1f, 1f);
		FillBar.scale = new Vector3(fillvalue[0],1f,1f);
		DOTween.Kill(FillBar);
		float valueTo;

		if(fillvalue[1] > 0f){
			valueTo = 1f;
			Debug.LogWarning("Active");
			gameObject.SetActive(true);
		}
		else{
			valueTo = 0;
			Debug.LogWarning("Disabled");
			gameObject.SetActive(false);
		}
		FillBar.DOScaleX(valueTo, fillvalue[1]).OnUpdate(UpdateText);
	}
	void UpdateText(){
		if(remainingWaitDateTime.HasValue && DateTime.Now >=  remainingWaitDateTime.Value) {
			remainingTime.text = string.Empty;
			return;
		}
		// Shows one unit only: 90 minutes left reads 1h, 5 min 30 s reads 5m, 45 s reads 45s.
		if(remainingWaitDateTime.HasValue){
			remainingTimeSpan = remainingWaitDateTime.Value - DateTime.Now;
			if(remainingTimeSpan.TotalHours >= 1){
				remainingTime.text = (int)remainingTimeSpan.TotalHours + "h";
			}
			else if(remainingTimeSpan.Minutes > 0){
				remainingTime.text = remainingTimeSpan.Minutes + "m";
			}
			else{
				remainingTime.text = remainingTimeSpan.Seconds + "s";
			}
		}
	}
	void SetLoadingText(IMessage message){
		remainingWaitDateTime = (DateTime?)message.Data;
		Debug.Log(remainingWaitDateTime.Value.Second);
	}
}
