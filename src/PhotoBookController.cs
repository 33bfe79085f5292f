/*
 * Runs a photo book with four tabs and buttons for the entries within each tab. Start works out
 * two depth positions for tabs and two for tab images, taken from where the people tab and people
 * image start. Each tab handler moves the chosen tab and its image to the front positions and the
 * other three to the back, then raises a photobook-selection event with a category string. Entry
 * handlers tween that tab's selector onto the pressed entry and swap in a sprite. People and
 * special entries also fill the shared name and description texts from localization. No handler is
 * called within this class.
 */
using UnityEngine;
using DG.Tweening;

public class PhotoBookController : MonoBehaviour {

	public GameObject peopleTab;
	public GameObject shopsTab;
	public GameObject specialTab;
	public GameObject celebrityTab;

	public GameObject[] shops;
	public GameObject[] normals;
	public GameObject[] specials;
	public GameObject[] celebrities;

	public GameObject shopImage;
	public GameObject peopleImage;
	public GameObject specialImage;
	public GameObject celebrityImage;

	public GameObject shopSelector;
	public GameObject normalSelector;
	public GameObject specialSelector;
	public GameObject celebritySelector;

	public GameObject descriptionText;
	public GameObject nameText;

	/// <summary>
	/// All four tab positions share the people tab's x and sit 800 above its y; front and back
	/// differ only in z (640 versus 670). For images the z values are 660 versus 800.
	/// </summary>
	Vector3 backTabPos;
	Vector3 frontTabPos;
	Vector3 backImagePos;
	Vector3 frontImagePos;
        
	public Transform peopleTabTransform;
	public Transform shopsTabTransform;
	public Transform specialTabTransform;
	public Transform celebrityTabTransform;
	public Transform shopImageTransform;
	public Transform peopleImageTransform;
	public Transform specialImageTransform;
	public Transform celebrityImageTransform;
	
	/// <summary>
	/// Positions are read from the transforms as they stand here, before any tab handler moves
	/// them. For example, a people tab at (10, -300) gives tab positions at (10, 500) with z 670 or
	/// 640.
	/// </summary>
	void Start () {
		backTabPos = new Vector3(peopleTabTransform.position.x, peopleTabTransform.position.y + 800, 670f);
		frontTabPos = new Vector3(peopleTabTransform.position.x, peopleTabTransform.position.y + 800, 640f);
		backImagePos = new Vector3(peopleImageTransform.position.x, peopleImageTransform.position.y + 800, 800f);
		frontImagePos = new Vector3(peopleImageTransform.position.x, peopleImageTransform.position.y + 800, 660f);
		// Raises the same "normal" selection that OnPeopleTab sends, so listeners start on the
		// people category without a click.
		EventsManager.OnPhotobookSelection("normal");
	}

	/// <summary>
	/// Every tab handler writes all four tabs and all four images, so only one of each is at a
	/// front position afterwards. All tabs end up at the same x and y, stacked by z alone.
	/// </summary>
	void OnPeopleTab(){
		AudioController.Play("button_select");
		peopleTabTransform.position = frontTabPos;
		shopsTabTransform.position = backTabPos;
		specialTabTransform.position = backTabPos;
		celebrityTabTransform.position = backTabPos;
		
		shopImageTransform.position = backImagePos;
		peopleImageTransform.position = frontImagePos;
		specialImageTransform.position = backImagePos;
		celebrityImageTransform.position = backImagePos;

		// "normal" is the category string for the people tab; each tab handler sends its own
		// string.
		EventsManager.OnPhotobookSelection("normal");
	}

	/// <summary>
	/// Same layout as OnPeopleTab, with the shops tab and shop image brought to the front and
	/// "shop" announced.
	/// </summary>
	void OnShopsTab(){
		AudioController.Play("button_select");
		peopleTabTransform.position = backTabPos;
		shopsTabTransform.position = frontTabPos;
		specialTabTransform.position = backTabPos;
		celebrityTabTransform.position = backTabPos;
		
		shopImageTransform.position = frontImagePos;
		peopleImageTransform.position = backImagePos;
		specialImageTransform.position = backImagePos;
		celebrityImageTransform.position = backImagePos;

		EventsManager.OnPhotobookSelection("shop");
	}

