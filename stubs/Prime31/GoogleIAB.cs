// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager): billing is
// not available in this build, so the store always answers "not supported" and nothing is ever
// bought. Only the members the game calls.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingNotSupported("Google Play billing is not available in this build");
	}

	public static void queryInventory(string[] skus)
	{
	}

	// Nothing is bought: the store answers again that billing is not supported.
	public static void purchaseProduct(string sku, string developerPayload)
	{
		GoogleIABManager.RaiseBillingNotSupported("Google Play billing is not available in this build");
	}

	// Nothing was ever bought, so there is nothing to consume.
	public static void consumeProducts(string[] skus)
	{
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Dictionary<string, string>> queryInventorySucceededEvent;

	internal static void RaiseBillingNotSupported(string error)
	{
		if (billingNotSupportedEvent != null) billingNotSupportedEvent(error);
	}
}
