/*
 * Prepares the pre-level loadout screen and lets the player buy or refund three boosts before
 * play. Start fills the title and objective texts from LevelData and hides every selector. Each
 * toggle then flips one LevelController boost flag, charges or refunds GameData currency, shows or
 * hides the matching selector and raises the wealth-update event.
 */
using UnityEngine;

public class LoadoutController : MonoBehaviour {
	
	/// <summary>
	/// Positions in selectors for the three boosts, so selectors needs at least three entries.
	/// </summary>
	private const int OCHAINDEX = 0;
	private const int REPINDEX = 1;
	private const int COININDEX = 2;
	
	public GameObject[] selectors;
	public GameObject titleText;
	public GameObject objectiveText3;
	public GameObject objectiveText1;
	
	public GameObject HintObj;

	void Start () {
		
		// Range with int bounds excludes 10, giving 0 to 9. Values 0, 1 and 2 show the hint, a
		// 3-in-10 chance.
		int chance = UnityEngine.Random.Range(0,10);
		
		if(chance<3){
			HintObj.SetActive(true);
		}else{
			HintObj.SetActive(false);
		}

		string title = Localization.Get("LoadoutTitle");
		// Replaces placeholder tokens in the localized text, so chapter 0 displays as 1.
		title = title.Replace("(chapter)",(LevelData.Instance.chapter+1).ToString());
		title = title.Replace("(day)",LevelData.Instance.level.ToString());
		
		titleText.GetComponent<tk2dTextMesh>().text = title;
		titleText.GetComponent<tk2dTextMesh>().Commit();
		
		string time = "2";
		
		// Only chapter 6 gets a time of 3 in the first objective; every other chapter gets 2.
		if(LevelData.Instance.chapter == 6 ){
			time = "3";
		}
		
		objectiveText1.GetComponent<tk2dTextMesh>().text = Localization.Get("Objective1").Replace("(time)",time);
		objectiveText1.GetComponent<tk2dTextMesh>().Commit();

		// levelIndex must be a valid index into the 140-entry goal table.
		objectiveText3.GetComponent<tk2dTextMesh>().text = Localization.Get("Objective3").Replace("(goal)",LevelData.Instance.levelProfitRequirement[LevelData.Instance.levelIndex].ToString());
		objectiveText3.GetComponent<tk2dTextMesh>().Commit();
		
		for(int i = 0; i < selectors.Length; i++)
			selectors[i].SetActive(false);

	}
	
	void ToggleOchaBoost(){
	
        // Turning on needs at least one diamond and spends it. Turning off refunds that same
        // diamond, so toggling back and forth costs nothing.
        if (LevelController.Instance.ochaBoostEnabled == false) {
			if((int)GameData.Instance.diamond < 1) {
				AudioController.Play("wrong_sound");
			}else{
		
				AudioController.Play("button_select");
				LevelController.Instance.ochaBoostEnabled = true;
				selectors[OCHAINDEX].SetActive(true);
				GameData.Instance.AddDiamond(-1);
				
			}
		}else if(LevelController.Instance.ochaBoostEnabled == true) {
			AudioController.Play("button_select");
            LevelController.Instance.ochaBoostEnabled = false;
			selectors[OCHAINDEX].SetActive(false);
			GameData.Instance.AddDiamond(1);
			
		}
		
		// Raised on every path, including a refused purchase.
		EventsManager.OnUpdateWealth();

	}
	
	void ToggleRepBoost() {
	
		if (LevelController.Instance.repBoostEnabled == false) {
			// Costs 5000 money instead of diamonds, refunded in full when turned off.
			if((int)GameData.Instance.money < 5000) {
				AudioController.Play("wrong_sound");
			}else{
				AudioController.Play("button_select");
				LevelController.Instance.repBoostEnabled = true;
				selectors[REPINDEX].SetActive(true);
				GameData.Instance.AddMoney(-5000);
				
			}
		}else if(LevelController.Instance.repBoostEnabled == true) {
			AudioController.Play("button_select");
			LevelController.Instance.repBoostEnabled = false;
			selectors[REPINDEX].SetActive(false);
			GameData.Instance.AddMoney(5000);
			
		}
		
		EventsManager.OnUpdateWealth();
		
	}
	
	void ToggleCoinBoost() {
	
		if (LevelController.Instance.coinBoostEnabled == false) {
			// Requires and spends two diamonds, refunded when turned off.
			if((int)GameData.Instance.diamond < 2) {
				AudioController.Play("wrong_sound");
			}else{
				AudioController.Play("button_select");
				LevelController.Instance.coinBoostEnabled = true;
				selectors[COININDEX].SetActive(true);
				GameData.Instance.AddDiamond(-2);
				
			}
		}else if(LevelController.Instance.coinBoostEnabled == true) {
			AudioController.Play("button_select");
			LevelController.Instance.coinBoostEnabled = false;
			selectors[COININDEX].SetActive(false);
			GameData.Instance.AddDiamond(2);
			
		}
		
		EventsManager.OnUpdateWealth();
		
	}
	
}
