/*
 * The store demo: the Purchaser (buy by id, restore) and a codeless IAPButton for Tux2 whose
 * completed purchase goes to Store.Fulfill.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static SceneParts;

public static class IAPDemoScene
{
	public static void Build()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero, 5);
		var canvas = Canvas("Canvas").transform;

		var purchaser = Add<CompleteProject.Purchaser>("Purchaser");
		var store = Add<Store>("Store");

		Btn("BuyButton", canvas, 0, 300, () => purchaser.BuyByID("com.dralavia.wobble.tux"), "BUY TUX");
		Btn("RestoreButton", canvas, 0, 100, purchaser.RestorePurchases, "RESTORE");

		var tux2 = Btn("Tux2Button", canvas, 0, -100, null, "BUY TUX2");
		var iap = tux2.gameObject.AddComponent<IAPButton>();
		iap.productId = "Tux2";
		iap.onPurchaseComplete.AddListener(store.Fulfill);
	}
}
