using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// This class is used to Enabled/Disabled GameObjects
/// on the Main Menu according to the selected menu.
/// </summary>
public class MainMenuController : SingletonMonoBehaviour<MainMenuController>
{
	private GameData gameData;                            //Instance of the GameData singleton;
	private SocialPlatformController socialController;    //Instance of the SocialPlatformController singleton;
	private NotificationManager notifController;          //Instance of the NotificationManager singleton
	
	public GameObject menuPanel;                          //Containter of the Main Menu Gameobjects	
	public GameObject backButton;                         //Reference to the Back Button
	public GameObject goButton;                           //Reference to the Go! Button
	public GameObject newGameButton;                      //Reference to the New game Button
	public GameObject continueButton;                     //Reference to the Continue Button
	public GameObject exitButton;                         //Reference to the Exit Button
	public GameObject profileButton;                      //Reference to the Profile Button
	public GameObject socialPlatformButton;               //Reference to the Social Platform Button
	public Transform rotatingLight;                       //Reference to the Rotating light
	public Transform rotatingLight2;                      //Reference to the Rotating light 2
	public GameObject antenna;                           //Reference to the Antenna
	public GameObject windmill;                           //Reference to the Windmill
	public GameObject boyChar;                            //Reference to the Boy Character
	public GameObject girlChar;                           //Reference to the Girl Character
	public GameObject boyCharColor;                           //Reference to the Boy Character
	public GameObject girlCharColor;                            //Reference to the Girl Character
	public GameObject charImage;                          //Reference to the Character Image (Bottom)
	public GameObject arrow;                              //Reference to the Arrow
	public tk2dTextMesh nameText;                        //Reference to the character name
	
	public tk2dSprite musicButton;                         //Reference to the Music Button	
	public tk2dSprite soundButton;                         //Reference to the Sound button	


	/// <summary>
	/// Page numbers in selectedPage: 0 menu, 1 new game, 2 photobook, 3 recipebook, 4 credits, 5
	/// profile, 6 social.
	/// </summary>
	private int selectedChar = 0;                                       //Stores the selected Character
	public bool premiumShopIsShowing = false;                      //Flag to check if PremiumShop is showing
	public bool popupIsShowing = false;                            //Flag to check if Popup is showing

	[HideInInspector]
	public int selectedPage = 0;        //The page reference
	[HideInInspector]
	public Vector3 rotateAmount;        //Stores the angle of the windmill

	private GameObject creditsScreen;			//Stores the Credits screen
	private GameObject photobookScreen;			//Stores the Photobook screen
	private GameObject recipebookScreen;		//Stores the Recipebook screen
	private GameObject profileScreen;			//Stores the Profile screen	
	private GameObject socialPlatformScreen;	//Stores the SocialPlatform screen
	private GameObject popupScreen;				//Stores the Popup screen

	public GameObject photobookPrefab;			//Reference to the photobook screen
	public GameObject recipebookPrefab;			//Reference to the recipebook screen
	public GameObject creditsPrefab;			//Reference to the credits screen
	public GameObject dailyRewardsPrefab;		//Reference to the daily rewards
	public GameObject GPGUIPrefab;		//Reference to the GPG Facebook UI
	public GameObject GameCenterUIPrefab;		//Reference to the GameCenter UI

	public tk2dTextMesh versionText;      // Reference to the textmesh of the version

	private Vector3 arrowPos;

