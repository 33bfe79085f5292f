/*
 * Runs the level-0 tutorial as a chain of TFSM states nested in this controller. Start disables
 * every interactive collider, registers the states and enters CustomerEnter, and ExecuteFSM then
 * ticks the machine every 0.15 s. Each state's PrepareToExecute enables only the colliders its
 * step needs and advances the instruction panel through NextTutorial. Its ExecuteStateLogic polls
 * one public progress flag and returns the next state's type once that flag is true, or null to
 * stay. Most ExecutionDone overrides disable the colliders their state enabled. The flags are set
 * mostly by other game code, and only restockHasShown is set here.
 */
using UnityEngine;
using System.Collections;
using Edelweiss.Coroutine;

public class TutorialController : SingletonMonoBehaviour<TutorialController>, ITFSMClient {
	/// <summary>
	/// DisableAllColliders and EnableAllColliders walk every element. States enable single elements
	/// by fixed index, such as bowls[2], ingredients[0] and soups[1].
	/// </summary>
	public GameObject[] bowls;
	public GameObject[] drinks;
	public GameObject[] ingredients;
	public GameObject[] soups;
	/// <summary>
	/// Panels are shown one at a time by NextTutorial in array order. DragBowl and DragRamen also
	/// toggle element 0 directly.
	/// </summary>
	public GameObject[] tutorialInstructions;
	public GameObject servingTable;
	public GameObject trayShop;
	public GameObject trayDrink;
	public GameObject chefImage;
	public GameObject trashCan;
	
	/// <summary>
	/// Each flag gates exactly one state transition. Setting one early simply lets that state pass
	/// on its first tick.
	/// </summary>
	public bool customerHasEntered;
	public bool customerHasOrdered;
	public bool bowlHasDragged;
	public bool noodleHasDragged;
	public bool beefHasDragged;
	public bool soupHasDragged;
	public bool ramenHasDragged;
	public bool trayHasOpened;
	public bool drinkHasCreated;
	public bool drinkHasServed;
	public bool tableHasCleaned;
	public bool trashHasShown;
	public bool restockHasShown;
	bool fsmIsRunning = false;
	/// <summary>
	/// A value of -1 means no panel has been shown, so the first NextTutorial call shows element 0.
	/// </summary>
	int phaseNum = -1;
	
	TFSMState currentState;
	/// <summary>
	/// These are plain backed properties with no logic, and nothing in this controller reads them.
	/// </summary>
	public TFSMState CurrentState {
		get{
			return currentState;
		}
		set{
			currentState = value;
		}
	}
	TFSMState previousState;
	public TFSMState PreviousState {
		get{
			return previousState;
		}
		set{
			previousState = value;
		}
	}

	void OnEnable() {
		EasyTouch.On_TouchDown+=On_TouchDown;
	}
	
	void OnDisable() {
		EasyTouch.On_TouchDown-=On_TouchDown;
	}
	
	/// <summary>
	/// Once the trash step has been reached, any touch anywhere completes the restock step.
	/// </summary>
	void On_TouchDown(Gesture gesture){
		if (trashHasShown) {
			restockHasShown = true;
		}
	}

	/// <summary>
	/// Every other level leaves colliders untouched and never starts the machine.
	/// </summary>
	void Start(){
		if(LevelData.Instance.levelIndex == 0){
			DisableAllColliders();
			StartFSM();
		}
	}

	/// <summary>
	/// Registers all fourteen states under this controller's type before SetState enters
	/// CustomerEnter.
	/// </summary>
	void StartFSM(){
		TFSM.Instance.RegisterState<CustomerEnter>(typeof(TutorialController));
		TFSM.Instance.RegisterState<GiveMenu>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragBowl>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragNoodle>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragBeef>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragSoup>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragRamen>(typeof(TutorialController));
		TFSM.Instance.RegisterState<TapTray>(typeof(TutorialController));
		TFSM.Instance.RegisterState<MakeDrink>(typeof(TutorialController));
		TFSM.Instance.RegisterState<DragDrink>(typeof(TutorialController));
		TFSM.Instance.RegisterState<CleanTable>(typeof(TutorialController));
		TFSM.Instance.RegisterState<TrashRamen>(typeof(TutorialController));
		TFSM.Instance.RegisterState<PurchaseStock>(typeof(TutorialController));
		TFSM.Instance.RegisterState<TutorialEnd>(typeof(TutorialController));
		
		TFSM.Instance.SetState(this, typeof(CustomerEnter));
		this.StartSafeCoroutine(ExecuteFSM());
	}

