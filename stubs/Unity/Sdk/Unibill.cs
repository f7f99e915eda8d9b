// Stand-in for the Unibill billing plugin (Unibiller, PurchasableItem). Every id gives an item with
// no store price (the scripts then show the server's price). A purchase fails (unpaid) unless a
// test has called Unibiller.ApproveNextPurchase() first; nothing in the game calls that hook.
using System;
using System.Collections.Generic;

public class PurchasableItem {
	public string Id { get; private set; }
	public string localizedPriceString { get; private set; }
	internal PurchasableItem(string id) { Id = id; localizedPriceString = ""; }
}

public static class Unibiller {
	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
	static int approvals;

	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;

	// Test hook only: the next purchase succeeds (one purchase a call).
	public static void ApproveNextPurchase() { lock (items) approvals++; }

	public static PurchasableItem GetPurchasableItemById(string planId) {
		lock (items) {
			PurchasableItem item;
			if (!items.TryGetValue(planId ?? "", out item)) items[planId ?? ""] = item = new PurchasableItem(planId ?? "");
			return item;
		}
	}

	// Calls onPurchaseComplete or onPurchaseFailed at once.
	public static void initiatePurchase(string purchasableId, string developerPayload = "") {
		PurchasableItem item = GetPurchasableItemById(purchasableId);
		bool paid;
		lock (items) { paid = approvals > 0; if (paid) approvals--; }
		Console.WriteLine(paid ? "[billing] purchased " + item.Id : "[billing] purchase of " + item.Id + " failed: unpaid");
		if (paid) { if (onPurchaseComplete != null) onPurchaseComplete(item); }
		else if (onPurchaseFailed != null) onPurchaseFailed(item);
	}
}
