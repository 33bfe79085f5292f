/*
 * Drives one entry of a gallery grid. It works out from GameData whether the entry is locked,
 * shows either a generic thumbnail or its own sprite on the button, and on touch fills a shared
 * detail panel with image, description and name. Selection is exclusive through a broadcast: the
 * touched entry calls ClearPhotobookSelection, which every enabled entry handles by dropping
 * isSelected, and then it marks itself selected. Category events switch colliders so only entries
 * of the chosen category can be picked. A return from pause reruns the lock check and refreshes
 * the panel for the selected entry.
 */
using UnityEngine;
using DG.Tweening;

public class GalleryButtonController : MonoBehaviour {
	
	/// <summary>
	/// Compared with the name sent by onPhotobookSelectionE. The value "shop" leaves the button
	/// sprite untouched in UpdateGallery.
	/// </summary>
	public string category;
	/// <summary>
	/// Key for everything shown: the sprite name in the detail collection, the lock rule in
	/// UpdateGallery, and the prefix of localization keys, so "tourist" reads "touristDesc" and
	/// "touristName".
	/// </summary>
	public string nama;
	public GameObject descriptionText;
	public GameObject nameText;
	public GameObject selector;
	public GameObject detailImage;
	
	/// <summary>
	/// Recomputed by each UpdateGallery and read on touch to choose between the locked text and the
	/// real details.
	/// </summary>
	private bool isLocked = false;
	private bool isSelected = false;
	private GameData gameDataInstance;
	
	private tk2dSprite buttonSprite;
	private tk2dSprite detailImageSprite;
	private tk2dTextMesh descriptionTextMesh;
	private tk2dTextMesh nameTextMesh;
	private Ray ray;
	private RaycastHit hit;
	
	/// <summary>
	/// Caches components and the GameData instance, which runs before OnEnable subscribes any
	/// handler that uses them.
	/// </summary>
	void Awake(){
		buttonSprite = GetComponent<tk2dSprite>();
		detailImageSprite = detailImage.GetComponent<tk2dSprite>();
		gameDataInstance = GameData.Instance;
		descriptionTextMesh = descriptionText.GetComponent<tk2dTextMesh>();
		nameTextMesh = nameText.GetComponent<tk2dTextMesh>();
	}
	
	// Initialization
	void Start () {
		UpdateGallery();
		// These four entries fill the detail panel at startup without being selected, so it does
		// not open empty. A backslash-n sequence in localized text is turned into a real line
		// break.
		if (nama == "MCboy" || nama == "monk" || nama == "shop_1" || nama == "celeb_Ramsey") {
			detailImageSprite.spriteId = detailImageSprite.GetSpriteIdByName(nama);
			descriptionTextMesh.text = Localization.Get(nama + "Desc").Replace("\\n", "\n");
			nameText.SetActive(true);
			nameTextMesh.text = Localization.Get(nama + "Name").Replace("\\n", "\n");
		}
	}
	