	/// <summary>
	/// A flag set elsewhere is noticed up to 0.15 s later.
	/// </summary>
	IEnumerator ExecuteFSM(){
		fsmIsRunning = true;
		while(fsmIsRunning){
			TFSM.Instance.Execute(this);
			yield return new WaitForSeconds(0.15f);
		}
	}
	/// <summary>
	/// Every listed item starts unclickable, so the player can only touch what the current state
	/// re-enables.
	/// </summary>
	void DisableAllColliders(){
		for(int i = 0; i < bowls.Length; i++){
			bowls[i].collider.enabled = false;
		}
		for(int i = 0; i < drinks.Length; i++){
			drinks[i].collider.enabled = false;
		}
		for(int i = 0; i < ingredients.Length; i++){
			ingredients[i].collider.enabled = false;
		}
		for(int i = 0; i < soups.Length; i++){
			soups[i].collider.enabled = false;
		}
		trashCan.collider.enabled = false;
		servingTable.collider.enabled = false;
		trayShop.collider.enabled = false;
		trayDrink.collider.enabled = false;
	}
	/// <summary>
	/// Called only by TutorialEnd, this restores normal play for every item.
	/// </summary>
	void EnableAllColliders(){
		for(int i = 0; i < bowls.Length; i++){
			bowls[i].collider.enabled = true;
		}
		for(int i = 0; i < drinks.Length; i++){
			drinks[i].collider.enabled = true;
		}
		for(int i = 0; i < ingredients.Length; i++){
			ingredients[i].collider.enabled = true;
		}
		for(int i = 0; i < soups.Length; i++){
			soups[i].collider.enabled = true;
		}
		trashCan.collider.enabled = true;
		servingTable.collider.enabled = true;
		trayShop.collider.enabled = true;
		trayDrink.collider.enabled = true;
	}

	/// <summary>
	/// Hides the previous panel and shows the next one. For example, with three panels the calls
	/// give phases 0, 1 and 2, and a fourth call reaches 3, which equals Length, so it only hides
	/// panel 2.
	/// </summary>
	void NextTutorial(){
		phaseNum++;
		if(phaseNum == 0){
			tutorialInstructions[phaseNum].SetActive(true);
		}
		else if(phaseNum == tutorialInstructions.Length){
			tutorialInstructions[phaseNum - 1].SetActive(false);
		}
		else{
			tutorialInstructions[phaseNum - 1].SetActive(false);
			tutorialInstructions[phaseNum].SetActive(true);
		}

	}

