using UnityEngine;

/// <summary>
/// Rate-us prompt (UI/Prefab_RateUs) that LevelController shows at the end of every fifth day:
/// rating opens the store page, as the premium shop's rate button does, and stops the prompt for
/// good; the close button only hides it.
/// </summary>
public class RateUsController : MonoBehaviour
{
	void OnRatePress ()
	{
		Application.OpenURL(PremiumShopController.STOREURL);
		GameData.Instance.isAlreadyRateUs = true;
		GameData.Instance.SaveProgress();
		Destroy(gameObject);
	}

	void OnCloseButton ()
	{
		Destroy(gameObject);
	}
}
