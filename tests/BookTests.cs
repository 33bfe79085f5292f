/*
 * These tests open the main menu through MainMenuTests.OpenMenu, send the menu's book handlers as
 * messages and wait for the book to come up. Each test then checks the book's tabs, its depth
 * order, its colliders and the text and sprite shown for each entry, and finally that nothing was
 * logged to EngineHost.Errors. Save data is written with ES2 before the book opens, and it decides
 * which entries count as unlocked.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu's photo book (tabs and gallery with its lock rules) and recipe book.</summary>
public class BookTests
{
	static PhotoBookController OpenPhotoBook()
	{
		MainMenuController menu = MainMenuTests.OpenMenu();
		menu.gameObject.SendMessage("OnPhotoBook");
		// The book is given 0.6 seconds to open before it is looked up.
		EngineHost.RunSeconds(0.6f);
		return Object.FindObjectOfType<PhotoBookController>();
	}

	/// <summary>A finger put down on the object and lifted, as EasyTouch sees it.</summary>
	static void Tap(GameObject target)
	{
		// The object's world position is projected through the main camera, so the touch lands
		// where the object is drawn.
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		// Began and Ended each get a frame of their own, so the touch handling sees the press and
		// the release on separate updates.
		EngineHost.Touch(0, new Vector2(point.x, point.y), TouchPhase.Began);
		EngineHost.RunFrames(1);
		EngineHost.Touch(0, new Vector2(point.x, point.y), TouchPhase.Ended);
		EngineHost.RunFrames(1);
	}

	static string Text(GameObject holder) { return holder.GetComponent<tk2dTextMesh>().text; }

	static string Sprite(GameObject holder) { return holder.GetComponent<tk2dSprite>().CurrentSpriteName; }

	[Fact]
	public void ThePhotoBookTabsBringTheirEntriesForwardAndATapShowsTheEntry()
	{
		Host.Reset();
		PhotoBookController book = OpenPhotoBook();
		Assert.Equal(2, MainMenuController.Instance.selectedPage);

		book.gameObject.SendMessage("OnShopsTab");
		// The chosen tab gets the smaller z (640), the other tab gets 670, and the shop picture is
		// at 660. Only the shop entries' colliders are switched on, so taps reach the shop entries
		// alone.
		Assert.Equal(640f, book.shopsTab.transform.position.z);
		Assert.Equal(670f, book.peopleTab.transform.position.z);
		Assert.Equal(660f, book.shopImage.transform.position.z);
		Assert.True(book.shops[0].collider.enabled);
		Assert.False(book.normals[0].collider.enabled);

		Tap(book.shops[0]);
		Assert.Equal("Hakodate Stall", Text(book.nameText));
		Assert.Equal("The small stall by the harbor where it all began.", Text(book.descriptionText));
		Assert.Equal("shop_1", Sprite(book.shopImage));

		book.gameObject.SendMessage("OnSpecialTab");
		book.gameObject.SendMessage("OnSpecial1Press");
		Assert.Equal("Monk", Text(book.nameText));
		Assert.Equal("monk", Sprite(book.specialImage));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ALockedGalleryEntryShowsNoNameAndTheGhostIsUnlockedOnceItHasAppeared()
	{
		Host.Reset();
		// The flag is saved before the book opens, so the ghost's gallery entry already reads it
		// as having appeared.
		ES2.Save(true, "GhostIsAppeared0");
		PhotoBookController book = OpenPhotoBook();
		book.gameObject.SendMessage("OnSpecialTab");
		GameObject tourist = book.specials[1];
		GameObject ghost = book.specials[9];
		Assert.Equal("thumbnail", Sprite(tourist));
		Assert.Equal("ghost", Sprite(ghost));

		Tap(tourist);
		Assert.False(book.nameText.activeSelf);
		Assert.Equal("Locked", Text(book.descriptionText));
		Assert.Equal("thumbnail", Sprite(book.specialImage));

		Tap(ghost);
		Assert.True(book.nameText.activeSelf);
		Assert.Equal("Ghost", Text(book.nameText));

		// The dance king has his own flag, not yet set.
		book.gameObject.SendMessage("OnCelebrityTab");
		Tap(GameObject.Find("celeb_MJ"));
		Assert.False(book.nameText.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheRecipeBookShowsTheUnlockedRecipesOfEachChapterAndTheSilhouetteOfLockedOnes()
	{
		Host.Reset();
		// Only the first two chapters are marked unlocked in the save, and the test expects recipe
		// 6 to be open and recipe 7 to be locked.
		ES2.Save(new[] { true, true, false, false, false, false, false }, "unlockedChapters0");
		MainMenuController menu = MainMenuTests.OpenMenu();
		menu.gameObject.SendMessage("OnRecipeBook");
		EngineHost.RunSeconds(0.6f);
		RamenRecipeButton open = GameObject.Find("Recipe6").GetComponent<RamenRecipeButton>();
		RamenRecipeButton locked = GameObject.Find("Recipe7").GetComponent<RamenRecipeButton>();
		Assert.Equal(Color.white, open.thumbnail.GetComponent<tk2dSprite>().color);
		Assert.Equal(Color.black, locked.thumbnail.GetComponent<tk2dSprite>().color);

		open.gameObject.SendMessage("OnClick");
		Assert.True(open.textName.activeSelf);
		Assert.Equal(Localization.Get("ramen6Name"), Text(open.textName));
		Assert.Equal(Localization.Get("ramen6Desc"), Text(open.textDescription));
		Assert.Equal(RecipeController.Instance.recipeNameArray[6], open.ramen.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.Equal("bowl_large", Sprite(open.bowl));
		Assert.Equal(Color.white, open.ramen.GetComponent<tk2dSprite>().color);

		locked.gameObject.SendMessage("OnClick");
		Assert.False(locked.textName.activeSelf);
		Assert.Equal("Locked", Text(locked.textDescription));
		Assert.Equal(Color.black, locked.ramen.GetComponent<tk2dSprite>().color);

		// The scroll bar follows the book's camera: halfway down its range puts the bar halfway.
		ScrollBarController scrollBar = Object.FindObjectOfType<ScrollBarController>();
		// The two checks fit bar y = camera y + 300: a camera at -300 puts the bar at 0, and a
		// camera at -600 puts it at -300.
		scrollBar.Scrollcamera.transform.position = new Vector3(0, -300, 0);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(0f, scrollBar.transform.position.y, 1);

		// Hidden and shown again, it goes on following.
		scrollBar.gameObject.SetActive(false);
		EngineHost.RunFrames(1);
		scrollBar.gameObject.SetActive(true);
		scrollBar.Scrollcamera.transform.position = new Vector3(0, -600, 0);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(-300f, scrollBar.transform.position.y, 1);
		Assert.Empty(EngineHost.Errors);
	}
}