	/// <summary>
	/// Brings the special tab and special image forward and announces "special".
	/// </summary>
	void OnSpecialTab(){
		AudioController.Play("button_select");
		peopleTabTransform.position = backTabPos;
		shopsTabTransform.position = backTabPos;
		specialTabTransform.position = frontTabPos;
		celebrityTabTransform.position = backTabPos;
		
		shopImageTransform.position = backImagePos;
		peopleImageTransform.position = backImagePos;
		specialImageTransform.position = frontImagePos;
		celebrityImageTransform.position = backImagePos;

		EventsManager.OnPhotobookSelection("special");
	}

	/// <summary>
	/// Brings the celebrity tab and celebrity image forward and announces "celebrity".
	/// </summary>
	void OnCelebrityTab(){
		AudioController.Play("button_select");
		peopleTabTransform.position = backTabPos;
		shopsTabTransform.position = backTabPos;
		specialTabTransform.position = backTabPos;
		celebrityTabTransform.position = frontTabPos;
		
		shopImageTransform.position = backImagePos;
		peopleImageTransform.position = backImagePos;
		specialImageTransform.position = backImagePos;
		celebrityImageTransform.position = frontImagePos;

		EventsManager.OnPhotobookSelection("celebrity");
	}

	/// <summary>
	/// Moves only y over 0.5 seconds, so the shop selector slides vertically to the pressed entry
	/// and keeps its x and z. Index 0–4 is used, so shops needs at least five entries or the array
	/// access throws.
	/// </summary>
	void TweenShopTab(int index){
		shopSelector.transform.DOMoveY(shops[index].transform.position.y, 0.5f);
	}

	/// <summary>
	/// Moves x and y to the entry but keeps the selector's own z, so its depth is unchanged.
	/// Indexes 0–5 are used, so normals needs six entries.
	/// </summary>
	void TweenNormalTab(int index){
		normalSelector.transform.DOMove(new Vector3(normals[index].transform.position.x,normals[index].transform.position.y,normalSelector.transform.position.z),0.5f);
	}

	/// <summary>
	/// Same as the people tween; indexes 0–9 are used, so specials needs at least ten entries.
	/// </summary>
	void TweenSpecialTab(int index){
		specialSelector.transform.DOMove(new Vector3(specials[index].transform.position.x,specials[index].transform.position.y,specialSelector.transform.position.z),0.5f);
	}

	/// <summary>
	/// Each shop button N tweens to index N-1 and shows sprite "shop_N". Shop entries change no
	/// text, so the name and description from the last people or special entry stay on screen.
	/// </summary>
	void OnShop1Press(){
		TweenShopTab(0);
		// GetSpriteIdByName looks the name up in the sprite's current collection, so "shop_1" must
		// exist in it.
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_1");
	}
	
	void OnShop2Press(){
		TweenShopTab(1);
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_2");
	}
	
	void OnShop3Press(){
		TweenShopTab(2);
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_3");
	}
	
	void OnShop4Press(){
		TweenShopTab(3);
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_4");
	}
	
	void OnShop5Press(){
		TweenShopTab(4);
		shopImage.GetComponent<tk2dSprite>().spriteId = shopImage.GetComponent<tk2dSprite>().GetSpriteIdByName("shop_5");
	}

