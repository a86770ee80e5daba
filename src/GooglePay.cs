using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VIP purchases through Google Play billing (GoogleIAB), on Android only. Billing is enabled when
/// the store reports it supported; prices come from the store's inventory of _skus.
/// </summary>
public class GooglePay : MonoBehaviour {
	public bool isGoogleIABEnabled = false;
	public string[] _skus = new string[] { "mvip_7", "mvip_30", "mvip_90" };
	public string publicKey = string.Empty;
	Dictionary<string, string> prices = new Dictionary<string, string>();

	void Start() {
		if (Application.platform != RuntimePlatform.Android) return;
		GoogleIABManager.billingSupportedEvent += () => {
			isGoogleIABEnabled = true;
			GoogleIAB.queryInventory(_skus);
		};
		GoogleIABManager.billingNotSupportedEvent += (error) => {
			isGoogleIABEnabled = false;
			Debug.Log("Billing not supported: " + error);
		};
		GoogleIABManager.queryInventorySucceededEvent += (skuPrices) => {
			prices = skuPrices;
		};
		GoogleIAB.init(publicKey);
	}

	public string GetPrice(string sku) {
		string price;
		if (prices.TryGetValue(sku, out price)) return price;
		return string.Empty;
	}
}