	/// <summary>
	/// This state unpauses the game, marks it as a tutorial and shows the chef. It does not call
	/// NextTutorial, so panel 0 first appears in GiveMenu.
	/// </summary>
	public class CustomerEnter : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			LevelController.Instance.gameIsPaused = false;
			LevelController.Instance.isTutorial = true;
			_this.chefImage.SetActive(true);
			EventsManager.OnTutorialStart();
			AudioController.Play("oyaji_here_is");
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.customerHasEntered){
				return typeof(GiveMenu);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
		}
	}
    
	/// <summary>
	/// Shows the first instruction panel while the game waits for the order.
	/// </summary>
	public class GiveMenu : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			Debug.Log("masuk menu");
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.customerHasOrdered){
				return typeof(DragBowl);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
		}
	}

	/// <summary>
	/// Opens only the third bowl and the serving table for the first drag.
	/// </summary>
	public class DragBowl : TFSMState {

		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.bowls[2].collider.enabled = true;
			_this.servingTable.collider.enabled = true;
			_this.NextTutorial();
			// Re-shows instruction 0, which NextTutorial just hid, while the bowl steps run;
			// DragRamen hides it again.
			_this.tutorialInstructions[0].SetActive(true);
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.bowlHasDragged){
				return typeof(DragNoodle);
			}
			return null;
		}

		/// <summary>
		/// The serving table is re-enabled later by DragRamen and TrashRamen.
		/// </summary>
		public override void ExecutionDone(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.bowls[2].collider.enabled = false;
			_this.servingTable.collider.enabled = false;
		}
	}
    
	/// <summary>
	/// Only the first ingredient is draggable here. The next state moves on to ingredients[1].
	/// </summary>
	public class DragNoodle : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.ingredients[0].collider.enabled = true;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.noodleHasDragged){
				return typeof(DragBeef);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.ingredients[0].collider.enabled = false;
		}
	}
    
	public class DragBeef : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.ingredients[1].collider.enabled = true;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.beefHasDragged){
				return typeof(DragSoup);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.ingredients[1].collider.enabled = false;
		}
	}
    
	/// <summary>
	/// Only soups[1] is draggable during this step.
	/// </summary>
	public class DragSoup : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.soups[1].collider.enabled = true;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.soupHasDragged){
				return typeof(DragRamen);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.soups[1].collider.enabled = false;
		}
	}
    
	/// <summary>
	/// Hides the panel that DragBowl kept up, then moves to the serving step with the table
	/// clickable again.
	/// </summary>
	public class DragRamen : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.servingTable.collider.enabled = true;
			_this.tutorialInstructions[0].SetActive(false);
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.ramenHasDragged){
				return typeof(TapTray);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.servingTable.collider.enabled = false;
		}
	}
    
	/// <summary>
	/// Only the drink tray accepts touches. DrinkController sets trayHasOpened when the tray opens
	/// in level 0.
	/// </summary>
	public class TapTray : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.trayDrink.collider.enabled = true;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.trayHasOpened){
				return typeof(MakeDrink);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.trayDrink.collider.enabled = false;
		}
	}
    
	/// <summary>
	/// Enables drinks[2] here and leaves it enabled through DragDrink, whose ExecutionDone disables
	/// it.
	/// </summary>
	public class MakeDrink : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.drinks[2].collider.enabled = true;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.drinkHasCreated){
				return typeof(DragDrink);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
		}
	}
    
	/// <summary>
	/// Enables nothing new; the drink made in MakeDrink stays draggable.
	/// </summary>
	public class DragDrink : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.drinkHasServed){
				return typeof(CleanTable);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.drinks[2].collider.enabled = false;
		}
	}
    
	/// <summary>
	/// Only advances the panel and then waits for tableHasCleaned.
	/// </summary>
	public class CleanTable : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.tableHasCleaned){
				return typeof(TrashRamen);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
		}
	}
    
	/// <summary>
	/// Closes the drink tray, places a pooled bowl on the serving table and marks it as the table's
	/// bowl. It then opens the table and the trash can so the player can trash it.
	/// </summary>
	public class TrashRamen : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.NextTutorial();
			EventsManager.OnCloseDrinkTray();
			// The bowl sits 40 units above the table's position and 1 unit lower in z.
			Vector3 bowlPos = _this.servingTable.transform.position;
			bowlPos.y += 40f;
			bowlPos.z -= 1;
			GameObject bowlPrefab = Resources.Load("Bowls/Bowl") as GameObject;
			Transform bowlObj = PathologicalGames.PoolManager.Pools["bowls"].Spawn("Bowl", bowlPos, _this.servingTable.transform.rotation);
			_this.StartSafeCoroutine(SetBowl(bowlObj, bowlPos));					
			_this.servingTable.collider.enabled = true;
			_this.trashCan.collider.enabled = true;
			_this.servingTable.GetComponent<ServingTable>().theBowl = bowlObj.gameObject;
		}

		/// <summary>
		/// Defers the bowl setup to the end of the frame after the spawn. It then marks the bowl as
		/// used and on the table, flags the bowl as ready and plays its "fail" clip.
		/// </summary>
		IEnumerator SetBowl(Transform bowl, Vector3 pos){
			yield return new WaitForEndOfFrame();
			Bowl tutorialBowl = bowl.GetComponent<Bowl>();
			tutorialBowl.isUsed = true;
			tutorialBowl.bowlOnTable = true;
			tutorialBowl.bowlPositionOnTable = pos;
			LevelController.Instance.bowlIsReady = true;
			tutorialBowl.ramenAnimation.SetActive(true);
			tutorialBowl.ramenAnimation.GetComponent<tk2dAnimatedSprite>().Play("fail");
			yield return new WaitForEndOfFrame();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.trashHasShown){
				return typeof(PurchaseStock);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
			TutorialController _this = obj as TutorialController;
			_this.servingTable.collider.enabled = false;
			_this.trashCan.collider.enabled = false;
		}
	}

	/// <summary>
	/// Waits for restockHasShown, which On_TouchDown sets on the first touch after trashHasShown.
	/// </summary>
	public class PurchaseStock : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.NextTutorial();
		}
		
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			if(_this.restockHasShown){
				return typeof(TutorialEnd);
			}
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
		}
	}
    
	/// <summary>
	/// Hides the chef, re-enables every collider, steps the panels once more and raises the
	/// tutorial-end event.
	/// </summary>
	public class TutorialEnd : TFSMState {
		public override void PrepareToExecute(ITFSMClient obj){
			TutorialController _this = obj as TutorialController;
			_this.chefImage.SetActive(false);
			_this.EnableAllColliders();
			_this.NextTutorial();
			EventsManager.OnTutorialEnd();
			// The integer Random.Range excludes its upper bound, so this yields 1 or 2, and each
			// voice line plays about half the time.
			int randomInt = Random.Range(1, 3);
			if(randomInt == 2){
				AudioController.Play("oyaji_yeslikethat");
			}
			else{
				AudioController.Play("oyaji_welldone");
			}
		}
		
		/// <summary>
		/// Returning null on every tick keeps the machine in this final state.
		/// </summary>
		public override System.Type ExecuteStateLogic(ITFSMClient obj){
			return null;
		}

		public override void ExecutionDone(ITFSMClient obj){	
		}
	}
		
}
