using UnityEngine;

/// <summary>
/// The game's in-app purchase wrapper: asks the store's billing for a product and reports the
/// answer through EventsManager (IAPSuccessful with the product's number, or IAPFail; a restore
/// through RestoreFinished or RestoreFail). Products 1 to 3 are the diamond packs, 4 to 6 the coin
/// packs, 7 and 8 the starter packs, 9 the New York chapter and 10 the removal of ads.
/// </summary>
public class UnibillController : SingletonMonoBehaviour<UnibillController>
{
	static readonly string[] productIds = {
		null,
		"com.dorvilor.android.ramencelebrity.diamonds1",
		"com.dorvilor.android.ramencelebrity.diamonds2",
		"com.dorvilor.android.ramencelebrity.diamonds3",
		"com.dorvilor.android.ramencelebrity.coins1",
		"com.dorvilor.android.ramencelebrity.coins2",
		"com.dorvilor.android.ramencelebrity.coins3",
		"com.dorvilor.android.ramencelebrity.pack1",
		"com.dorvilor.android.ramencelebrity.pack2",
		"com.example.app.newyorkchapter",
		"com.dorvilor.android.ramencelebrity.removeads"
	};

	public void PurchaseItem(string productId)
	{
		StoreBilling.Purchase(productId, OnPurchaseSucceeded, EventsManager.IAPFail);
	}

	public void RestorePurchase()
	{
		StoreBilling.Restore(OnRestored, EventsManager.RestoreFail);
	}

	void OnPurchaseSucceeded(string productId)
	{
		EventsManager.IAPSuccessful(productId, System.Array.IndexOf(productIds, productId));
	}

	void OnRestored(string[] productIds)
	{
		foreach (string productId in productIds)
			OnPurchaseSucceeded(productId);
		EventsManager.RestoreFinished("Restored " + productIds.Length + " purchases.");
	}
}
