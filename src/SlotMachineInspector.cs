/*
 * Controls the slot machine's result popup and jackpot animation through dispatcher messages:
 * "Result" shows the popup, "SlotMatched" plays or stops the jackpot, and a click on a shown popup
 * shrinks it, re-enables slot input and sends "SlotMatched" with "Stop". It also holds PlayStep,
 * WinIndex and WinStep, which Line reads to choose reel symbols.
 */
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine;

public class SlotMachineInspector : SingletonMonoBehaviour<SlotMachineInspector>
{
	public tk2dSprite BlackFilter;
	public GameObject CasinoObject;
	public tk2dSpriteAnimator Jackpot;
	
	private bool isResultScreenShowed;
	
	public tk2dSprite ResultSprite;
	public tk2dTextMesh ResultAmount;
	public tk2dSprite ResultCurrency;
	
	public SlotMachine _slotMachineSystem;

	public int PlayStep;
	public int WinIndex;
	public int WinStep;

	private void OnEnable ()
	{
		MessageDispatcher.AddListener ("SlotMatched", onSlotMatched, true);
		MessageDispatcher.AddListener ("Result", ResultScreen, true);
	}
	
	private void OnDisable ()
	{
		MessageDispatcher.RemoveListener ("SlotMatched", onSlotMatched, true);
		MessageDispatcher.RemoveListener ("Result", ResultScreen, true);
	}
	
	protected override void Awake()
	{
		// Starts hidden at zero scale; ResultScreen grows it.
		ResultSprite.transform.localScale = Vector3.zero;
	}

	private void Update ()
	{
		if (Input.GetMouseButtonDown (0) &&  isResultScreenShowed)
		{
			isResultScreenShowed = false;
			// Input is allowed again only after the 0.1 s shrink finishes.
			ResultSprite.transform.DOScale(new Vector3(0,0,0), 0.1f).OnComplete(()=> _slotMachineSystem.allowInput());	
			MessageDispatcher.SendMessage (this, "SlotMatched", "Stop",0f);
		}
	}
	
	private void ResultScreen(IMessage resultValue)
	{
		
		isResultScreenShowed = true;
		
		// Data must be a string array: the currency sprite name at 0 and the amount text at 1.
		string[] result = (string[])resultValue.Data;
		ResultCurrency.SetSprite(result[0]);
		ResultAmount.text = result[1];
		
		ResultSprite.transform.DOScale(new Vector3(0.02f,0.02f,0.02f), 0.1f).SetEase(Ease.OutCirc);
	}

	private void onSlotMatched (IMessage msgValue)
	{
		if ((string)msgValue.Data == "Play")
		{
			Jackpot.Play();	
		}
		
		else if((string)msgValue.Data == "Stop")
		{
			Jackpot.Stop();			
		}
	}
	private void OnBackPressed()
	{
		AudioController.Play("button_back");
		// TargetScene is set before the loading scene loads.
		LevelData.Instance.TargetScene = "RCWorldMap";
		Application.LoadLevel("RCLoadingScreen");
	}
}
