// Stand-in for the billing plug-in: no store is here, so nothing in the program ever buys; only a
// test's own call raises ActionProductPurchased.
using System;

public class BillingResult
{
	public bool isSuccess;
}

public static class AndroidInAppPurchaseManager
{
	public static Action<BillingResult> ActionProductPurchased;
}
