/*
 * Fills a notification popup with text and one to three buttons. Each button's label is a
 * dictionary key and its command is that key's value. The number of entries picks which buttons
 * show, and each value is stored in buttonCommands at its button's index. A button press plays a
 * sound and sends the stored command through EventsManager.
 */
using UnityEngine;
using System.Collections.Generic;


public class PopUpController : MonoBehaviour 
{
	public GameObject popupText;
	public GameObject[] buttons;
	public string[] buttonCommands;
			
	private void OnEnable()
    {
        EventsManager.onNotificationE += OnNotification;
    }

    private void OnDisable()
    {
        EventsManager.onNotificationE -= OnNotification;
    }
	
	void Awake()
	{
		// Three slots, indexed like the buttons. Button 1 is used alone; buttons 0 and 2 are used
		// as a pair.
		buttonCommands = new string[3];
	}
	
void OnNotification(string text, Dictionary<string, string> notifParams)
	{

		popupText.GetComponent<tk2dTextMesh>().text = text;
		popupText.GetComponent<tk2dTextMesh>().Commit();
		
		

		// One entry shows only the middle button. For example, {"A":"x"} labels button 1 "A" and
		// sets buttonCommands[1] to "x".
		if(notifParams.Count == 1)
		{
			buttons[0].SetActive(false);
			buttons[2].SetActive(false);
			buttons[1].SetActive(true);

			
			foreach(string key in notifParams.Keys)
			{
				buttons[1].GetComponentInChildren<tk2dTextMesh>().text = key;
				buttons[1].GetComponentInChildren<tk2dTextMesh>().Commit();	
				buttonCommands[1] = notifParams[key];
			}
		}
		
		else if(notifParams.Count == 2)
		{
			
			buttons[1].SetActive(false);
			buttons[0].SetActive(true);
			buttons[2].SetActive(true);
			
			int count = 0;
			
			// Follows the dictionary's key enumeration order: the first key goes to button 0, the
			// second to button 2.
			foreach(string key in notifParams.Keys)
			{

				if (count == 0)
				{
					buttons[0].GetComponentInChildren<tk2dTextMesh>().text = key;
					buttons[0].GetComponentInChildren<tk2dTextMesh>().Commit();
					buttonCommands[0] = notifParams[key];
				}
				
				else if(count == 1)
				{
					buttons[2].GetComponentInChildren<tk2dTextMesh>().text = key;
					buttons[2].GetComponentInChildren<tk2dTextMesh>().Commit();
					buttonCommands[2] = notifParams[key];
				}
				
				count++;
			}

			
			
			
		}
		
		else if(notifParams.Count == 3)
		{
			// Three entries fill and show buttons 0 to 2 in key enumeration order. Other counts
			// leave the buttons and commands as they were.
			int count = 0;
			
			// Replaces the array with a new one of length 3, so commands stored for earlier
			// layouts are dropped.
			buttonCommands = new string[notifParams.Count];
			
			foreach (string key in notifParams.Keys)
			{
				
				buttons[count].SetActive(true);
				buttons[count].GetComponentInChildren<tk2dTextMesh>().text = key;
				buttons[count].GetComponentInChildren<tk2dTextMesh>().Commit();
				
				buttonCommands[count] = notifParams[key];
				
				count ++;
			}
			
		}
		

	}

	
	private void OnButton0Press()
	{
		AudioController.Play("button_select");
		// Sends the command last stored for this index, which is null if no notification has set
		// it since Awake.
		EventsManager.OnNotificationAction(buttonCommands[0]);
	}
	
	private void OnButton1Press()
	{
		AudioController.Play("button_select");
		EventsManager.OnNotificationAction(buttonCommands[1]);
	}

	private void OnButton2Press()
	{
		AudioController.Play("button_select");
		EventsManager.OnNotificationAction(buttonCommands[2]);
	}
}
