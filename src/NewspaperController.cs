/*
 * When NewspaperClicked runs while time isn't paused, hides the newspaper and starts the game.
 */
using UnityEngine;

public class NewspaperController : MonoBehaviour {

	void NewspaperClicked(){
		
		if(Time.timeScale > 0.0f){
			
			AudioController.Play("newspaper-crunching");
			this.gameObject.SetActive(false);
			EventsManager.OnStartGame();

		}

	}

}
