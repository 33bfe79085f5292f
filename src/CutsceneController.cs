/*
 * Plays the dialog of the current chapter. Start loads the chapter's list of entries, which are
 * dictionaries read by the keys bg, char1, char2, emo1, emo2, pos and text. SetDialog shows one
 * entry (background, both character sprites, the speaking name and the dialog box side) and starts
 * TextType, which types the localized line one character per tick. A touch-up either completes the
 * running line at once or advances dialogOrder, and after the last entry, or on OnSkip, the
 * loading screen is loaded with RCGame as target. The textIsRunning flag is shared by the touch
 * handler and the typing coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Edelweiss.Coroutine;

public class CutsceneController : SingletonMonoBehaviour<CutsceneController> {

    // XML
    List<Dictionary<string, string>> dialogList;

    // Round Order
    public int sceneOrder;
    public int dialogOrder;

    // Environment
    public GameObject background;
    public GameObject character1;
    public GameObject character2;

    // Dialog Info
    public GameObject name1;
    public GameObject name2;
    public GameObject dialogBox;
    public GameObject dialogText;
    private bool textIsRunning;
    private Dictionary<string, string> dialogDict;
    
    public string tempChar1SpriteName;
    private tk2dSprite backgroundSprite;
    private tk2dSprite character1Sprite;
    private tk2dSprite character2Sprite;
    private tk2dTextMesh dialogTextMesh;
    private tk2dTextMesh name1TextMesh;
    private tk2dTextMesh name2TextMesh;

    // Input Name
    public GameObject inputNamePrefab;
    private GameObject inputNameScreen;

    // Control Object
    public GameObject skipButton;
    public GameObject gestureObj;

    /// <summary>
    /// Delay in seconds between two typed characters in TextType.
    /// </summary>
    private float coroutineTime = 0.01f;

    void OnEnable () {
        // Subscribing here and unsubscribing in OnDisable keeps the touch handler from running
        // while the controller is disabled.
        EasyTouch.On_TouchUp += On_TouchUp;
	}

    void OnDisable() {
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void On_TouchUp(Gesture gesture) {
        // A touch during typing clears textIsRunning, which ends the TextType loop at its next
        // tick, and shows the whole line, rebuilt the same way TextType builds it.
        if(textIsRunning) {
            textIsRunning = false;

            string textData = Localization.Get(dialogDict["text"]).Replace("\\n", "\n");

            // \title becomes the custom name of the current player slot; a PlayerIndex outside 0
            // to 2 leaves the marker in the text.
            switch(GameData.Instance.PlayerIndex) {
                case 0 :
                    textData = textData.Replace("\\title", GameData.Instance.playerCustomName1);
                    break;
                case 1 : 
                    textData = textData.Replace("\\title", GameData.Instance.playerCustomName2);
                    break;
                case 2 : 
                    textData = textData.Replace("\\title", GameData.Instance.playerCustomName3);
                    break;
            }
            
            dialogTextMesh.text = textData;
        }
        else {
            // With 5 entries, dialogOrder 0 to 3 moves on to the next entry; at 4 the cutscene
            // ends.
            if(dialogOrder < (dialogList.Count - 1)) {
                dialogOrder ++;
                SetDialog(dialogOrder);
            }
            else {
                LevelData.Instance.TargetScene = "RCGame";
                Application.LoadLevel("RCLoadingScreen");
            }
        }
    }

	void Start () {
        sceneOrder = LevelData.Instance.chapter;
        // The chapter number picks which dialog list of the loaded data this cutscene plays.
        dialogList = LoadXmlData.Instance.dialogData[sceneOrder];
        // Starting empty means the first main-character sprite always differs from the remembered
        // one, so its voice line can play.
        tempChar1SpriteName = string.Empty;

        backgroundSprite = background.GetComponent<tk2dSprite>();
        character1Sprite = character1.GetComponent<tk2dSprite>();
        character2Sprite = character2.GetComponent<tk2dSprite>();

        dialogTextMesh   = dialogText.GetComponent<tk2dTextMesh>();
        name1TextMesh   = name1.GetComponent<tk2dTextMesh>();
        name2TextMesh   = name2.GetComponent<tk2dTextMesh>();

        // On level index 2 before a name has been entered, the name-input screen comes first and
        // the dialog waits for OnFinishPlayerInput; skip and gestures stay hidden meanwhile.
        if(LevelData.Instance.levelIndex == 2 && !GameData.Instance.hasInputName) {
            skipButton.SetActive(false);
            gestureObj.SetActive(false);
            Vector3 inputPosition = new Vector3(0, 0, -5);
            inputNameScreen = Instantiate(inputNamePrefab, inputPosition, gameObject.transform.rotation) as GameObject;
        }
        else {
            SetDialog(dialogOrder);
        }
    }

    void SetDialog(int dialogId) {
        // dialogId must be a valid index into dialogList.
        dialogDict = dialogList[dialogId];

        string character1Name = string.Empty;
        string character2Name = string.Empty;

        backgroundSprite.spriteId = backgroundSprite.GetSpriteIdByName(dialogDict["bg"]);

        // Every slot is switched on first so a slot hidden by the previous entry comes back; a
        // "none" value hides it again below.
        character1.SetActive(true);
        character2.SetActive(true);
        name1.SetActive(true);
        name2.SetActive(true);

        // "main" uses charGender as the sprite prefix, and "lover" picks the other one: charGender
        // "boy" gives "younggirl", anything else "youngboy". Any other value is taken as the
        // character name itself.
        if(dialogDict["char1"] == "none") {
            character1.SetActive(false);
            name1.SetActive(false);
        }
        else if(dialogDict["char1"] == "main") {
            character1Name = GameData.Instance.charGender;
        }
        else if(dialogDict["char1"] == "lover") {
            if(GameData.Instance.charGender == "boy")
                character1Name = "younggirl";
            else
                character1Name = "youngboy";
        } else {
            character1Name = dialogDict["char1"];
        }
        
        if(dialogDict["char2"] == "none") {
            character2.SetActive(false);
            name2.SetActive(false);
        } else if(dialogDict["char2"] == "main") {
            character2Name = GameData.Instance.charGender;
        } else if(dialogDict["char2"] == "lover") {
            if(GameData.Instance.charGender == "boy")
                character2Name = "younggirl";
            else
                character2Name = "youngboy";
        } else {
            character2Name = dialogDict["char2"];
        }
        
        // Sprite names are name_emotion; for example "girl" with emo1 "sad" gives "girl_sad".
        string spriteChar1 = character1Name + "_" + dialogDict["emo1"];
        string spriteChar2 = character2Name + "_" + dialogDict["emo2"];

        character1Sprite.spriteId = character1Sprite.GetSpriteIdByName(spriteChar1);
        character2Sprite.spriteId = character2Sprite.GetSpriteIdByName(spriteChar2);

        // A voice line plays only for a boy or girl in slot 1, only when its sprite differs from
        // the previous entry's, and not for "normal". So boy_angry twice in a row plays once. The
        // remembered name is updated either way.
        if(character1Name == "boy" || character1Name == "girl") {
            if(tempChar1SpriteName == spriteChar1) {
            } else {
                if(dialogDict["emo1"] != "normal") {
                    AudioController.Play(character1Name + "_dialogue_" + dialogDict["emo1"]);
                }
            }
            tempChar1SpriteName = spriteChar1;
        }
        
        // Characters Position
        if(dialogDict["pos"] == "right") {
            // For pos "right" the box is unflipped, only name2 shows, and character2 is lit while
            // character1 is greyed; any other pos mirrors the box on x and reverses both.
            dialogBox.GetComponent<tk2dSprite>().scale = new Vector3(1f, 1f, 1f);
            name1.SetActive(false);

            if(name2.activeSelf) {
                // A boy or girl shows the player's custom name; any other character shows the
                // localized key name + "FirstName".
                if(character2Name == "boy" || character2Name == "girl") {
                    switch(GameData.Instance.PlayerIndex) {
                        case 0 :
                            name2TextMesh.text   = GameData.Instance.playerCustomName1;
                            break;
                        case 1 : 
                            name2TextMesh.text   = GameData.Instance.playerCustomName2;
                            break;
                        case 2 : 
                            name2TextMesh.text   = GameData.Instance.playerCustomName3;
                            break;
                    }
                } else {
                    name2TextMesh.text   = Localization.Get(character2Name + "FirstName");
                }
            }
            
            character1Sprite.color = Color.grey;
            character2Sprite.color = Color.white;
        } else {
            dialogBox.GetComponent<tk2dSprite>().scale = new Vector3(-1f, 1f, 1f);
            name2.SetActive(false);

            if(name1.activeSelf) {
                if(character1Name == "boy" || character1Name == "girl") {
                    switch(GameData.Instance.PlayerIndex) {
                        case 0 :
                            name1TextMesh.text   = GameData.Instance.playerCustomName1;
                            break;
                        case 1 : 
                            name1TextMesh.text   = GameData.Instance.playerCustomName2;
                            break;
                        case 2 : 
                            name1TextMesh.text   = GameData.Instance.playerCustomName3;
                            break;
                    }
                } else {
                    name1TextMesh.text   = Localization.Get(character1Name + "FirstName");
                }
            }

            character1Sprite.color = Color.white;
            character2Sprite.color = Color.grey;
        }
        
        // Typing runs as a coroutine so the touch handler can interrupt it through textIsRunning.
        this.StartSafeCoroutine(TextType());
    }

    IEnumerator TextType() {
        textIsRunning = true;

        string originalText = Localization.Get(dialogDict["text"]).Replace("\\n", "\n");
        
        switch(GameData.Instance.PlayerIndex) {
            case 0 :
                originalText = originalText.Replace("\\title", GameData.Instance.playerCustomName1);
                break;
            case 1 : 
                originalText = originalText.Replace("\\title", GameData.Instance.playerCustomName2);
                break;
            case 2 : 
                originalText = originalText.Replace("\\title", GameData.Instance.playerCustomName3);
                break;
        }
        
        string subText = string.Empty;

        // Each tick moves the first character of originalText to the shown text. "Hi" shows "H",
        // then "Hi", and the third tick finds nothing left and ends the loop.
        while(textIsRunning) {
            if(originalText.Length == 0) {
                textIsRunning = false;
            }
            else {
                AudioController.Play("dialog_sound");
                
                subText += originalText.Substring(0,1);

                dialogTextMesh.text = subText;
                originalText = originalText.Remove(0,1);
            }

            yield return new WaitForSeconds(coroutineTime);
        }
    }

    /// <summary>
    /// Stops the typing loop and loads the same target as reaching the last entry.
    /// </summary>
    void OnSkip () {
        AudioController.Play("button_next");

        textIsRunning = false;

        LevelData.Instance.TargetScene = "RCGame";
        Application.LoadLevel("RCLoadingScreen");
    }

    /// <summary>
    /// Runs once the name-input screen is done. It restores the skip button and gesture object
    /// hidden in Start and shows the entry at dialogOrder.
    /// </summary>
    public void OnFinishPlayerInput () {
        Debug.Log("OnFinishPlayerInput");
        skipButton.SetActive(true);
        gestureObj.SetActive(true);

        SetDialog(dialogOrder);
    }

}