	// GALLERY CONTROLLER
	void UpdateGallery() {
		// Each refresh starts unlocked, so every case follows the saved data: chapter and progress
		// cases lock their entry while it is missing, purchase-based cases set it both ways.
		isLocked = false;
		switch (nama) {
			// person
			case "tourist":
				// Chapter gates. For example, "tourist" stays locked until unlockedChapters[1] is
				// true, and the shop entries below use the same table.
				if (!gameDataInstance.unlockedChapters[1]) { 
					isLocked = true; 
				}
				break;
			case "yakuza":
				if (!gameDataInstance.unlockedChapters[2]) { 
					isLocked = true; 
				}
				break;
			case "ghost":
				if (!gameDataInstance.GhostIsAppeared) { 
					isLocked = true; 
				}
				break;
			case "sumo":
				if (!gameDataInstance.unlockedChapters[3]) { 
					isLocked = true; 
				}
				break;
			case "idol":
				if (!gameDataInstance.unlockedChapters[4]) { 
					isLocked = true; 
				}
				break;
			case "bodyguard":
				if (!gameDataInstance.unlockedChapters[4]) { 
					isLocked = true; 
				}
				break;
			case "chong":
				if (!gameDataInstance.unlockedChapters[5]) { 
					isLocked = true; 
				}
				break;
			case "hobo":
				if (!gameDataInstance.unlockedChapters[6]) { 
					isLocked = true; 
				}
				break;
			case "SGboy":
				if (!gameDataInstance.unlockedChapters[5]) { 
					isLocked = true; 
				}
				break;
			case "SGgirl":
				if (!gameDataInstance.unlockedChapters[5]) { 
					isLocked = true; 
				}
				break;
			case "sis":
				// Entries tied to their own unlock flags. A locked touch on "sis", "john" or
				// "mario" shows a download message instead of "Locked".
				if (!gameDataInstance.sisHasUnlocked) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			case "john":
				if (!gameDataInstance.johnHasUnlocked) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				
				break;
			
			case "mario":
				if (!gameDataInstance.marioHasUnlocked) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
				
				// FREE CELEB
			case "celeb_Ramsey":
				// This entry is never locked.
				isLocked = false;
				break;
			
				// ARTIST CELEB
			case "celeb_Emma":
				// Purchase gates index PurchasedArtists by position. "celeb_cameraman" and
				// "celeb_Kim-K" both read index 6, so they lock and unlock together.
				if (!gameDataInstance.PurchasedArtists[1]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_Cage":
				if (!gameDataInstance.PurchasedArtists[2]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_Kim-J":
				if (!gameDataInstance.PurchasedArtists[3]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_Leo":
				if (!gameDataInstance.PurchasedArtists[4]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_freddie":
				if (!gameDataInstance.PurchasedArtists[5]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_cameraman":
				if (!gameDataInstance.PurchasedArtists[6]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_Kim-K":
				if (!gameDataInstance.PurchasedArtists[6]) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
			
			case "celeb_MJ":
				if (!gameDataInstance.MJIsAppeared) {
					isLocked = true;
				}
				else {
					isLocked = false;	
				}
				break;
				
				// chapter
			case "shop_2":
				if (!gameDataInstance.unlockedChapters[1]) { 
					isLocked = true; 
				}
				break;
			case "shop_3":
				if (!gameDataInstance.unlockedChapters[2]) { 
					isLocked = true; 
				}
				break;
			case "shop_4":
				if (!gameDataInstance.unlockedChapters[3]) { 
					isLocked = true; 
				}
				break;
			case "shop_5":
				if (!gameDataInstance.unlockedChapters[4]) { 
					isLocked = true; 
				}
				break;
			case "shop_6":
				if (!gameDataInstance.unlockedChapters[5]) { 
					isLocked = true; 
				}
				break;
			case "shop_7":
				if (!gameDataInstance.unlockedChapters[6]) { 
					isLocked = true; 
				}
				break;
			
			default:
				break;
		}
		// locked spriteId is 'thumbnail'
		if (isLocked && category != "shop") {// is locked
			buttonSprite.spriteId = detailImageSprite.GetSpriteIdByName("thumbnail");
		}
		else if (category != "shop") {
			buttonSprite.spriteId = detailImageSprite.GetSpriteIdByName(nama);
		}
		
		// Refreshes the panel only for a selected entry that is unlocked, so an entry unlocked
		// during a pause shows its details without a new touch. A selected entry that is still
		// locked is left as it was.
		if (isSelected && !isLocked) {
			TweenSelectorObject();
			detailImageSprite.spriteId = detailImageSprite.GetSpriteIdByName(nama);
			descriptionTextMesh.text = Localization.Get(nama+"Desc").Replace("\\n", "\n");
			descriptionTextMesh.Commit();
			// description for list celebrity
			nameText.SetActive(true);
			nameTextMesh.text = Localization.Get(nama+"Name").Replace("\\n", "\n");
		}
	}
	
	// Tween location of selector object to this button
	void TweenSelectorObject(){
		// Moves only X and Y over 0.2 seconds and keeps the selector's own Z.
		selector.transform.DOMove(new Vector3(transform.position.x, transform.position.y, selector.transform.position.z), 0.2f);
	}
	
	// SUBSCRIBE TO EVENT MANAGER
	void OnEnable(){
		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(On_TouchDown);
		EventsManager.onReturnFromPauseE += UpdateGallery;
		EventsManager.onClearPhotobookSelectionE += ClearSelection;
		EventsManager.onPhotobookSelectionE += OnCategorySelect;
	}
	
	// UNSUBSCRIBE TO EVENT MANAGER
	void OnDisable(){
		// Removing a newly built delegate still works, because delegates compare equal by target
		// and method.
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
		EventsManager.onReturnFromPauseE -= UpdateGallery;
		EventsManager.onClearPhotobookSelectionE -= ClearSelection;
		EventsManager.onPhotobookSelectionE -= OnCategorySelect;
	}
	
	// Enable this object's collider only when its category is the selected one
	void OnCategorySelect(string categoryName){
		if(category != categoryName){
			// A disabled collider cannot be picked, so entries outside the chosen category ignore
			// taps.
			gameObject.collider.enabled = false;
		}
		else {
			gameObject.collider.enabled = true;
		}
	}
	
	// Clear 'isSelected' property, so that the message of item described on item window is unselected.
	void ClearSelection(){
		isSelected = false;
	}
	
	// Checking if it's pressed, on which button is it pressed, and what to do with it
	void On_TouchDown(Gesture gesture){
		// EasyTouch reports to every subscriber, so each entry checks that the picked object is
		// its own.
		if(gesture.pickedObject == gameObject){
			AudioController.Play("button_select");
			// The broadcast clears isSelected on every subscribed entry, including this one, so
			// the flag must be set afterwards or this entry would unselect itself.
			EventsManager.ClearPhotobookSelection();
			isSelected = true;
			// What to Show
			if (isLocked) { 
				// These three entries have custom texts, and any other locked entry shows the
				// generic "Locked" key.
				if(nama == "mario"){
					descriptionTextMesh.text = Localization.Get("DownloadTrainLegend").Replace("\\n", "\n");
				}
				else if(nama == "sis"){
					descriptionTextMesh.text = Localization.Get("DownloadCuteKill").Replace("\\n", "\n");
				}
				else if(nama == "john"){
					descriptionTextMesh.text = Localization.Get("DownloadInfiniteSky").Replace("\\n", "\n");
				}
				else{
					descriptionTextMesh.text = Localization.Get("Locked");
				}
				TweenSelectorObject();
				// Locked entries show the generic thumbnail and hide the name text.
				detailImageSprite.spriteId = detailImageSprite.GetSpriteIdByName("thumbnail");
				//hide the text of the names
				nameText.SetActive(false);
			}
			else {
				TweenSelectorObject();
				detailImageSprite.spriteId = detailImageSprite.GetSpriteIdByName(nama);
				descriptionTextMesh.text = Localization.Get(nama+"Desc").Replace("\\n", "\n");
				descriptionTextMesh.Commit();
				// description for list celebrity
				nameText.SetActive(true);
				nameTextMesh.text = Localization.Get(nama+"Name").Replace("\\n", "\n");
			}
		}
	}
	
	// PRESSED
	void Pressed(Vector2 pos) {
		// Ray-cast form of the touch handler. It casts from the main camera through a screen point
		// and, if the first collider hit belongs to this object, runs the same selection steps as
		// On_TouchDown.
		ray = Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out hit)) {
			if (hit.collider.gameObject == gameObject) {
				AudioController.Play("button_select");
				EventsManager.ClearPhotobookSelection();
				isSelected = true;
				
				if (isLocked) {
					if(nama == "mario"){
						descriptionTextMesh.text = Localization.Get("DownloadTrainLegend").Replace("\\n", "\n");
					}
					else if(nama == "sis"){
						descriptionTextMesh.text = Localization.Get("DownloadCuteKill").Replace("\\n", "\n");
					}
					else if(nama == "john"){
						descriptionTextMesh.text = Localization.Get("DownloadInfiniteSky").Replace("\\n", "\n");
					}
					else{
						descriptionTextMesh.text = Localization.Get("Locked");
					}
					TweenSelectorObject();
					detailImageSprite.spriteId = detailImageSprite.GetSpriteIdByName("thumbnail");
					//hide the text of the names
					nameText.SetActive(false);
				}
				else {
					TweenSelectorObject();
					detailImageSprite.spriteId = detailImageSprite.GetSpriteIdByName(nama);
					descriptionTextMesh.text = Localization.Get(nama + "Desc").Replace("\\n", "\n");
					descriptionTextMesh.Commit();
					// description for list celebrity
					nameText.SetActive(true);
					nameTextMesh.text = Localization.Get(nama + "Name").Replace("\\n", "\n");
				}
			}
		}
	}
}