	//This function run at the very beginning of the class lifetime
	protected override void Awake() 
	{
		base.Awake(); //Call SingletonMonoBehaviour.Awake

		//THEN GET ALL THE SINGLETONS
		gameData = GameData.Instance;
		socialController = SocialPlatformController.Instance;
		notifController = NotificationManager.Instance;
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		versionText.text = "v1.0.8";
		versionText.Commit();

		// Back in the main menu, a competition day is over.
		LevelData.Instance.isCompetition = false;

		//CREATE THE 2 DAYS NOTIFICATIONS
		notifController.CreateNotifEvery2Days();

		//IF FIRSTTIME ALSO CREATE THE 7 HOURS NOTIFICAITONS
		if(gameData.isPlayingFirstTime){
			notifController.CreateNotifEvery7h();
		}

		//IF OPENING THE GAME, SHOW THE DAILY REWARD
		if(gameData.isOpeningGame && !gameData.isPlayingFirstTime){
			// Skipped on the first play. OnDailyReward clears isOpeningGame and saves, so the
			// reward shows at most once per launch.
			OnDailyReward();
		}

		// Each WaitForEndOfFrame spreads the setup over later frames.
		yield return new WaitForEndOfFrame();
		
		if(gameData.isPlayingFirstTime)
		{
			newGameButton.SetActive(true);
			continueButton.SetActive(false);
		}else{
			newGameButton.SetActive(false);
			continueButton.SetActive(true);
		}

		socialPlatformButton.GetComponent<tk2dSprite>().SetSprite("GPG-button");

		yield return new WaitForEndOfFrame();
		
		// The boy is the default pick; this also unlocks OnSelectBoy and OnSelectGirl, whose
		// guards need 1 or 2.
		selectedChar = 1;
		rotatingLight.DORotate(new Vector3 (rotatingLight.eulerAngles.x, rotatingLight.eulerAngles.y, -69), 10, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase (Ease.Linear);
		rotatingLight2.DORotate(new Vector3 (rotatingLight2.eulerAngles.x, rotatingLight2.eulerAngles.y, 69), 10, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo).SetEase (Ease.Linear);	
		
		yield return new WaitForEndOfFrame();
		
		rotateAmount = new Vector3(0f, 0f, 0f);
		
		//Set the music button current state
		if(gameData.musicVolume == 0)
		{
			// Only the off state is set here; the on state relies on the sprite the button starts
			// with.
			musicButton.spriteId = musicButton.GetSpriteIdByName("music-off-button");
		}
		
		///Set the sound button current state
		if(gameData.soundVolume == 0)
		{
			soundButton.spriteId = soundButton.GetSpriteIdByName("sound-off-button");	
		}

		yield return new WaitForEndOfFrame();
		
		nameText.text = Localization.Get ("mainBoyName").Replace("\\n","\n");
		mainCharGender = "boy";

		//REFRESH THE PROFILE TEXT
		yield return new WaitForEndOfFrame();
		SetProfileText ();	
	}
	
	/// <summary>
	/// Registering all the events
	/// to this class
	/// </summary>
	void OnEnable(){		
		// Every handler added here is removed in OnDisable, so a disabled menu gets no events.
		EventsManager.onPremiumShopCloseE += OnPremiumDialogClose;
		EventsManager.onNotificationActionE += OnNotificationAction;		
		EventsManager.onChooseProfileE += OnChooseProfile;

		EventsManager.onPostNotificationE += OnReceivePostNotification;
	}
	
	/// <summary>
	/// Un-Registering all the events
	/// to this class before disabling
	/// </summary>
	void OnDisable(){		
		EventsManager.onPremiumShopCloseE -= OnPremiumDialogClose;
		EventsManager.onNotificationActionE -= OnNotificationAction;		
		EventsManager.onChooseProfileE -= OnChooseProfile;

		EventsManager.onPostNotificationE -= OnReceivePostNotification;
	}
	
	/// <summary>
	/// Setting the premiumShopIsShowing to FALSE
	/// to allow more popups to be enabled
	/// </summary>
	void OnPremiumDialogClose(){		
		premiumShopIsShowing = false;		
		exitButton.SetActive(true);
	}
	
	/// <summary>
	/// Whenever a notification is received, this method
	/// will check the actionName and will act accordingly
	/// </summary>
	/// <param name="actionName">Action name.</param>
	void OnNotificationAction(string actionName){			
		
		switch(actionName){
			
			//CLOSE THE POPUP
		case "closePopup":				
			// Only clears the flag; the popup object is left to whoever raised this action.
			popupIsShowing = false;
			break;
		
		case "closePopupMainMenu":				
			Destroy(popupScreen);
			popupIsShowing = false;
			backButton.SetActive(true);
			// Only the new game page (1) shows the Go button, and OnStartGame hid it before
			// opening the popup.
			if (this.selectedPage == 1) {
				this.goButton.SetActive(true);
			}
			break;

			//CLOSE THE POPUP
		case "closePopupQuitGame":				
			Destroy (popupScreen);
			popupIsShowing = false;
			break;

			//START NEW GAME
		case "newGame":
			PerformNewGame();
			this.backButton.SetActive(false);
			break;		
			//QUIT GAME
		case "quitGame":
		{
			gameData.SaveProgress();
			
			Application.Quit();
		}			
			break;
		}		
	}
	
	/// <summary>
	/// Listen for an Android back pressed key
	/// </summary>
	void Update(){
		//CHECK FOR ANDROID BACK BUTTON
		if (Input.GetKeyUp(KeyCode.Escape)) {
			//IF PREMIUM SHOP IS SHOWING, CLOSE PREMIUM SHOP
			if(premiumShopIsShowing){
				// The shop or reward screen gets the back key first. The popup is next, and only
				// then the page itself.
				EventsManager.OnPhysicalBackPress();
			}
			//IF POPUP IS SHOWING, CLOSE POPUP
			else if(popupIsShowing && ! premiumShopIsShowing){
				//IF THE SCREEN IS MENU, CLOSE THE QUIT GAME pop up
				if (this.selectedPage == 0) {
					// On the menu (page 0) the only popup this handles is the quit prompt.
					this.OnNotificationAction("closePopupQuitGame");	
				}
				else {
					this.OnNotificationAction("closePopupMainMenu");
				}
				
			}
			//IF NONE OF THE ABOVE, SHOW QUIT?
			else if(!popupIsShowing && ! premiumShopIsShowing){
				//IF THE SCREEN IS MENU, SHOW THE QUIT GAME pop up
				if (this.selectedPage == 0) {
					this.OnExitGame();	
				}
				else {
					// On any other page the key acts like the on-screen back button.
					this.OnBackButtonPress();
				}
			}
		}

		// The windmill speed is in degrees per frame and decays in bands: faster spins slow down
		// faster. Anything at 45 or above is clamped to 45 and then reduced, so the most it keeps
		// is 44.7. One press from rest gives 10, which drops by 0.1 a frame for about 50 frames to
		// just under 5, then by 0.01 a frame for about 500 more. A negative value is reset to 0 on
		// the next frame, and 0 stays at rest.
		if (this.rotateAmount.z <= 0) this.rotateAmount.z = 0;
		else if (this.rotateAmount.z < 5) this.rotateAmount.z -= 0.01F;
		else if (this.rotateAmount.z < 30) this.rotateAmount.z -= 0.1F;
		else if (this.rotateAmount.z < 45) this.rotateAmount.z -= 0.2F;
		else {
			this.rotateAmount.z = 45;
			this.rotateAmount.z -= 0.3F;
		}
	}
	
	/// Called after a windmill is spun. Rotate the windmill in the scene view.
	void LateUpdate(){
		// Rotate is applied once per frame with no deltaTime, so the spin speed follows the frame
		// rate.
		windmill.transform.Rotate(rotateAmount);
	}

	/// <summary>
	/// Play sound and move the Boy Character forward importantly
	/// </summary>
	void OnSelectBoy()
	{
		// selectedChar is 1 for boy and 2 for girl. This only runs when switching from the girl;
		// it is 0 until Start sets it, so neither pick works before then.
		if(selectedChar == 2)
		{
			AudioController.Play("button_select");
		
			selectedChar = 1;
			boyCharColor.SetActive(true);
			boyChar.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
			girlCharColor.SetActive(false);
			girlChar.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.25f);
			// The card slides out to x 700 and swaps its sprite only when it gets there, so the
			// change is hidden off to the side.
			charImage.transform.DOMoveX(700, 0.2f).OnComplete(()=>{ChangeChar(1);});
			// The return to x 280 waits 0.5s so it starts after the slide out ends. Both character
			// colliders stay off until it finishes and EnableButtons turns them back on.
			charImage.transform.DOMoveX(280, 0.2f).OnComplete(EnableButtons).SetDelay(0.5f);;
			arrowPos = new Vector3(boyChar.transform.position.x, 146.5f, 600);
			arrow.transform.position = arrowPos;

			// Blocks any new pick while the card is moving, so the two tweens never overlap with a
			// second pair.
			boyChar.collider.enabled = false;
			girlChar.collider.enabled = false;

			nameText.text = Localization.Get ("mainBoyName").Replace("\\n","\n");
			mainCharGender = "boy";
			
		}			
	}
	
