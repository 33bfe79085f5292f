using UnityEngine;
using System.Collections;
using com.ootii.Messages;

/***
*	This script is attached to a slot machine button
*	It spins the slot machine and adds the animation affect
*
***/

public class SlotMachineButton : MonoBehaviour 
{
    public SlotMachine 		_slotMachine;
    public tk2dSprite 		_uiSprite;
    tk2dUIItem		 		_uiButton;

    public int buttonSlot;					// the target slot for this button
    int betAmount;
    public float animationDelay;	        // The animation delay
    public string onButtonDownSprite;       // button down animation
    public string onButtonUpSprite;         // button up animation

    // called on Awake initialisation
    void Awake ()
    {
        // This overwrites any sprite assigned in the Inspector, so the tk2dSprite must sit on this
        // GameObject.
        _uiSprite = GetComponent<tk2dSprite>();
        _uiButton = GetComponent<tk2dUIItem>();

        // buttonSlot must be a valid index into PayData.betting, or Awake throws.
        betAmount = PayData.betting[buttonSlot];
    }


    // called on enabling the script, link to event handlers
    void OnEnable()
    {
		// Handlers live only while enabled, so a disabled button ignores presses and
		// "SlotMatched".
		_uiButton.OnDown += onButtonDown;
		_uiButton.OnUp += onButtonUp;

        MessageDispatcher.AddListener("SlotMatched", onSlotMatched);
    }

    // called on disabling the script, unlink event handlers to avoid exceptions
    void OnDisable()
    {
		_uiButton.OnDown -= onButtonDown;
		_uiButton.OnUp -= onButtonUp;

        MessageDispatcher.RemoveListener("SlotMatched", onSlotMatched);
    }

    // called when the button is clicked
    void onButtonClicked ()
    {
        _slotMachine.DoSpin(buttonSlot);
    }

    // button on down event handler, sets the button to the down sprite
    void onButtonDown ()
    {
		_uiSprite.SetSprite(onButtonDownSprite);
    }

    // button up ecent handler, sets the button back to the up sprite and sprins the slot machine
    void onButtonUp ()
    {
		_uiSprite.SetSprite(onButtonUpSprite);
        // The spin fires on release, not on press.
        _slotMachine.DoSpin(buttonSlot);
    }

    // slot matched event handler, checks to see if a slot has been matched, if so animates this slot
    void onSlotMatched(IMessage msgValue)
    {
        // play the animation
        if ((string)msgValue.Data == "Play")
        {
            // Each button waits its own animationDelay, so buttons can start in a staggered order
            // on a match.
            StartCoroutine(DelayedAnimation(animationDelay));
        }
        else
        // stop the animation and reset back to frame 0 if the slots have stopped
        if ((string)msgValue.Data == "Stop")
        {
            _uiSprite.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
        }
    }

    /// <summary>
    /// The coroutine stops if the GameObject is disabled during the wait.
    /// </summary>
    IEnumerator DelayedAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);
        _uiSprite.GetComponent<tk2dSpriteAnimator>().Play();
    }
}