	/// <summary>
	/// People buttons tween to index N-1, show a named sprite and fill the two shared texts from
	/// the keys "&lt;name&gt;Desc" and "&lt;name&gt;Name". For example, OnNormal1Press uses
	/// "girlDesc" and "girlName".
	/// </summary>
	void OnNormal1Press(){
		TweenNormalTab(0);
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("girl");
		// Replace turns the two-character sequence backslash-n from the localized string into a
		// real line break, so line breaks can be written in the localization data.
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("girlDesc").Replace("\\n", "\n");
		// tk2dTextMesh does not rebuild its mesh until Commit is called, so each text change is
		// followed by one.
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("girlName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Second people entry, index 1, using the "boy" sprite and keys.
	/// </summary>
	void OnNormal2Press(){
		TweenNormalTab(1);
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("boy");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("boyDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("boyName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnNormal3Press(){
		TweenNormalTab(2);
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("woman");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("womanDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("womanName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Fourth people entry, index 3, using the "man" sprite and keys.
	/// </summary>
	void OnNormal4Press(){
		TweenNormalTab(3);
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("man");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("manDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("manName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Fifth people entry, index 4, using the "granma" sprite and keys.
	/// </summary>
	void OnNormal5Press(){
		TweenNormalTab(4);
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("granma");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("granmaDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("granmaName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Last people entry, index 5; normals must have at least six elements for this tween.
	/// </summary>
	void OnNormal6Press(){
		TweenNormalTab(5);
		peopleImage.GetComponent<tk2dSprite>().spriteId = peopleImage.GetComponent<tk2dSprite>().GetSpriteIdByName("grampa");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("grampaDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("grampaName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}

	/// <summary>
	/// Special buttons work like the people buttons but write to specialImage and move
	/// specialSelector. They share descriptionText and nameText with the people entries, so the
	/// last entry pressed in either tab wins.
	/// </summary>
	void OnSpecial1Press(){
		TweenSpecialTab(0);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("monk");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("monkDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("monkName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Second special entry, index 1, using the "tourist" sprite and keys.
	/// </summary>
	void OnSpecial2Press(){
		TweenSpecialTab(1);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("tourist");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("touristDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("touristName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial3Press(){
		TweenSpecialTab(2);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("yakuza");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("yakuzaDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("yakuzaName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Fourth special entry, index 3, using the "sumo" sprite and keys.
	/// </summary>
	void OnSpecial4Press(){
		TweenSpecialTab(3);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("sumo");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("sumoDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("sumoName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial5Press(){
		TweenSpecialTab(4);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("idol");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("idolDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("idolName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Sixth special entry, index 5, using the "bodyguard" sprite and keys.
	/// </summary>
	void OnSpecial6Press(){
		TweenSpecialTab(5);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("bodyguard");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("bodyguardDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("bodyguardName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnSpecial7Press(){
		TweenSpecialTab(6);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("sis");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("sisDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("sisName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Eighth special entry, index 7, using the "mario" sprite and keys.
	/// </summary>
	void OnSpecial8Press(){
		TweenSpecialTab(7);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("mario");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("marioDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("marioName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}

	void OnSpecial9Press(){
		TweenSpecialTab(8);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("john");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("johnDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("johnName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}

	/// <summary>
	/// Tenth and last special entry, index 9, the highest index passed to TweenSpecialTab.
	/// </summary>
	void OnSpecial10Press(){
		TweenSpecialTab(9);
		specialImage.GetComponent<tk2dSprite>().spriteId = specialImage.GetComponent<tk2dSprite>().GetSpriteIdByName("ghost");
		descriptionText.GetComponent<tk2dTextMesh>().text = Localization.Get("ghostDesc").Replace("\\n", "\n");
		descriptionText.GetComponent<tk2dTextMesh>().Commit();
		nameText.GetComponent<tk2dTextMesh>().text = Localization.Get("ghostName").Replace("\\n", "\n");
		nameText.GetComponent<tk2dTextMesh>().Commit();
	}
	
	/// <summary>
	/// Unity calls this with true when the app is paused and false when it resumes. Only the resume
	/// case raises the return-from-pause event.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus)
		{
			EventsManager.OnReturnFromPause();			
		}
	}
}