	/// <summary>
	/// Play sound and move the Girl Character forward importantly
	/// </summary>
	void OnSelectGirl()
	{
		if(selectedChar == 1)
		{
			AudioController.Play("button_select");
			
			selectedChar = 2;
			boyCharColor.SetActive(false);
			boyChar.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.25f);
			girlCharColor.SetActive(true);
			girlChar.transform.DOScale(new Vector3(1, 1, 1), 0.25f);
			charImage.transform.DOMoveX(700, 0.2f).OnComplete(()=>{ChangeChar(2);});
			charImage.transform.DOMoveX(280, 0.2f).OnComplete(EnableButtons).SetDelay(0.5f);;
			arrowPos = new Vector3(girlChar.transform.position.x, 146.5f, 600);
			arrow.transform.position = arrowPos;

			boyChar.collider.enabled = false;
			girlChar.collider.enabled = false;

			nameText.text = Localization.Get ("mainGirlName").Replace("\\n","\n");
			mainCharGender = "girl";
		}			
	}
	

	void ChangeChar(int charCode)
	{
		if(charCode == 1)
		{
			charImage.GetComponent<tk2dSprite>().spriteId = charImage.GetComponent<tk2dSprite>().GetSpriteIdByName("chara-boy");
		}
		else
		{
			charImage.GetComponent<tk2dSprite>().spriteId = charImage.GetComponent<tk2dSprite>().GetSpriteIdByName("chara-girl");
		}
	}
	
	void EnableButtons()
	{
		boyChar.collider.enabled = true;
		girlChar.collider.enabled = true;
	}
	
	void OnWindmillPress(){
		// Each press adds 10 with no cap here; Update clamps anything at 45 or above on the next
		// frame.
		rotateAmount.z += 10.0f;
	}
	
	void OnAntennaPress()
	{
		antenna.transform.DOShakeRotation(0.5f, new Vector3(0, 0, 10), 10, 90);
	}

	/// On New Game
	void OnNewGame(){
		AudioController.Play ("button_next");
		if (!premiumShopIsShowing && !popupIsShowing) {
			// Slides the menu left to show the character page (1).
			menuPanel.transform.DOMoveX (-1940, .5f);
			selectedPage = 1;
			backButton.SetActive (true);
			goButton.SetActive (true);
			exitButton.SetActive (false);
		}
	}	
	
	/// On Credits
	void OnCredits()
	{
		AudioController.Play("button_next");
		exitButton.SetActive(false);
		if(!premiumShopIsShowing && !popupIsShowing)
		{
			creditsScreen = Instantiate(creditsPrefab) as GameObject;
			creditsScreen.transform.parent = menuPanel.transform;

			menuPanel.transform.DOMoveX (1940, .5f);
			selectedPage = 4;
			backButton.SetActive(true);
			exitButton.SetActive(false);
		}
	}
	/// On Profile
	void OnProfile(){
		AudioController.Play("button_next");
		exitButton.SetActive(false);

		if(!premiumShopIsShowing && !popupIsShowing)
		{					
			ProfileController.Instance.InitializeProfiles();			

			menuPanel.transform.DOMoveY (2000, .5f);
			selectedPage = 5;
			backButton.SetActive(true);
			exitButton.SetActive(false);
		}
	}
	
	/// When OnChooseProfile  and initialize playerprefs
	void OnChooseProfile (int index) {
		// The index must be set before InitData and the loads so they read and write the chosen
		// slot.
		gameData.PlayerIndex = index;
		
		gameData.InitData();
		gameData.LoadGame();
		gameData.LoadOcha();
		gameData.LoadItemRecord();
		gameData.LoadVolume();
		//Save the playerchosen id
		gameData.SaveChosenPlayerIndex();

		if(gameData.isPlayingFirstTime)
		{
			newGameButton.SetActive(true);
			continueButton.SetActive(false);
		}else{
			newGameButton.SetActive(false);
			continueButton.SetActive(true);
		}

        //run the refresh profiles text here also
        SetProfileText();

		//Check if this is openning the app, if it is, open the daily reward right away.
		if(gameData.isOpeningGame){
			OnDailyReward();
		}

		//IF THIS IS CALLED REMOTELY, WE BASICALLY CLOSE THE PROFILE SCREEN!
		this.OnBackButtonPress ();

	}

    void SetProfileText()
    {
        // PlayerIndex 0 to 2 picks the matching custom name. An empty name shows "PROFILE " plus
        // index + 1, e.g. index 2 gives "PROFILE 3". Any other index leaves the text as it was,
        // though it is still committed. An active object named "ProfileText" must be in the scene.
        switch (gameData.PlayerIndex)
        {
            case 0: if (gameData.playerCustomName1 != string.Empty)
                    {
                        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = gameData.playerCustomName1;
                    }
                    else
                    {
                        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = "PROFILE " + (gameData.PlayerIndex + 1);
                    }
                    break;
            case 1: if (gameData.playerCustomName2 != string.Empty)
                    {
                        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = gameData.playerCustomName2;
                    }
                    else
                    {
                        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = "PROFILE " + (gameData.PlayerIndex + 1);
                    }
                break;
            case 2: if (gameData.playerCustomName3 != string.Empty)
                    {
                        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = gameData.playerCustomName3;
                    }
                    else
                    {
                        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().text = "PROFILE " + (gameData.PlayerIndex + 1);
                    }
                    break;
        }
        GameObject.Find("ProfileText").GetComponent<tk2dTextMesh>().Commit();
    }
	
	/// On daily rewards
	public void OnDailyReward(){
		AudioController.Play ("button_next");
		
		Vector3 pos = new Vector3(0, -30, 300);
		
		Instantiate(dailyRewardsPrefab, pos, gameObject.transform.rotation);
		// Reuses the shop flag, so the back key goes to that screen and menu buttons ignore
		// presses until OnPremiumDialogClose clears it.
		premiumShopIsShowing = true;		
		exitButton.SetActive(false);
		
		//SUPRESS THE POPUP
		gameData.isOpeningGame = false;
		gameData.SaveProgress();
	}

	/// On premium shop
	public void OnPremium()
	{
		AudioController.Play("button_next");
		
		Vector3 pos = new Vector3(-110, -179, 300);
		GameObject prefab = Resources.Load("Shop/Premium_Shop") as GameObject;
			
		Instantiate(prefab, pos, gameObject.transform.rotation);
		premiumShopIsShowing = true;		
		exitButton.SetActive(false);

	}
	
	public void OnFreeStuff()
	{
		AudioController.Play("button_next");
		
		Vector3 pos = new Vector3(-110, -179, 300);
		GameObject prefab = Resources.Load("Shop/FreeStuff") as GameObject;
		
		Instantiate(prefab, pos, gameObject.transform.rotation);
		premiumShopIsShowing = true;		
		exitButton.SetActive(false);
	}
	
	/// On Load Game
	void OnContinue(){
		AudioController.Play("button_next");
		if(!premiumShopIsShowing && !popupIsShowing) {
			gameData.LoadGame();
			gameData.LoadOcha();
			gameData.LoadItemRecord();
			
			// Unlike a new game, this goes straight to the map scene, not through the loading
			// screen.
			Application.LoadLevel("RCWorldMap");
		}
	}
	
	/// Function to check if new game is OK or popup needs to appear

	void OnStartGame(){
		AudioController.Play("button_next");
		GC.Collect();
		if(!premiumShopIsShowing && !popupIsShowing) {
			// A saved game exists, so starting over asks first. OK sends "newGame" and Cancel
			// sends "closePopupMainMenu" back to OnNotificationAction.
			if(!gameData.isPlayingFirstTime)
			{
				goButton.SetActive(false);
				backButton.SetActive(false);
				/// Set the pop up screen position and prefab
				Vector3 pos = new Vector3(0, 0, 550f);
            	GameObject prefab = Resources.Load("UI/PopUpScreen") as GameObject;
				
				/// Create a pop up screen
				popupScreen = Instantiate(prefab, pos, gameObject.transform.rotation) as GameObject;
				/// Change the pop up screen texts
				Dictionary<string,string> actionList = new Dictionary<string,string>();
				actionList.Add("OK", "newGame");
				actionList.Add("Cancel", "closePopupMainMenu");
				
				popupIsShowing = true;
				EventsManager.OnNotification(Localization.Get("popupNewGameWarning"), actionList);
			}
			else{
				
				//Disable the Go button so that it doesn't get clicked multiple times
				GameObject.Find("Go Button").GetComponent<tk2dUIItem>().enabled= false;
				
				// Back is hidden because the scene is about to change.
				PerformNewGame();				
				//DISABLE BACK BUTTON
				backButton.SetActive(false);
			}
		}
	}
	
	string mainCharGender = "boy";
	void PerformNewGame()
	{
        
        // The gender is taken from the last pick on the character page, which is "boy" unless the
        // girl was chosen.
        EventsManager.OnAnalyticsCheckCharacterGender(mainCharGender);

		//Initialize the progressive information
		gameData.InitData();
		gameData.charGender = mainCharGender;
		
		//Then set the isPlayingFirstTime flag to FALSE
		gameData.isPlayingFirstTime = false;
		gameData.SaveProgress();
		
		
		// The first level is chapter 0, level 1, index 0. The loading screen then opens the scene
		// named in TargetScene.
		LevelData.Instance.chapter = 0;
		LevelData.Instance.level = 1;
		LevelData.Instance.levelIndex =0;
		LevelData.Instance.TargetScene="RCGame";
		
		
		/// Load Loading Scene for game first
		Application.LoadLevel("RCLoadingScreen");
	}

	void OnCompetition(){
		LevelData.Instance.chapter = 2;
		LevelData.Instance.level = 2; 
		// Competition entry goes through the same loading screen, with isCompetition set.
		LevelData.Instance.levelIndex = 21;   
		LevelData.Instance.isCompetition = true;
		LevelData.Instance.TargetScene = "RCGame";
		Application.LoadLevel("RCLoadingScreen");
	}


	void OnCompetitionTutorial(){
		LevelData.Instance.chapter = 0;
		LevelData.Instance.level = 1; 
		LevelData.Instance.levelIndex = 0;   
		LevelData.Instance.isCompetition = true;
		LevelData.Instance.TargetScene = "RCGame";
		Application.LoadLevel("RCLoadingScreen");
	}
	
	
	/// On SocialPlatform
	void OnSocialPlatformButton(){
		AudioController.Play("button_next");
		if(!premiumShopIsShowing && !popupIsShowing) {
			/// Get the social platform prefab
			Vector3 pos = new Vector3(0, -800, 700);
			
			socialPlatformScreen = Instantiate(GPGUIPrefab, pos, gameObject.transform.rotation) as GameObject;						
			socialPlatformScreen.transform.parent = menuPanel.transform;
			
			menuPanel.transform.DOMoveY (800, .5f);
			selectedPage = 6;
			backButton.SetActive(true);
			exitButton.SetActive(false);
		}
	}
	
	/// When OnPhotoBook is clicked, create the Photobook screen	
	void OnPhotoBook(){		
		AudioController.Play("button_next");
		if(!premiumShopIsShowing && !popupIsShowing) {
			/// Get the photobook prefab
			Vector3 pos = new Vector3(0, -800, 700);
			
			photobookScreen = Instantiate(photobookPrefab, pos, gameObject.transform.rotation) as GameObject;						
			photobookScreen.transform.parent = menuPanel.transform;

			menuPanel.transform.DOMoveY (800, .5f);
			selectedPage = 2;
			backButton.SetActive(true);
			exitButton.SetActive(false);
		}
	}
	
	/// When OnRecipeBook is clicked, create the Recipebook screen	
	void OnRecipeBook(){		
		AudioController.Play("button_next");
		if(!premiumShopIsShowing && !popupIsShowing) {
			/// Get the recipebook prefab
			Vector3 pos = new Vector3(0, 800, 700);
			
			recipebookScreen = Instantiate(recipebookPrefab, pos, gameObject.transform.rotation) as GameObject;						
			recipebookScreen.transform.parent = menuPanel.transform;

			menuPanel.transform.DOMoveY (-800, .5f);
			selectedPage = 3;
			backButton.SetActive(true);
			exitButton.SetActive(false);
		}
	}
	
	/// If back button is pressed, we go back to the main menu
	void OnBackButtonPress(){
		// Moves the panel back to the origin and keeps its current z.
		if(!popupIsShowing && !popupIsShowing) {
			AudioController.Play("button_back");
			menuPanel.transform.DOMove (new Vector3 (0,0, menuPanel.transform.position.z), .5f).OnComplete (OnBackComplete);
			selectedPage = 0;
			backButton.SetActive(false);
			goButton.SetActive(false);
			exitButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// Page screens are destroyed only after the slide back ends, so they stay in view while
	/// leaving. The profile page is not created here, so there is nothing of it to destroy.
	/// </summary>
	void OnBackComplete(){
		if(creditsScreen){
			Destroy(creditsScreen);
			creditsScreen = null;
		}
		
		if(photobookScreen){
			Destroy(photobookScreen);
			photobookScreen = null;
		}
		
		if(recipebookScreen){
			Destroy(recipebookScreen);
			recipebookScreen = null;
		}
		
		if(socialPlatformScreen){
			Destroy(socialPlatformScreen);
			socialPlatformScreen = null;
		}
	}
	
	void OnPostFacebook()
	{
		// First create the object dictionary
		Dictionary<string, object> postParams = new Dictionary<string,object>
		{
			{"link", "http://prime31.com"},
			{"name", "link name goes here"},
			{"picture", "http://prime31.com/assets/images/prime31logo.png"},
			{"caption", "the caption for the image is here"},
			{"description", "description of what this share dialog is all about"}
		};
	}

	void OnPostTwitter()
	{
		Debug.Log("posting to twitter");

		string tweeterShareText = "Just made ¥(score) playing Ramen Chain by @fentazagames support me to get an iPhone guys! #RamenChainIBOXcompetition";
		SocialController.Instance.PostToTwitter(tweeterShareText);
	}
	
	void OnReceivePostNotification(int type, bool isSuccess){
		Vector3 pos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -5f);
        GameObject prefab = Resources.Load("UI/PopUpScreen") as GameObject;
		GameObject popup;
		
		if(type == 0){
			if(isSuccess)
				popup = Instantiate(prefab, pos, gameObject.transform.rotation) as GameObject;
			else
				popup = Instantiate(prefab, pos, gameObject.transform.rotation) as GameObject;
		}
		else if(isSuccess)
			popup = Instantiate(prefab, pos, gameObject.transform.rotation) as GameObject;
		else 
			popup = Instantiate(prefab, pos, gameObject.transform.rotation) as GameObject;
	}
	
	/// On toggle music
	void OnToggleMusic()
	{
		AudioController.Play("button_select");
		float volume = 0;
		
		// The current state is read from AudioController, not from gameData.
		if(AudioController.GetCategoryVolume("Music") > 0)
		{
			volume = 0;
			musicButton.spriteId = musicButton.GetSpriteIdByName("music-off-button");				
		}
		else
		{
			volume = 1;
			musicButton.spriteId = musicButton.GetSpriteIdByName("music-on-button");	
		}
		
		AudioController.SetCategoryVolume("Music", volume);
		
		gameData.musicVolume = volume;
		gameData.SaveVolume();
	}
	
	/// On toggle sound
	void OnToggleSound()
	{
		AudioController.Play("button_select");
				
		float volume = 0;
		// Voice follows Sound: off with it, and at 0.8 when it is on.
		float volumeVoice = 0;
		
		if(AudioController.GetCategoryVolume("Sound") > 0)
		{
			volume = 0;
			volumeVoice = 0;
			soundButton.spriteId = soundButton.GetSpriteIdByName("sound-off-button");	
		}
		else
		{
			volume = 1;			
			volumeVoice = 0.8f;
			soundButton.spriteId = soundButton.GetSpriteIdByName("sound-on-button");	
		}
		
		AudioController.SetCategoryVolume("Sound", volume);
		AudioController.SetCategoryVolume("Voice", volumeVoice);
		
		// Only the Sound level is stored; Voice is set from it here.
		gameData.soundVolume = volume;
		gameData.SaveVolume();
	}
	
	/// On OnExitGame	
	void OnExitGame(){
		// Only one popup at a time. Cancel sends "closePopupQuitGame", which destroys it.
		if(!popupIsShowing && !premiumShopIsShowing) {
			/// Set the pop up screen position and prefab
			Vector3 pos = new Vector3(0, 0, -5f);
        	GameObject prefab = Resources.Load("UI/PopUpScreen") as GameObject;
			
			/// Create a pop up screen
			popupScreen = Instantiate(prefab, pos, gameObject.transform.rotation) as GameObject;
			/// Change the pop up screen texts
			Dictionary<string,string> actionList = new Dictionary<string,string>();
			actionList.Add("OK", "quitGame");
			actionList.Add("Cancel", "closePopupQuitGame");
			
			popupIsShowing = true;
			EventsManager.OnNotification(Localization.Get("popupQuitGameWarning").Replace("\\n", "\n"), actionList);
		}	
	}
	
}
